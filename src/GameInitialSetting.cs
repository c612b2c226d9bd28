/*
 * Runs a touch-driven setup screen where the player picks the turn count and fills player slots
 * before a game starts. Start resets the shared player and CPU counts, creates the first
 * IniPlayerNum slots and leaves the panel hidden. Update moves guiState from OUT to IN when
 * CheckTurnState accepts NotWorkTurnState, starts the slide animation, and reads touches only once
 * Aninum reaches 1. OnGUI rebuilds every rectangle from the animated base rect each frame and
 * hands each slot its position. The OK button writes the choices to MedicalGameManager and
 * switches it to INITIALIZE; the Back button returns it to TITLE.
 */
using UnityEngine;

public class GameInitialSetting : TitleBase {

	public GameObject PlusChildPrefabs;
	public GameObject BlackOutPrefabs;

	public int IniPlayerNum = 2;
	public int TurnNum = 15;

	/// <summary>
	/// TurnNum stays within TurnMin and TurnMax: the up and down buttons stop at these limits, and
	/// InONGUI draws the matching arrow at half alpha there.
	/// </summary>
	public int TurnMax = 25;
	public int TurnMin = 10;

	/// <summary>
	/// Horizontal step between player slots in design units; IniIni scales it by baseSize into
	/// plusDiff.
	/// </summary>
	public float PlusDiff;
	
	public GUISkin MySkin;
	
	public Texture TurnBacTex;
	public Texture TurnUpTex;
	public Texture PlayerBakcTex;
	public Texture PlayerPlusTex;
	public Texture PlayerPlusOffTex;
	public Texture OKTex;
	public Texture OKOffTex;
	public Texture BTTex;
	public Texture BTOffTex;
	
	public Rect TurnBackRect;
	public Rect TurnNumRect;
	public Rect TurnUpRect;
	public Rect TurnDownRect;
	public Rect PlayerBackRect;
	public Rect PlayerPlusRect;	
	public Rect OKRect;
	public Rect BackTitleRect;
	
	/// <summary>
	/// Screen-space versions of the public design rects, rebuilt by RectInitialize from a base rect
	/// every OnGUI, so hit tests use the positions of the last drawn frame.
	/// </summary>
	private Rect turnBackRect;
	private Rect turnNumRect;
	private Rect turnUpRect;
	private Rect turnDownRect;
	private Rect playerBackRect;
	private Rect playerPlusRect;	
	private Rect okRect;
	private Rect backTitleRect;

    /// <summary>
    /// A press flag is set when a touch begins inside its button, and the action fires only when
    /// that touch ends there. A touch outside every button clears all flags. The flags also choose
    /// the pressed texture or shrunken rect.
    /// </summary>
    private bool isPushUp;
    private bool isPushDown;
    private bool isPushPlus;
    private bool isPushOK;
    private bool isPushBack;
	
	private float plusDiff;
	
	private GUIStyle turnStyle;
	
	/// <summary>
	/// Player slots by position, length CharaMaxNum; null means empty. PlusButtonAction fills them
	/// front to back, and the plus button is drawn only while the last entry is null.
	/// </summary>
	private GameObject[] plusChildren;
	
	protected override void Awake(){
		base.Awake();
	}
	
	void Start() {
		MedicalGameManager.PlayerNum = 0;
		MedicalGameManager.CPUNum = 0;
		
		plusChildren = new GameObject[MedicalGameManager.CharaMaxNum];
		for(int i=0;i<plusChildren.Length;i++){
			plusChildren[i] = null;
		}
		turnStyle = MedicalGameManager.SetStyle(MySkin.customStyles[0]);
		
		// Must run before RectInitialize, which uses plusDiff to space the slots.
		IniIni ();
		
		RectInitialize (backBaseRect);
		guiState = GUI_STATE.OUT;
		animator.SetBool ("PLAY", false);
		
		// Each pass adds one slot and then re-lays out, so the next slot's SetBaseRect gets the
		// updated playerPlusRect. With IniPlayerNum 2, slots 0 and 1 are created with false.
		for (int i = 0; i < IniPlayerNum; i++) {
			PlusButtonAction ();
			RectInitialize(backBaseRect);
		}
	}

	void Update() {
		if(guiState == GUI_STATE.OUT && MedicalGameManager.CheckTurnState(NotWorkTurnState)){
			guiState = GUI_STATE.IN;
		}
		
		switch (guiState) {
		case GUI_STATE.IN:
			if(animator && Aninum == 0){
				animator.SetBool ("PLAY", true);
			}
			// Once the slide-in value reaches 1, it is clamped and the panel starts accepting
			// touches.
			if(Aninum >= 1){
				Aninum = 1;
				guiState = GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			// Touches are ignored while any MedicalGameManager event is active.
			if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE){
				return;
			}
			
			TouchAction();
			break;
		case GUI_STATE.OUT:
			if(animator && Aninum == 1){
				animator.SetBool ("PLAY", false);
			}
			if(Aninum <= 0){
				Aninum = 0;
				return;
			}
			break;
		}
		
	}
	
	void OnGUI(){
		// When the panel is fully slid out, it stops drawing and turns every existing slot off
		// with ChildOff.
		if(guiState == GUI_STATE.OUT && Aninum <= 0){
			for(int i=0;i<plusChildren.Length;i++){
				if(plusChildren[i] != null){
					plusChildren[i].GetComponent<PlayerSettingChild>().ChildOff();
				}
			}
		}else{
			InONGUI ();
		}
	}
	
	protected virtual void InONGUI(){
		GUI.depth = 1;
		
		// Alpha follows Aninum, so the panel fades as it slides.
		GUI.color = new Color(1,1,1,Aninum);
		
		Rect drawRect = new Rect();
		drawRect = RectAnimator(backBaseRect,BaseButton.BUTTON_ANIMATION.RIGHT);
		RectInitialize(drawRect);
		
		GUI.DrawTexture(turnBackRect,TurnBacTex);
		GUI.DrawTexture(playerBackRect,PlayerBakcTex);
		
		GUI.Label(turnNumRect,string.Format("{0,0:D}",TurnNum),turnStyle);
		
		// At the limit the pressed state is dropped and the arrow dims; GUI.color is restored
		// after drawing.
		if(TurnNum == TurnMax){
			isPushUp = false;
			GUI.color = new Color(1,1,1,Aninum*0.5f);
		}
		
		if(isPushUp){
			// A pressed button is drawn at 80% of its size, shrunk around its centre.
			drawRect = MedicalGameManager.RectTimes(turnUpRect,0.8f,TextAnchor.MiddleCenter);
		}else{
			drawRect = turnUpRect;
		}
		
		
		GUI.DrawTexture(drawRect,TurnUpTex);
		GUI.color = new Color(1,1,1,Aninum);
		
		if(TurnNum == TurnMin){
			isPushDown = false;
			GUI.color = new Color(1,1,1,Aninum*0.5f);
		}
		// The down arrow reuses TurnUpTex rotated 180 degrees about its centre. The opposite
		// rotation afterwards keeps later draws upright.
		GUIUtility.RotateAroundPivot(180,turnDownRect.center);
		if(isPushDown){
			drawRect = MedicalGameManager.RectTimes(turnDownRect,0.8f,TextAnchor.MiddleCenter);
		}else{
			drawRect = turnDownRect;		
		}
		GUI.DrawTexture(drawRect,TurnUpTex);
		GUIUtility.RotateAroundPivot(-180,turnDownRect.center);
		GUI.color = new Color(1,1,1,Aninum);
		
		if(plusChildren[plusChildren.Length - 1] == null){
			if(isPushPlus){
				GUI.DrawTexture(playerPlusRect,PlayerPlusOffTex);
			}else{
				GUI.DrawTexture(playerPlusRect,PlayerPlusTex);
			}
		}
		
		if(isPushOK){
			GUI.DrawTexture(okRect,OKOffTex);
		}else{
			GUI.DrawTexture(okRect,OKTex);
		}
		
		if(isPushBack){
			GUI.DrawTexture(backTitleRect,BTOffTex);
		}else{
			GUI.DrawTexture(backTitleRect,BTTex);
		}
	}
	
	private void TouchAction(){
		if(MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING){
			return;
		}
		
		for(int i=0;i<Input.touchCount; i++){
			
			Touch touch = Input.GetTouch(i);
			
			Vector2 touchPos = new Vector2();
			touchPos = touch.position;
			// Touch positions count y from the bottom, while GUI rects count from the top, so y is
			// flipped.
			touchPos.y = Screen.height - touchPos.y;
			
			// The up and down hit areas are enlarged to 120% around their centres; the other
			// buttons use their exact rects.
			if(isInRectangle(touchPos,MedicalGameManager.RectTimes(turnUpRect,1.2f,TextAnchor.MiddleCenter))){
				if(touch.phase == TouchPhase.Began){
					isPushUp = true;
				}else if(isPushUp && touch.phase == TouchPhase.Ended){
					isPushUp = false;
					UpButtonAction();
	            }
			}else if(isInRectangle(touchPos,MedicalGameManager.RectTimes(turnDownRect,1.2f,TextAnchor.MiddleCenter))){
				if(touch.phase == TouchPhase.Began){
					isPushDown = true;
				}else if(isPushDown && touch.phase == TouchPhase.Ended){
					isPushDown = false;
					DownButtoonAction();
	            }
			}else if(isInRectangle(touchPos,playerPlusRect)){
				if(touch.phase == TouchPhase.Began){
					isPushPlus = true;
				}else if(isPushPlus && touch.phase == TouchPhase.Ended){
					isPushPlus = false; 
					if(SingletonMonoBehaviour<SEManager>.Instance){
						SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
					}
					PlusButtonAction();
	            }
			}else if(isInRectangle(touchPos,okRect)){
				if(touch.phase == TouchPhase.Began){
					isPushOK = true;
				}else if(isPushOK && touch.phase == TouchPhase.Ended){
					isPushOK = false;
					OKButtonAction();
	            }
			}else if(isInRectangle(touchPos,backTitleRect)){
				if(touch.phase == TouchPhase.Began){
					isPushBack = true;
				}else if(isPushBack && touch.phase == TouchPhase.Ended){
					isPushBack = false;
					BackButtonAction();
	            }
			}else{
				isPushUp = false;
				isPushDown = false;
				isPushPlus = false;
				isPushOK = false;
				isPushBack = false;
			}
		}
	}
	
	private void UpButtonAction(){
		if(SingletonMonoBehaviour<SEManager>.Instance){
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		if(TurnNum < TurnMax){
			TurnNum++;
		}
	}
	
	private void DownButtoonAction(){
		if(SingletonMonoBehaviour<SEManager>.Instance){
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL);
		}
		if(TurnNum > TurnMin){
			TurnNum--;
		}
	}
	
	/// <summary>
	/// Fills only the first empty slot, once per call; nothing happens when all slots are full.
	/// Slots at or beyond IniPlayerNum get true in SetBaseRect and clear CanDelete on the slot
	/// before them. DeletePlayerChild restores that flag.
	/// </summary>
	private void PlusButtonAction(){
		for(int i=0;i<plusChildren.Length;i++){
			if(plusChildren[i] == null){
				// Without a prefab the loop still stops at the first empty slot and leaves it
				// empty.
				if(PlusChildPrefabs){
					plusChildren[i] = Instantiate(PlusChildPrefabs) as GameObject;
					plusChildren[i].transform.parent = transform;
					if(i >= IniPlayerNum){
						plusChildren[i].GetComponent<PlayerSettingChild>().SetBaseRect(playerPlusRect,true,i);
						plusChildren[i-1].GetComponent<PlayerSettingChild>().CanDelete = false;
					}else{
						plusChildren[i].GetComponent<PlayerSettingChild>().SetBaseRect(playerPlusRect,false,i);
					}
				}
				break;
			}
		}	
	}
	
	private void OKButtonAction(){
		if(SingletonMonoBehaviour<SEManager>.Instance){
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		
		// StartMustDo runs on every present slot before PlayerMaxNum is summed from PlayerNum and
		// CPUNum, which Start reset to zero.
		for(int i=0;i<plusChildren.Length;i++){
			if(plusChildren[i] != null){
				plusChildren[i].GetComponent<PlayerSettingChild>().StartMustDo();
			}
		}
		
		MedicalGameManager.PlayerMaxNum = MedicalGameManager.PlayerNum + MedicalGameManager.CPUNum;
		
		// The chosen count sets both the initial and the current turn.
		MedicalGameManager.IniTurn = TurnNum;
		MedicalGameManager.NowTurn = TurnNum;
		MedicalGameManager.RandomTypeApply();
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.INITIALIZE;
		
		GameObject go = Instantiate(BlackOutPrefabs) as GameObject;
		go.transform.parent = transform;
	}
	
	private void BackButtonAction(){
		if(SingletonMonoBehaviour<SEManager>.Instance){
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL);
		}
		
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.TITLE;
		// Setting OUT slides the panel away; OnGUI then turns the slots off once Aninum reaches 0.
		guiState = GUI_STATE.OUT;
	}
	
	
	
	private void RectInitialize(Rect baserect){
		turnBackRect = RectSetKai(baserect,TurnBackRect);
		turnNumRect = RectSetKai(baserect,TurnNumRect);
		turnUpRect = RectSetKai(baserect,TurnUpRect);
		turnDownRect = RectSetKai(baserect,TurnDownRect);
		
		playerBackRect = RectSetKai(baserect,PlayerBackRect);
		playerPlusRect = RectSetKai(baserect,PlayerPlusRect);
		
		// Slots are placed left to right, one plusDiff apart, and empty entries are skipped. The
		// plus button ends one step past the last slot. Example: base x 100, plusDiff 50, two
		// slots: x goes to 50, slot 0 at 100, slot 1 at 150, plus button at 200.
		playerPlusRect.x -= plusDiff;
		for(int i=0;i<plusChildren.Length;i++){
			if(plusChildren[i] != null){
				playerPlusRect.x += plusDiff;
				plusChildren[i].GetComponent<PlayerSettingChild>().RectAnimation(playerPlusRect,Aninum);
			}
		}
		playerPlusRect.x += plusDiff;
		
		okRect = RectSetKai(baserect,OKRect);
		backTitleRect = RectSetKai(baserect,BackTitleRect);
	}
	
	private void IniIni(){
		plusDiff = PlusDiff*baseSize;
	}
	
	/// <summary>
	/// Removes and nulls the slot at index; an already empty index does nothing. If the previous
	/// slot is past the initial ones, it becomes deletable again.
	/// </summary>
	public void DeletePlayerChild(int index){
		if(plusChildren[index] != null){
			Destroy (plusChildren[index]);
			plusChildren[index] = null;
			
			if((index-1) >= IniPlayerNum){
				plusChildren[index-1].GetComponent<PlayerSettingChild>().CanDelete = true;
			}
		}
		
	}
}
