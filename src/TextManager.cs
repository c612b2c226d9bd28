/*
 * Shows a pop-up box whose text is a list of lines, each revealed character by character. A
 * TextEnable overload loads the lines and sets the global event to TEXT, which pauses event-gated
 * code such as ButtonManager. guiState then runs IN, where the box grows, ON, where text appears
 * and taps advance, and OUT, where the box shrinks and the event is set back to NONE. A parallel
 * isUseColor array marks lines drawn in colorCode, and only the instance registered first in
 * MedicalGameManager.TextManagerInstance survives.
 */
using UnityEngine;

public class TextManager : GameSceneBase {
	public GUISkin MySkin;
	public int StyleIndex;
	protected float t;
	protected GUIStyle myStyle;
	protected float length;
	protected int index;
	public Rect TextRect; 
	protected Rect textRect;
	public Rect BackRect;
	protected Rect backRect;
	public Texture2D BGTex;
	public string []array;
	protected string mText;
	
	public MedicalGameManager.RECTMODE mode;
	
	private bool[] isUseColor;
	private string colorCode;
	public string ColorCode = "#00ffffff";
	
	// Use this for initialization
	void Start () {
		if(MedicalGameManager.TextManagerInstance == null) MedicalGameManager.TextManagerInstance = this;
		
		if (this != MedicalGameManager.TextManagerInstance){
			Destroy(this);
			return;
		}
		
		
		Initialize();
		
		t = 0;
		index = 0;
		// The line list starts empty, so nothing is shown until a TextEnable call.
		array = null;
		isUseColor = null;
	}
	
	// Update is called once per frame
	void Update () {
		if(!MedicalGameManager.CheckEvent(NotWorkEvent)) return;
		InUpdate();
	}
	
	void OnGUI(){
		if(!MedicalGameManager.CheckEvent(NotWorkEvent)) return;
		GUI.depth = -1;
		InONGUI();
	}
	
	
	protected virtual void Initialize(){
		textRect = MedicalGameManager.SetRect(TextRect,mode);
		backRect = MedicalGameManager.SetRect(BackRect,mode);
		myStyle = MedicalGameManager.SetStyle(MySkin.customStyles[StyleIndex]);
	}
	
	protected virtual void InUpdate(){
		switch(guiState){
		case GUI_STATE.IN:
			
			// The typing sound starts only while t is below 0.1, in the first frames of the
			// pop-in, and loops until the line is fully shown.
			if(SingletonMonoBehaviour<SEManager>.Instance && t < 0.1f) {SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,true);}
			
			
			// t scales the box from 0 to 1; with a PopUpSpeed of 2 the pop-in takes half a second.
			t += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if(t > 1){
				t = 1;
				guiState = GUI_STATE.ON;
			}
	
			break;
		
		case GUI_STATE.ON:
			TextUpdate();
			break;
		
		case GUI_STATE.OUT:
			t -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if(SingletonMonoBehaviour<SEManager>.Instance) SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,false);
			if(t < 0){
				t = 0;
				// Clearing the event at the end of the shrink returns control to event-gated code.
				MedicalGameManager.SetEvent(MedicalGameManager.EVENTSTATE.NONE);
			}
			break;
		}
	}
	
	protected virtual void InONGUI(){
		Rect anyRect = new Rect();
		// Rects are rebuilt on every GUI pass, so screen size changes apply at once.
		Initialize();
		
		anyRect = MedicalGameManager.RectTimes(backRect, t * (1 + 0.02f * Aninum),TextAnchor.MiddleCenter);
		GUI.DrawTexture(anyRect,BGTex);
		
		switch(guiState){
		case GUI_STATE.IN:
			break;
		
		case GUI_STATE.ON:
			if(index < isUseColor.Length && isUseColor[index]){
				// length is a float character count, and truncating it gives the visible prefix,
				// e.g. 7.8 shows 7 characters.
				GUI.Label(textRect, "<color="+colorCode+">"+mText.Substring(0,(int)length)+"</color>", myStyle);
			}else{
				GUI.Label(textRect,mText.Substring(0,(int)length),myStyle);
			}
			break;
		case GUI_STATE.OUT:
			break;
		}
		}
	
	protected virtual void TextUpdate(){
		// Releasing the A key acts like a tap.
		if(Input.GetKeyUp(KeyCode.A)) InTextUpdate();
		
		// Once a touch or the key has closed the text, later touches in the frame are ignored.
		for(int i = 0; i < Input.touchCount && guiState == GUI_STATE.ON; i++){
			Touch touch = Input.GetTouch(i);
			Vector2 touchPos = touch.position;
			touchPos.y = Screen.height - touchPos.y;
			if(touch.phase == TouchPhase.Ended){
				InTextUpdate();
			}
		}
		
		// With a TextSpeed of 20, a 40-character line is fully shown after two seconds, and the
		// typing sound stops then.
		length += Time.deltaTime * MedicalGameManager.TextSpeed;
		if(length >  mText.Length){
			length = mText.Length;
			if(SingletonMonoBehaviour<SEManager>.Instance) SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,false);
		}
			
	}
	
	public virtual void TextOff(){
		guiState = GUI_STATE.OUT;
		
		// Clearing the lines and colour flags means the next TextEnable(string) starts a fresh
		// list.
		array = null;
		isUseColor = null;
		index = 0;
		
	}
	
	protected virtual void InTextUpdate(){
		if(index < array.Length){
			// A tap while the line is still typing shows it in full; the next tap advances. A line
			// counts as done from Length - 1, so a 10-character line at length 9.5 advances.
			if(length < mText.Length - 1){
				if(SingletonMonoBehaviour<SEManager>.Instance) SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,false);
				length = mText.Length;
			}else{
				//last?
				if(index == array.Length - 1){
					// A tap after the last line closes the box.
					TextOff();
				}else{
					index ++;
					length = 0;
					mText = array[index];
					
					if(SingletonMonoBehaviour<SEManager>.Instance) {SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,true);}
				}
			}
		}else{
			TextOff();
		}
		
	}
	
	public virtual void TextEnable(TextAsset taset){
		// With Windows line endings, both characters are split on and empty entries are removed,
		// which also drops blank lines; otherwise blank lines stay as empty entries.
		if(taset.text.IndexOf("\r\n") >= 0){
			char []chars = new char[2]{'\r','\n'};
			array = taset.text.Split(chars,System.StringSplitOptions.RemoveEmptyEntries);
		}else{
			array = taset.text.Split("\n"[0]);
		}
		TextEnable();
	}
	
	public void TextEnable(string[] tarray){
		
		array = new string[tarray.Length];
		
		for(int i = 0; i < array.Length;i++){
			array[i] = tarray[i];
		}
		// The new lines start uncoloured.
		isUseColor = null;
		
		TextEnable();
	}
	
	/// <summary>
	/// Appends stext to any lines still held and restarts display from the first line, so calls
	/// made while a box is open queue behind the existing lines.
	/// </summary>
	public virtual void TextEnable(string stext){
		int arraylen;
		
		if(array == null){arraylen = 0;}else{arraylen = array.Length;}
		string[] newArray = new string[arraylen +1];
		
		//array copy
		for(int i = 0; i < newArray.Length - 1; i++){
			newArray[i] = array[i];
		}
		
		newArray[newArray.Length -1] = stext;
		array = newArray;
		TextEnable();
	}
	
	public virtual void TextEnableColor(string stext,string color){
		TextEnable(stext);
		colorCode = color;
		// TextEnable has just appended a false flag for this line, so the last flag belongs to it;
		// colorCode is shared, so the latest colour applies to every flagged line.
		isUseColor[isUseColor.Length-1] = true;
	}
	
	public virtual void TextEnableColor(string stext){
		TextEnableColor(stext,ColorCode);
	}
	
	protected virtual void TextEnable(){
		
		
		index = 0;
		length = 0;
		guiState = GUI_STATE.IN;
		mText = array[index];
		int arraylen;
		
		// Each call appends one false flag, which keeps flag indexes in step with lines added one
		// at a time by TextEnable(string).
		if(isUseColor == null){arraylen = 0;}else{arraylen = isUseColor.Length;}
		bool[] newArray = new bool[arraylen +1];
		
		//array copy
		for(int i = 0; i < newArray.Length - 1; i++){
			newArray[i] = isUseColor[i];
		}
		
		newArray[newArray.Length -1] = false;
		isUseColor = newArray;
		
		MedicalGameManager.SetEvent(MedicalGameManager.EVENTSTATE.TEXT);
	}
}
