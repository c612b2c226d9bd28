/*
 * Pans and zooms this object over the map while
 * MedicalGameManager.CheckTurnState(NotWorkTurnState) passes, and puts it back where it started
 * when the check fails. Update records the start position on the first active frame and restores
 * it once the check fails; it also turns MAP_BACK into DICE_INI. Two or more touches pinch-zoom,
 * while single touches press the on-screen arrow and zoom buttons or drag the map. zoomVec is the
 * zoom offset, and it is always removed before it changes and added back after clamping. Every
 * move ends in PosHandle, so x and z stay inside MinCamPos and MaxCamPos.
 */
using UnityEngine;

public class MapManager : BaseButton {

	public Vector2 MinCamPos;
	public Vector2 MaxCamPos;
	public float CamSpeed;
	public float MaxZoom;
	public float MinZoom;

	public Rect UpRect=new Rect();
	public Rect DownRect=new Rect();
	public Rect RightRect=new Rect();
	public Rect LeftRect=new Rect();
	public Rect ZoomUpRect=new Rect();
	public Rect ZoomDownRect=new Rect();
	private Rect upRect=new Rect();
	private Rect downRect=new Rect();
	private Rect rightRect=new Rect();
	private Rect leftRect=new Rect();
	private Rect zoomUpRect=new Rect();
	private Rect zoomDownRect=new Rect();

	public Texture UpTex;
	public Texture DownTex;
	public Texture LeftTex;
	public Texture RightTex;
	public Texture ZoomUpTex;
	public Texture ZoomDownTex;

	/// <summary>
	/// Vector3.zero means no start position has been recorded, so Update tests defaultPos against
	/// zero rather than using a separate flag.
	/// </summary>
	private Vector3 defaultPos;
	/// <summary>
	/// Local z offset added by zooming, kept between -MaxZoom and -MinZoom after any zoom step.
	/// </summary>
	private Vector3 zoomVec;

	private Vector2 firstFingerPos;
	private Vector2 secondFingerPos;
	private float preFingerDistance;
	public float PinchbBase;

	// Use this for initialization
	void Start () {
		RectIni ();
		defaultPos=Vector3.zero;
		zoomVec=Vector3.zero;
	}

	void Update(){
		if(MedicalGameManager.CheckTurnState(NotWorkTurnState)==false){
			if(MedicalGameManager.TurnState==MedicalGameManager.TURNSTATE.MAP_BACK){
				MedicalGameManager.TurnState=MedicalGameManager.TURNSTATE.DICE_INI;
			}
			// Restores the recorded position and clears the zoom offset so the next active period
			// records a fresh start.
			if(defaultPos!=Vector3.zero){
				transform.position=defaultPos;
				defaultPos=Vector3.zero;
				zoomVec=Vector3.zero;
			}
			return;
		}
		if(defaultPos==Vector3.zero){
			defaultPos=transform.position;
			zoomVec=Vector3.zero;
		}
		TouchAction ();
	}

	void TouchAction(){
		if(Input.touchCount>=2){
			firstFingerPos=Input.GetTouch(0).position;
			// Touch y counts up from the bottom of the screen, so it is flipped to the top-down
			// space the GUI rects use.
			firstFingerPos.y=Screen.height-firstFingerPos.y;
			secondFingerPos=Input.GetTouch(1).position;
			secondFingerPos.y=Screen.height-secondFingerPos.y;
			
			float fingerDistance=(firstFingerPos-secondFingerPos).magnitude;
			// When the second finger has just landed, the distance change for this frame is zero,
			// so the zoom does not jump.
			if(Input.GetTouch(1).phase==TouchPhase.Began){
				preFingerDistance=fingerDistance;
			}
			
			transform.localPosition-=zoomVec;
			// The change in finger distance is scaled by screen width; e.g. spreading 100 px on a
			// 1000 px-wide screen with PinchbBase 20 adds 2 to z.
			zoomVec+=new Vector3(0,0,(fingerDistance-preFingerDistance)/(float)Screen.width*PinchbBase);
			// With MinZoom 2 and MaxZoom 10, z is held in [-10, -2]; the first zoom from an offset
			// of 0 snaps to -2.
			if(zoomVec.z>-MinZoom){
				zoomVec=new Vector3(0,0,-MinZoom);
			}
			if(zoomVec.z<-MaxZoom){
				zoomVec=new Vector3(0,0,-MaxZoom);
			}
			transform.localPosition+=zoomVec;
			preFingerDistance=fingerDistance;
		}else
		for(int i=0;i<Input.touchCount;i++){
			Touch t=Input.GetTouch(i);
			Vector2 touchPos=t.position;
			touchPos.y=Screen.height-touchPos.y;

			if(isInRectangle(touchPos,upRect)){
				ButtonAction(KeyCode.UpArrow);
			}
			if(isInRectangle(touchPos,downRect)){
				ButtonAction(KeyCode.DownArrow);
			}
			if(isInRectangle(touchPos,leftRect)){
				ButtonAction(KeyCode.LeftArrow);
			}
			if(isInRectangle(touchPos,rightRect)){
				ButtonAction(KeyCode.RightArrow);
			}
			if(isInRectangle(touchPos,zoomUpRect)){
				ButtonAction(KeyCode.P);
			}
			if(isInRectangle(touchPos,zoomDownRect)){
				ButtonAction(KeyCode.Minus);
			}
			
			// Only the four arrow rects are excluded here, so a touch elsewhere drags the map as
			// well as pressing any button under it.
			if(isInRectangle(touchPos,upRect)==false&&isInRectangle(touchPos,downRect)==false&&
			   isInRectangle(touchPos,leftRect)==false&&isInRectangle(touchPos,rightRect)==false){
				// The drag moves opposite to the finger, scaled by CamSpeed/500; a 50 px swipe
				// right with CamSpeed 10 moves x by -1.
				transform.position+=new Vector3(-t.deltaPosition.x*CamSpeed/500,0,-t.deltaPosition.y*CamSpeed/500);
				PosHandle();
			}
		}
	}

	/// <summary>
	/// Arrow keys move in world x/z by CamSpeed per second. P raises the zoom z toward -MinZoom and
	/// Minus lowers it toward -MaxZoom, each clamped only on the side it moves toward.
	/// </summary>
	void ButtonAction(KeyCode direct){
		switch(direct){
			case KeyCode.UpArrow:
				transform.position+=new Vector3(0,0,Time.deltaTime*CamSpeed);
				break;
			case KeyCode.DownArrow:
				transform.position+=new Vector3(0,0,-Time.deltaTime*CamSpeed);
				break;
			case KeyCode.LeftArrow:
				transform.position+=new Vector3(-Time.deltaTime*CamSpeed,0,0);
				break;
			case KeyCode.RightArrow:
				transform.position+=new Vector3(Time.deltaTime*CamSpeed,0,0);
				break;
			case KeyCode.P:
				transform.localPosition-=zoomVec;
				zoomVec+=new Vector3(0,0,(Time.deltaTime*CamSpeed));
				if(zoomVec.z>-MinZoom){
					zoomVec=new Vector3(0,0,-MinZoom);
				}
				transform.localPosition+=zoomVec;
				break;
			case KeyCode.Minus:
				transform.localPosition-=zoomVec;
				zoomVec+=new Vector3(0,0,(-Time.deltaTime*CamSpeed));
				if(zoomVec.z<-MaxZoom){
					zoomVec=new Vector3(0,0,-MaxZoom);
				}
				transform.localPosition+=zoomVec;
				break;
		default:
			break;
		}
		PosHandle();
	}

	/// <summary>
	/// MinCamPos.y and MaxCamPos.y bound world z, not y.
	/// </summary>
	void PosHandle(){
		if(transform.position.x<MinCamPos.x){
			transform.position=new Vector3(MinCamPos.x,transform.position.y,transform.position.z);
		}
		if(transform.position.z<MinCamPos.y){
			transform.position=new Vector3(transform.position.x,transform.position.y,MinCamPos.y);
		}
		if(transform.position.x>MaxCamPos.x){
			transform.position=new Vector3(MaxCamPos.x,transform.position.y,transform.position.z);
		}
		if(transform.position.z>MaxCamPos.y){
			transform.position=new Vector3(transform.position.x,transform.position.y,MaxCamPos.y);
		}
	}

	/// <summary>
	/// Converts each design rect into screen space through its own anchor mode; both zoom buttons
	/// use the bottom-left anchor.
	/// </summary>
	void RectIni(){
		upRect=MedicalGameManager.SetRect(UpRect,MedicalGameManager.RECTMODE.ASPECT_UPPER_CENTER);
		downRect=MedicalGameManager.SetRect(DownRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_CENTER);
		leftRect=MedicalGameManager.SetRect(LeftRect,MedicalGameManager.RECTMODE.ASPECT_CENTER_LEFT);
		rightRect=MedicalGameManager.SetRect(RightRect,MedicalGameManager.RECTMODE.ASPECT_CENTER_RIGHT);
		zoomUpRect=MedicalGameManager.SetRect(ZoomUpRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
		zoomDownRect=MedicalGameManager.SetRect(ZoomDownRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
	}

	void OnGUI(){
		if(MedicalGameManager.CheckTurnState(NotWorkTurnState)==false){
			return;
		}
		Rect r=RectAnimator(upRect,BUTTON_ANIMATION.UP);
		GUI.DrawTexture(r,UpTex);
		r=RectAnimator(downRect,BUTTON_ANIMATION.DOWN);
		GUI.DrawTexture(r,DownTex);
		r=RectAnimator(leftRect,BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(r,LeftTex);
		r=RectAnimator(rightRect,BUTTON_ANIMATION.LEFT);
		GUI.DrawTexture(r,RightTex);
		// The zoom buttons are drawn without RectAnimator, so they appear at once while the arrows
		// animate.
		GUI.DrawTexture(zoomUpRect,ZoomUpTex);
		GUI.DrawTexture(zoomDownRect,ZoomDownTex);
	}

}
