/*
 * An on-screen IMGUI button that tracks a press by touch, or by mouse when testTouchMode is set,
 * and draws a pressed texture while the press is held. Releasing inside the button plays a sound
 * effect and latches hasBeenTouched for other code to read; only initialize clears it again.
 * Update handles input only while no game event is active and isTouchable is set, and OnGUI draws
 * at GUIDepth every frame.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {
	
	public Rect BaseRect;
	public Rect ButtonRect;
	public Rect ButtonNameRect;
	
	public int GUIDepth;
	public Texture2D BaseTexture;
	public Texture2D ButtonTexture;
	public Texture2D TouchedButtonTexture;
	public GUIStyle style;
	
	public string ButtonName;
	
	public bool isTouched;
	public bool hasBeenTouched;
	public bool isTouchable;
	public bool DebugMode;
	public bool testTouchMode;
	
	public MedicalGameManager.TITLESTATE AttachedState;
	
	// Use this for initialization
	void Start () {
		initialize();
	}
	
	// Update is called once per frame
	void Update () {
		// While any game event, such as a text pop-up, is running, input is ignored, so the button
		// cannot be pressed underneath it.
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) return;
		if(isTouchable){
			if(!testTouchMode){
				TouchAction();
			}else{
				testTouchAction();
			}
		}
			
		if(DebugMode){
			// In DebugMode the rects are copied again from BaseRect every frame, so inspector
			// edits to BaseRect show up live.
			setButtonRect();
		}
	}
	
	
	void OnGUI(){
		GUI.depth = GUIDepth;
		DrawTex();
	}
	
	public void initialize(){
		isTouchable = true;
		isTouched = false;
		hasBeenTouched = false;
		
		setButtonRect();
	}
	
	public void setButtonRect(){
		ButtonRect = BaseRect;
		ButtonNameRect = BaseRect;
	}
	
	public void setGUIStyle(){
		// Font size is the rect width divided by the character count, e.g. a 200-wide rect and a
		// 5-character name give 40; an empty ButtonName throws on this integer division.
		style.fontSize = (int)ButtonNameRect.width / ButtonName.Length;
		style.normal.textColor = Color.black;
		style.alignment = TextAnchor.MiddleCenter;
	}
	
	public void TouchAction(){
		if(Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			// A press starts only with a Began touch inside the rect; after that, isTouched keeps
			// this block running on later frames whatever the phase.
			if((touch.phase == TouchPhase.Began && IsInRectangle(touch.position,ButtonRect)) || isTouched){
				isTouched = true;
				// Sliding out of the rect drops the press, and since Began does not repeat,
				// sliding back in does not resume it.
				if(!IsInRectangle(touch.position,ButtonRect)){
					isTouched = false;
				}
				// A release counts only while the press is still held, so lifting outside the rect
				// does nothing.
				if(touch.phase == TouchPhase.Ended){
					isTouched = false;
					if(SingletonMonoBehaviour<SEManager>.Instance) SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL);
					hasBeenTouched = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Mouse version of TouchAction for testing without touch, with button 0 down and up standing
	/// in for Began and Ended.
	/// </summary>
	public void testTouchAction(){
		if((Input.GetMouseButtonDown(0) && IsInRectangle(Input.mousePosition,ButtonRect)) || isTouched){
			isTouched = true;
			if(!IsInRectangle(Input.mousePosition,ButtonRect)){
				isTouched = false;
			}
			if(Input.GetMouseButtonUp(0)){
				isTouched = false;
				if(SingletonMonoBehaviour<SEManager>.Instance) SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL);
				hasBeenTouched = true;
			}
		}
	}
	
	public void DrawTex(){
		if(!isTouched){
			GUI.DrawTexture(ButtonRect,ButtonTexture);
		}else{
			GUI.DrawTexture(ButtonRect,TouchedButtonTexture);
		}
	}
	
	public bool IsInRectangle(Vector2 vec,Rect rect){
		// Input positions have a bottom-left origin while GUI rects use top-left, so the rect's y
		// range is flipped by Screen.height; with a height of 800, a rect spanning y 100 to 200
		// matches input y 600 to 700.
		if(rect.xMin <= vec.x && vec.x <= rect.xMax
			&& Screen.height - rect.yMax <= vec.y && vec.y <= Screen.height - rect.yMin){
			return true;
		}
		return false;
		
	}
}
