/*
 * Runs the options screen: on creation it records the game's title and turn states and switches
 * them to the option and setting states, restoring them when the object is destroyed. The layout
 * is scaled to the screen, the slider rows and the tutorial toggle are stacked under the title,
 * and each slider is loaded from the game manager's current settings. Every frame the slider
 * values are written back to those settings. The back button closes the screen once the option
 * data is saved, and a back-to-title button, shown unless the screen was opened from the title,
 * asks for confirmation before fading to the title scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オプションメニュー管理
/// </summary>
public class OptionManager : NeedCofirmButton {
	public Rect BackgroundRect;
	public Rect TitleRect;
	private Rect titleRect;
	public Rect ItemBaseRect;
	private Rect itemBaseRect;
	public Rect BackButtonRect;
	private Rect backButtonRect;
	
	public float ItemMarginRatio;
	
	public Texture2D TitleTexture;
	public Texture2D BackgroundTexture;
	
	public int GUIDepth;
	
	// 遷移前のタイトル状態をメモっておく
	private MedicalGameManager.TITLESTATE PreTitleState;
	/// <summary>
	/// PreTurnState also decides whether the back-to-title button exists: when it is TITLE, that
	/// button is neither drawn nor touchable.
	/// </summary>
	private MedicalGameManager.TURNSTATE  PreTurnState;
	
	public GameObject BackButton;
	public List<GameObject> SliderList = new List<GameObject>();
	public List<float> SettingItemList = new List<float>();
	
	public bool DebugMode;
	
	public float testSEVolume = 1;
	public float testSEVolumeMax = 10;
	public float testSEVolumeMin = 0;
	
	public Rect BackTitleRect;
	private Rect backTitleRect;
	
	public Texture BackTitleButtonTex;
	public Texture BackTitleOffButtonTex;
	
	public GameObject BlackOutPrefab;
	private GameObject blackOutObj;

 	/// <summary>
 	/// True from a touch beginning on the back-to-title button until that touch ends or leaves it;
 	/// it selects the pressed texture in OnGUI.
 	/// </summary>
 	private bool isPushBT = false;

 	public GameObject TutorialOnOffObj;

 
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		// タイトル状態を保存
		PreTitleState = MedicalGameManager.TitleState;
		// オプション状態に遷移
		MedicalGameManager.TitleState = MedicalGameManager.TITLESTATE.OPTION;
		PreTurnState  = MedicalGameManager.TurnState;
		MedicalGameManager.TurnState  = MedicalGameManager.TURNSTATE.SETTING;

		// CPUターン速度を非表示にする
		for(int i = 0; i < SliderList.Count; i++) {
			// The CPU turn speed slider is destroyed and dropped from SliderList here, before
			// initialize runs, so layout, loading and write-back handle only the sliders left in
			// the list.
			if(SliderList[i].GetComponent<SliderManager>().OptionItem == MedicalGameManager.OPTIONITEM.CPUTurnSpeed) {
				Destroy(SliderList[i]);
				SliderList.RemoveAt(i);
			}
		}

		// Runs after the list is trimmed, because the slider count feeds the scaling in setRect
		// and the row positions in setItemsRect.
		initialize();
	}

	private void OnDestroy() {
		// タイトル状態を戻す
		MedicalGameManager.TitleState = PreTitleState;
		// Restores the states saved in Awake however the screen goes away, by the back button or
		// by the scene change after Yes.
		MedicalGameManager.TurnState  = PreTurnState;
	}
	
	/// <summary>
	/// Startメソッド
	/// </summary>
	void Start () {
		guiState = GUI_STATE.ON;
	}
	
	/// <summary>
	/// Updateメソッド
	/// </summary>
	void Update () {
		if(blackOutObj != null) {
			// Once YesAction has spawned the fade object, the screen ignores all input and stops
			// writing settings.
			return;
		}
		
		if (DebugMode) {
			setRect();
		}

		if(MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.CONFIRM) {
			// While the confirmation dialog is up, only the base class handles its answer, and
			// sliders, buttons and setting write-back are skipped for that frame.
			ActuallyAction();
			return;
		}
		TouchAction();

		makeItemsUsable();
		
		// 戻るボタンが押された 且つ  設定値をローカルに書き出した
		if (BackButton.GetComponent<ButtonManager>().hasBeenTouched
			&& (bool)SingletonMonoBehaviour<QuizDataManager>.Instance
			&& SingletonMonoBehaviour<QuizDataManager>.Instance.SaveOptionData()) {
			// Closing needs a touched back button, a live QuizDataManager and a successful save;
			// if SaveOptionData returns false the screen stays open.
			Destroy(this.gameObject);
		}

		// Copies slider values into the game manager every frame, so changes take effect before
		// the screen is closed.
		changeParameters();
	}
	
	/// <summary>
	/// OnGUIメソッド
	/// </summary>
	private void OnGUI()
	{
		GUI.depth = GUIDepth;
		
		// 背景、タイトル表示
		GUI.DrawTexture(BackgroundRect, BackgroundTexture);
		GUI.DrawTexture(titleRect, TitleTexture);

		if(PreTurnState == MedicalGameManager.TURNSTATE.TITLE) {
			return;
		}

		// タイトルに戻るボタンの表示
		if(isPushBT) {
			GUI.DrawTexture(backTitleRect, BackTitleOffButtonTex);
		} else {
			GUI.DrawTexture(backTitleRect, BackTitleButtonTex);
		}
	}
	
 	#region Actual Action
 	private void TouchAction() {
 		if(PreTurnState == MedicalGameManager.TURNSTATE.TITLE) {
 			return;
 		}

 		for(int i = 0; i < Input.touchCount; ++i) {
 			Touch touch = Input.GetTouch(i);
 			Vector2 pos = touch.position;    // タッチされた位置を取得.
 			// Touch positions count y up from the screen bottom while GUI rects count down from
 			// the top, so y is flipped before the Contains test.
 			pos.y = Screen.height - pos.y;

 			if(backTitleRect.Contains(pos)) {
 				// 始めはひとまず推されたことにしよう！
 				if(touch.phase == TouchPhase.Began) {
 					isPushBT = true;
 				} else if(touch.phase == TouchPhase.Ended && isPushBT) {
 					// The confirmation opens only when a touch that began on the button also ends
 					// on it; moving off the button clears the press.
 					isPushBT = false;
 					// 確認ウィンドウを開くメッセージ
 					SingletonMonoBehaviour<GameSceneManager>.Instance.ConfirmManager.GetComponent<Confirmer>().TextEnable("タイトルに戻りますか？");
 				}

 			}else {
 				// 押されないなら終了
 				isPushBT = false;
 			}
 			
 		}

 		if(Input.touchCount <= 0) {
 			// With no touch at all, any pending press is dropped.
 			isPushBT = false;
 		}
 		
 	}

	/// <summary>
	/// YESを押下時のストラテジ関数
	/// </summary>
	protected override void YesAction() {
		// 失敗したなら行わない
		if (!SingletonMonoBehaviour<QuizDataManager>.Instance.SaveOptionData()){ return; }

		if((bool)SingletonMonoBehaviour<SEManager>.Instance) {
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		// Setting blackOutObj here makes Update return early from the next frame on, so nothing
		// else reacts during the fade.
		blackOutObj = (GameObject)Instantiate(BlackOutPrefab);
		blackOutObj.GetComponent<BlackOut>().SceneName = "Title";
		base.YesAction();
	}

	/// <summary>
	/// Noを押下時のストラテジ関数
	/// </summary>
	protected override void NoAction() {
		base.NoAction();
	}
 	#endregion

	#region Arrangement
	/// <summary>
	/// Rectの初期化
	/// </summary>
	public void initialize() {
		DebugMode = MedicalGameManager.DebugMode;
		
		// Rectの初期化
		setRect();
		setItemsParameter();
	}
	
	/// <summary>
	/// Rectの位置を画面サイズに合わせて設定を行う
	/// </summary>
	public void setRect() {
		BackgroundRect = new Rect(0f, 0f, Screen.width, Screen.height);
		titleRect = MedicalGameManager.SetRect(TitleRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_CENTER);
		itemBaseRect = MedicalGameManager.SetRect(ItemBaseRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_CENTER);
		backButtonRect = MedicalGameManager.SetRect(BackButtonRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);
		
		// Free height between the title bottom and the back button, divided by the height of
		// count+3 row pitches; for example 700 free pixels, item height 100, ItemMarginRatio 120
		// and 4 sliders give 700/840 ≈ 0.83.
		float minimum = (backButtonRect.y - titleRect.yMax) / (itemBaseRect.height * ItemMarginRatio / 100f * (SliderList.Count + 3));
		if(minimum < 1) {
			// Only shrinks: when the rows would not fit, the item rect is scaled by that factor
			// around its center; it is never enlarged.
			itemBaseRect = MedicalGameManager.RectTimes(itemBaseRect, minimum, TextAnchor.MiddleCenter);
		}
		// The first row starts one row pitch below the title's bottom edge.
		itemBaseRect.y = titleRect.yMax + itemBaseRect.height * ItemMarginRatio / 100f;
		
		setItemsRect();

		backTitleRect = MedicalGameManager.SetRect(BackTitleRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
	}
	
	/// <summary>
	/// 設定項目の矩形をセットする
	/// </summary>
	public void setItemsRect() {
		// Despite its name this is the vertical pitch between rows, ItemMarginRatio percent of the
		// item height; 120 means each row is 1.2 item heights below the last.
		float width = ItemMarginRatio * itemBaseRect.height / 100f;
		
		for(int i = 0; i < SliderList.Count; i++) {
			SliderList[i].GetComponent<SliderManager>().SliderBaseRect.width  = itemBaseRect.width;
			SliderList[i].GetComponent<SliderManager>().SliderBaseRect.height = itemBaseRect.height;
			SliderList[i].GetComponent<SliderManager>().SliderBaseRect.x      = itemBaseRect.x;
			SliderList[i].GetComponent<SliderManager>().SliderBaseRect.y      = itemBaseRect.y + i * width;
			// One less than the screen's depth, so Unity's GUI draws the sliders in front of the
			// background.
			SliderList[i].GetComponent<SliderManager>().GUIDepth = GUIDepth - 1;
		}

		BackButton.GetComponent<ButtonManager>().BaseRect = backButtonRect;
 		// The tutorial toggle takes the row right after the last slider.
 		TutorialOnOffObj.GetComponent<OptionToggle>().RectSet(new Rect(itemBaseRect.x, itemBaseRect.y + SliderList.Count * width, itemBaseRect.width, itemBaseRect.height));

	}

	/// <summary>
	/// スライダの現在値を設定値に置き換える
	/// </summary>
	public void setItemsParameter() {
		for(int i = 0; i < SliderList.Count; i++) {
			switch(SliderList[i].GetComponent<SliderManager>().OptionItem) {
			case MedicalGameManager.OPTIONITEM.BGMVolume:
				SliderList[i].GetComponent<SliderManager>().PointerMax   = MedicalGameManager.BGMVolumeMax;
				SliderList[i].GetComponent<SliderManager>().PointerMin   = MedicalGameManager.BGMVolumeMin;
				SliderList[i].GetComponent<SliderManager>().PointerValue = MedicalGameManager.BGMVolume;
				break;
			case MedicalGameManager.OPTIONITEM.CPUTurnSpeed:
				SliderList[i].GetComponent<SliderManager>().PointerMax   = MedicalGameManager.CPUTurnSpeedMax;
				SliderList[i].GetComponent<SliderManager>().PointerMin   = MedicalGameManager.CPUTurnSpeedMin;
				SliderList[i].GetComponent<SliderManager>().PointerValue = MedicalGameManager.CPUTurnSpeed;
				break;
			case MedicalGameManager.OPTIONITEM.PlayerSpeed:
				//この値を変えるだけで逆スライダーになるよ
				SliderList[i].GetComponent<SliderManager>().PointerMax   = MedicalGameManager.PlayerSpeedMax;
				SliderList[i].GetComponent<SliderManager>().PointerMin   = MedicalGameManager.PlayerSpeedMin;
				// The player speed slider runs backwards: with min 1, max 5 and speed 2 the
				// pointer sits at 5+1-2 = 4.
				SliderList[i].GetComponent<SliderManager>().PointerValue = MedicalGameManager.PlayerSpeedMax
																		 + MedicalGameManager.PlayerSpeedMin
																		 - MedicalGameManager.PlayerSpeed;
				break;
			case MedicalGameManager.OPTIONITEM.SEVolume:
				SliderList[i].GetComponent<SliderManager>().PointerMax   = MedicalGameManager.SEVolumeMax;
				SliderList[i].GetComponent<SliderManager>().PointerMin   = MedicalGameManager.SEVolumeMin;
				SliderList[i].GetComponent<SliderManager>().PointerValue = MedicalGameManager.SEVolume;
				break;
			case MedicalGameManager.OPTIONITEM.TextSpeed:
				SliderList[i].GetComponent<SliderManager>().PointerMax   = MedicalGameManager.TextSpeedMax;
				SliderList[i].GetComponent<SliderManager>().PointerMin   = MedicalGameManager.TextSpeedMin;
				SliderList[i].GetComponent<SliderManager>().PointerValue = MedicalGameManager.TextSpeed;
				break;
			}
		}
		
	}
	#endregion

	#region Each Items
	/// <summary>
	/// スライダ群と戻るボタンを使用可能にする
	/// </summary>
	public void makeItemsUsable() {
		for(int i = 0; i < SliderList.Count; i++)
		{
			SliderList[i].GetComponent<SliderManager>().isUsable = true;
		}
		BackButton.GetComponent<ButtonManager>().isTouchable = true;
	}
	
	/// <summary>
	/// スライダ群と戻るボタンを使用不可にする
	/// </summary>
	public void makeItemsUnusable() {
		for(int i = 0; i < SliderList.Count; i++)
		{
			SliderList[i].GetComponent<SliderManager>().isUsable = false;
		}
		BackButton.GetComponent<ButtonManager>().isTouchable = false;
	}
	#endregion
	

	
	/// <summary>
	/// sliderのパラメータを変化させる
	/// </summary>
	public void changeParameters() {
		
		for(int i = 0; i < SliderList.Count; i++)
		{
			switch(SliderList[i].GetComponent<SliderManager>().OptionItem) {
			case MedicalGameManager.OPTIONITEM.BGMVolume:
				MedicalGameManager.BGMVolume = SliderList[i].GetComponent<SliderManager>().PointerValue;
				break;
			case MedicalGameManager.OPTIONITEM.CPUTurnSpeed:
				MedicalGameManager.CPUTurnSpeed = SliderList[i].GetComponent<SliderManager>().PointerValue;
				break;
			case MedicalGameManager.OPTIONITEM.PlayerSpeed:
				// Inverse of the mapping in setItemsParameter, so loading and writing back
				// round-trip: pointer 4 with min 1 and max 5 gives speed 2 again.
				MedicalGameManager.PlayerSpeed = MedicalGameManager.PlayerSpeedMax
											   + MedicalGameManager.PlayerSpeedMin
											   - SliderList[i].GetComponent<SliderManager>().PointerValue; //この値を変えるだけで逆スライダーになるよ
				break;
			case MedicalGameManager.OPTIONITEM.SEVolume:
				MedicalGameManager.SEVolume = SliderList[i].GetComponent<SliderManager>().PointerValue;
				break;
			case MedicalGameManager.OPTIONITEM.TextSpeed:
				MedicalGameManager.TextSpeed = SliderList[i].GetComponent<SliderManager>().PointerValue;
				break;
			}
			
		}
		
	}
}
