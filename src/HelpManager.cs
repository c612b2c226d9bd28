/*
 * A slide-out help panel drawn with IMGUI, whose pages come from the HelpData prefab matching the
 * current TurnState. Aninum runs from 0 (hidden, only the tab shows) to 1 (fully out) and drives
 * the panel rectangles through RectAnimator. In OUT, StartTouchAction lets the tab be tapped or
 * dragged open, and IN animates outward while holding EventState at INSERTION. In ON, taps on the
 * panel page through the textures, and a tab tap or a leftward drag closes it, setting EventState
 * back to NONE.
 */
using UnityEngine;

public class HelpManager : BaseButton {
	public Texture BaseTex;
	public Texture TabTex;
	public Texture TabEndTex;
	public Texture[]	PictTex;
	public Texture MiniTex;
	public Rect BaseRect;
	public Rect TabRect;
	public Rect MiniBaseRect;
	public float PictAspect;
	public GameObject[] HelpDataPrefab;
	private Rect baseRect;
	private Rect tabRect;
	private Rect pictRect;
	private bool isPushTab;
	private float initialPosX;
	private int helpIndex;
	private bool isHelp;
	private new void Start () {
		isPushTab = false;
		RectInitialize();
		guiState = GUI_STATE.OUT;
		helpIndex = 0;
		isHelp = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// HelpDataPrefab is indexed by TurnState, so it needs one slot per state; an empty slot
		// hides help for that state.
		if(HelpDataPrefab[(int)MedicalGameManager.TurnState])
		{
			isHelp = true;
		}else{
			isHelp = false;
		}
		if(!isHelp)return;
		if(Aninum > 0 && isHelp)
		{
			// Pages are reloaded only while the panel is at least partly out, and helpIndex wraps
			// to 0 when the new set is shorter.
			PictTex = HelpDataPrefab[(int)MedicalGameManager.TurnState].GetComponent<HelpData>().HelpTexes;
			if(PictTex.Length <= helpIndex)
			{
				helpIndex = 0;
			}
		}
		switch(guiState){
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.INSERTION;
			if(Aninum > 1)
			{
				guiState = GUI_STATE.ON;
				Aninum = 1;
			}
			break;
		case GUI_STATE.ON:
			TouchAction();
			break;
		case GUI_STATE.OUT:
			// The panel retracts only while the touch is neither on the tab nor dragging it.
			if(!StartTouchAction()){
				Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			}
			if(Aninum < 0){
				Aninum = 0;
			}
			break;
		}
	}

	void OnGUI(){
		if(!isHelp)return;
		// A lower depth draws on top, so the panel covers the ItemIcon buttons drawn at depth 0.
		GUI.depth = -10;
		if(Aninum == 0f){
			if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)return;
			tabRect.x = 0;
			GUI.DrawTexture(tabRect, TabTex);
		}else{
			RectInitialize ();
			if(guiState == GUI_STATE.ON)
			{
				GUI.DrawTexture(tabRect, TabEndTex);
			}else{
				GUI.DrawTexture(tabRect, TabTex);
			}
			GUI.DrawTexture(baseRect, BaseTex);
			if(PictTex.Length > 0)
			{
				GUI.DrawTexture(pictRect, PictTex[helpIndex]);
			}
		}
		if(guiState == GUI_STATE.ON){
			Rect miniRect = new Rect();
			for(int i = 0; i < PictTex.Length; i++)
			{
				miniRect = MedicalGameManager.SetRect(MiniBaseRect, MedicalGameManager.RECTMODE.POSITION_CENTER_CENTER);
				miniRect.width = miniRect.height;
				// Dots are one height wide and two heights apart, centred on the panel. With 3
				// pages and a height of 10, their left edges sit at -25, -5 and +15 from the
				// centre.
				miniRect.x = baseRect.center.x + (0.5f - PictTex.Length + i*2) * miniRect.height;
				if(i == helpIndex)
				{
					miniRect = MedicalGameManager.RectTimes(miniRect, 1.2f, TextAnchor.MiddleCenter);
					
				}else{
					GUI.color = new Color(1f,1f,1f,0.5f);
				}
				GUI.DrawTexture(miniRect, MiniTex);
				GUI.color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// タッチの処理
	/// </summary>
	void TouchAction ()
	{
		if (Input.touchCount <= 0) {	//タッチしていなければ抜ける
			return;
		}
		Touch t = Input.GetTouch (0);							//Touch情報の獲得
		Vector2 pos = t.position;								//下に食い違いが生じるので:Y座標を反転
		pos.y = Screen.height - pos.y;												//Y座標を反転
		// A touch released on the panel advances one page and wraps, unless the touch began on the
		// tab.
		if(isInRectangle(pos, baseRect) && t.phase == TouchPhase.Ended && !isPushTab)
		{
			helpIndex++;
			if(PictTex.Length <= helpIndex)
			{
				helpIndex = 0;
			}
		}
		if(isInRectangle(pos, tabRect))
		{
			if(t.phase == TouchPhase.Began)
			{
				isPushTab = true;
				initialPosX = t.position.x;
			}else if(isPushTab && t.phase == TouchPhase.Ended)
			{
				guiState = GUI_STATE.OUT;
				MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.NONE;
				isPushTab = false;
			}
		}else{
			if(isPushTab && (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)){
				// Dragging left from the tab closes the panel in step with the finger: a move of
				// 20% of the screen width gives 0.8.
				Aninum = 1f + ((t.position.x - initialPosX) / Screen.width);
				if(Aninum > 1)
				{
					Aninum = 1;
				}
			}else if(isPushTab && (t.phase == TouchPhase.Ended)){
				// Released below 0.9, the panel slides shut; otherwise it stays open.
				if(Aninum < 0.9){
					guiState = GUI_STATE.OUT;
					MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.NONE;
				}
				isPushTab = false;
			}else{
				isPushTab = false;
			}
		}
	}

	void RectInitialize ()
	{
		// Recomputed from Aninum whenever the panel is drawn out, so the tab stays on the panel's
		// right edge and the picture fills 90% of the panel at PictAspect.
		baseRect = MedicalGameManager.SetRect (BaseRect, MedicalGameManager.RECTMODE.POSITION_CENTER_LEFT);
		baseRect = RectAnimator(baseRect, BUTTON_ANIMATION.LEFT);
		tabRect = MedicalGameManager.SetRect(TabRect, MedicalGameManager.RECTMODE.ASPECT_CENTER_LEFT);
		tabRect.x = baseRect.xMax;
		pictRect = MedicalGameManager.RectTimes(baseRect, 0.9f, TextAnchor.MiddleCenter);
		pictRect = MedicalGameManager.SetAspectRect(pictRect, PictAspect);
	}
	
	/// <summary>
	/// タッチの処理
	/// </summary>
	bool StartTouchAction ()
	{
		if (Input.touchCount <= 0) {	//タッチしていなければ抜ける
			return false;
		}
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)return false;
		Touch t = Input.GetTouch (0);							//Touch情報の獲得
		Vector2 pos = t.position;								//下に食い違いが生じるので:Y座標を反転
		pos.y = Screen.height - pos.y;												//Y座標を反転
		if(isInRectangle(pos, tabRect))
		{
			if(t.phase == TouchPhase.Began)
			{
				isPushTab = true;
				initialPosX = t.position.x;
				Aninum = 0f;
			}else if(isPushTab && t.phase == TouchPhase.Ended)
			{
				guiState = GUI_STATE.IN;
				isPushTab = false;
			}
		}else{
			if(isPushTab && (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)){
				// Dragging right from the tab opens the panel in proportion; releasing above 0.25,
				// for example after 30% of the screen width, starts the IN animation.
				Aninum = ((t.position.x - initialPosX) / Screen.width);
				if(Aninum > 1)
				{
					Aninum = 1;
				}
			}else if(isPushTab && (t.phase == TouchPhase.Ended)){
				if(Aninum > 0.25){
					guiState = GUI_STATE.IN;
				}
				isPushTab = false;
			}else{
				isPushTab = false;
			}
		}
		// Returns true while the touch is on the tab or a tab drag is live, which stops Update
		// from retracting Aninum.
		if(!isInRectangle(pos, tabRect) && !isPushTab)
		{
			return false;
		}else{
			return true;
		}
	}
}
