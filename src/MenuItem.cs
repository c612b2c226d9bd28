/*
 * Shows one side-menu button that slides in and out with the turn state, dims or flashes, and
 * toggles a game mode when pressed. Update picks the GUI state each frame: OUT when CheckTurnState
 * fails, ON once Aninum reaches 1, and IN otherwise. Input is read only in the ON state. Pressing
 * by key or by touch calls ButtonAction, which opens the item's mode and records the previous
 * TurnState, then restores that state on the next press. MenuManager writes TexRect, and Update
 * turns it into buttonRect.
 */
using UnityEngine;

public class MenuItem : BaseButton {

	public enum MOITEM{
		DICE,ITEM,OPTION,MAP,NONE
	}

	public float animOffset;
	public Texture OnTex;
	public Texture BackTex;
	public Texture BaseTex;
	public MenuItem.MOITEM MOItem;

	private bool isPush;
	private bool backFlag;

	/// <summary>
	/// Draw alpha: 0.5 while NotWorkEvent is active, which also blocks input in TouchAction, and
	/// otherwise 1.0 or the flashing value.
	/// </summary>
	private float funcAlph;

	/// <summary>
	/// TurnState saved when the item opens, restored when it closes.
	/// </summary>
	private MedicalGameManager.TURNSTATE beforeState;

	public bool BackFlag{
		set{backFlag=value;}
	}

	private Rect texRect=new Rect();
	public Rect TexRect{
		get{return texRect;}
		set{texRect=value;}
	}

	public GUI_STATE GUIState{
		set{guiState=value;}
		get{return guiState;}
	}

	
	// Use this for initialization
	void Start () {
		guiState=GUI_STATE.OUT;
		Aninum=animOffset;
	}
	
	// Update is called once per frame
	void Update () {
		if(MedicalGameManager.CheckTurnState(NotWorkTurnState)==false){
			guiState=GUI_STATE.OUT;
		}else if(Aninum>=1.0f){
			guiState=GUI_STATE.ON;
		}else{
			guiState=GUI_STATE.IN;
		}

		if(MedicalGameManager.CheckEvent(NotWorkEvent)){
			funcAlph=0.5f;
		}else if(ShouldFlash()){
			// The fade speeds up as it dims: the factor is 0.5 at alpha 1.0 and 0.9 at 0.6. Below
			// 0.6 it wraps back to 1, so flashing never drops under the 0.55 input cutoff.
			funcAlph-=Time.deltaTime*MedicalGameManager.PopUpSpeed/4.5f*(1.5f-funcAlph);
			if(funcAlph<0.6){
				funcAlph=1.0f;
			}
		}else{
			funcAlph=1.0f;
		}
		switch(guiState){
			case GUI_STATE.IN:
				Aninum+=Time.deltaTime*MedicalGameManager.PopUpSpeed;
				if(Aninum>1.0f){
					Aninum=1.0f;
				}
				break;
			case GUI_STATE.ON:
				TouchAction();
				break;
			case GUI_STATE.OUT:
				Aninum-=Time.deltaTime*MedicalGameManager.PopUpSpeed;
				if(Aninum<0.0f){
					Aninum=0.0f;
				}
				isPush=false;
				break;
			default:
				break;
		}
		buttonRect=RectAnimator(texRect,BUTTON_ANIMATION.RIGHT);
	}

	void OnGUI(){
		if(guiState==GUI_STATE.OUT&&Aninum<=0.0f){
			return;
		}

		float push=1.0f;
		if(isPush==true){
			push=0.9f;
		}
		// While pressed, the button shrinks to 90% anchored at its middle-right edge.
		Rect r=MedicalGameManager.RectTimes(buttonRect,push,TextAnchor.MiddleRight);
		GUI.color=new Color(1,1,1,funcAlph*Aninum);
		GUI.DrawTexture(r,BaseTex);
		if(backFlag==false){
			GUI.DrawTexture(r,OnTex);
		}else{
			GUI.DrawTexture(r,BackTex);
		}
	}

	/// <summary>
	/// A key release or a touch that ends inside the rect fires the action only after a matching
	/// press. A touch outside the rect cancels the press.
	/// </summary>
	void TouchAction(){
		if(funcAlph<0.55f){
			return;
		}
		switch(MOItem){
			case MOITEM.DICE:
				if(Input.GetKeyDown(KeyCode.V)){
					isPush=true;
				}
				if(Input.GetKeyUp(KeyCode.V)){
					ButtonAction();
					isPush=false;
				}
				break;
			case MOITEM.ITEM:
				if(Input.GetKeyDown(KeyCode.B)){
					isPush=true;
				}
				if(Input.GetKeyUp(KeyCode.B)){
					ButtonAction();
					isPush=false;
				}
				break;
			case MOITEM.OPTION:
				if(Input.GetKeyDown(KeyCode.N)){
					isPush=true;
				}
				if(Input.GetKeyUp(KeyCode.N)){
					ButtonAction();
					isPush=false;
				}
				break;
			case MOITEM.MAP:
				if(Input.GetKeyDown(KeyCode.M)){
					isPush=true;
				}
				if(Input.GetKeyUp(KeyCode.M)){
					ButtonAction();
					isPush=false;
				}
				break;
			case MOITEM.NONE:
				break;
			default:
				break;
		}

		for(int i=0;i<Input.touchCount;i++){
			Touch t=Input.GetTouch(i);
			Vector2 touchPos=t.position;
			touchPos.y=Screen.height-touchPos.y;

			if(isInRectangle(touchPos,buttonRect)){
				if(t.phase==TouchPhase.Began){
					isPush=true;
				}else if(isPush==true&&t.phase==TouchPhase.Ended){
					isPush=false;
					ButtonAction();
				}
			}else{
				isPush=false;
			}
		}
	}
	
	/// <summary>
	/// When opening, the current state is saved before it changes; Option loads its scene
	/// additively and leaves TurnState as it is. When closing, a saved DICE state becomes MAP_BACK,
	/// which MapManager turns into DICE_INI.
	/// </summary>
	public void ButtonAction(){
		backFlag=!backFlag;
		if(backFlag==false){
			if(beforeState==MedicalGameManager.TURNSTATE.DICE){
				MedicalGameManager.TurnState=MedicalGameManager.TURNSTATE.MAP_BACK;
			}else{
				MedicalGameManager.TurnState=beforeState;
			}
			if(SEManager.Instance!=null){
				SEManager.Instance.Play(SEID.CANCEL);
			}
		}else{
			beforeState=MedicalGameManager.TurnState;
			switch(MOItem){
				case MOITEM.DICE:
					MedicalGameManager.TurnState=MedicalGameManager.TURNSTATE.DICE_INI;
					break;
				case MOITEM.ITEM:
					MedicalGameManager.TurnState=MedicalGameManager.TURNSTATE.ITEM_SELECT;
					break;
				case MOITEM.OPTION:
					Application.LoadLevelAdditive("Option");
					break;
				case MOITEM.MAP:
					MedicalGameManager.TurnState=MedicalGameManager.TURNSTATE.MAP;
					break;
				default:
					break;
			}
			if(SEManager.Instance!=null){
				SEManager.Instance.Play(SEID.OK);
			}
		}
	}

	/// <summary>
	/// In tutorial mode, one unopened item flashes per turn, counting down from IniTurn: dice, then
	/// item, then map, then option.
	/// </summary>
	private bool ShouldFlash(){
		if(MedicalGameManager.IsTutorialMode==false){
			return false;
		}
		switch(MOItem){
			case MOITEM.DICE:
				return MedicalGameManager.NowTurn==MedicalGameManager.IniTurn&&backFlag==false;
			case MOITEM.ITEM:
				return MedicalGameManager.NowTurn==MedicalGameManager.IniTurn-1&&backFlag==false;
			case MOITEM.OPTION:
				return MedicalGameManager.NowTurn==MedicalGameManager.IniTurn-3&&backFlag==false;
			case MOITEM.MAP:
				return MedicalGameManager.NowTurn==MedicalGameManager.IniTurn-2&&backFlag==false;
			default:
				break;
		}
		return false;
	}

}
