/*
 * Shows the item panel for the player whose turn it is: a background, a use button, and one icon
 * object per held item, all sliding in and out with Aninum. Update sets the panel state from the
 * event and turn checks, and InUpdate animates it; once the panel is fully open, InUpdate reads
 * touches and the space key. Icons call SelectItem, which sets nowUseIndex and shows the item's
 * text. Pressing use opens a confirmation, and the yes path hands the chosen item to ItemEvent and
 * removes it from the player's list. Icons are built only after the panel is fully open, and they
 * are destroyed whenever the turn state stops matching.
 */
using UnityEngine;

public class ItemManager : NeedCofirmButton
{
	public GameObject ItemIconObj;		//アイテムアイコンのオブジェクト
	private GameObject[] items;			//アイテム群
	public Texture[] ItemsTexs;			//アイテムアイコンの画像群
	public TextAsset[] ItemsExplainTexts;	//アイテム説明の文字群
	public Texture SelectTex;				//アイテム選択時画像
	public Texture2D BGTex;	//背景画像
	public Texture UseTex;	//つかうのオブジェクト
	public Texture UseTexOn;	//アイテムつかうをした時の画像
	public GameObject ItemText;	//アイテム説明の文字描画オブジェクト

	public Rect ItemRect = new Rect ();					//アイテム枠用のRect
	public Rect ItemSpaceRect = new Rect ();			//アイテムの表示場所用のRect
	/// <summary>
	/// Screen-space copies of the public Rects, recomputed by Initialize through
	/// MedicalGameManager.SetRect with mode, while the public ones stay as entered.
	/// </summary>
	private Rect itemSpaceRect = new Rect();
	public Rect UseRect = new Rect ();					//つかうの文字描画用のRect
	private Rect useRect = new Rect();

	public GameObject ItemEventer;		//アイテムの効果を管理するオブジェクト

	/// <summary>
	/// -1 means nothing is selected, and ButtonAction then plays the cancel sound instead of asking
	/// for confirmation.
	/// </summary>
	private int nowUseIndex;			//選択中のアイテムのインデックス
	private bool isPush;			//「つかう」が押されているか

	public MedicalGameManager.RECTMODE mode;		//Rectのモード
	// Use this for initialization
	void Start ()
	{
		Initialize ();
		guiState = GUI_STATE.OUT;
		nowUseIndex = -1;
		items = null;
	}

	// Update is called once per frame
	void Update ()
	{
		if(MedicalGameManager.CheckEvent(NotWorkEvent)){
			return;
		}
		//ターンが違う間
		if(!MedicalGameManager.CheckTurnState(NotWorkTurnState)){
			// Outside the matching turn state, every frame slides the panel out, clears the
			// selection and destroys the icons; DeathItem does nothing harmful when items is
			// already null.
			guiState = GUI_STATE.OUT;
			nowUseIndex = -1;
			DeathItem();
		}else{
			// While the slide-in is unfinished the state is held at IN. Only after InUpdate has
			// clamped Aninum to 1 are the icons built, and then just once, because items stays
			// non-null; with an empty item list MakeIcons leaves items null, so it is tried again
			// each frame.
			if(Aninum < 1f){
				guiState = GUI_STATE.IN;
			}
			//子オブジェクトの生成
			else if(items == null){
				MakeIcons();
			}

		}
		InUpdate ();
	}

	void OnGUI ()
	{
		// Nothing is drawn once the panel has fully slid out.
		if(guiState == GUI_STATE.OUT && Aninum <= 0f){
			return;
		}

		InONGUI ();
	}

	protected virtual void Initialize ()
	{
		// buttonRect is the frame the background texture is drawn into.
		buttonRect = MedicalGameManager.SetRect (ItemRect, mode);
		itemSpaceRect = MedicalGameManager.SetRect (ItemSpaceRect, mode);
		useRect = MedicalGameManager.SetRect (UseRect, mode);
	}

	protected virtual void InUpdate ()
	{
		// IN raises Aninum by deltaTime times PopUpSpeed and clamps it at 1 before switching to
		// ON; OUT lowers it to a floor of 0 and stays OUT. EXTRA is set by ButtonAction while the
		// confirmation is open, and it runs ActuallyAction instead of touch handling.
		switch (guiState) {
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum > 1f) {
				Aninum = 1f;
				guiState = GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			TouchAction ();
			break;
		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum < 0f) {
				Aninum = 0f;
			}
			break;
		case GUI_STATE.EXTRA:
			ActuallyAction();
			break;
		}
	}

	protected virtual void InONGUI ()
	{
		GUI.depth = 1;
		Rect rect = new Rect();

		// Rects are recomputed on every GUI pass, so drawing follows any change in SetRect's
		// inputs since Start.
		Initialize ();

		rect = RectAnimator (buttonRect,BUTTON_ANIMATION.UP);
		GUI.DrawTexture (rect, BGTex);
		//つかうの文字描画
		rect = RectAnimator (useRect, BUTTON_ANIMATION.UP);
		// The pressed picture shows while a touch that began on the use button is still held
		// inside it.
		if (isPush) {
			GUI.DrawTexture (rect, UseTexOn);
		} else {
			GUI.DrawTexture (rect, UseTex);
		}
	}

	void TouchAction ()
	{
		if (Input.GetKeyDown (KeyCode.Space)) {
			this.ButtonAction();
		}

		foreach (Touch touch in Input.touches) {
			Vector2 pos = touch.position;
			// Touch positions have their origin at the bottom-left and GUI rects at the top-left,
			// so y is flipped before the hit test.
			pos.y = Screen.height - pos.y;
			if (isInRectangle (pos, useRect)) {
				// A press must begin inside the use button and end inside it to fire; any touch
				// outside clears isPush, so dragging off the button cancels the press.
				if (touch.phase == TouchPhase.Began) {
					isPush = true;
				} else if (isPush && touch.phase == TouchPhase.Ended) {
					isPush = false;
					this.ButtonAction();
				}
			} else {
				isPush = false;
			}
		}
	}

	void ButtonAction ()
	{
		//アイテムを選択してなかったら警告
		if(nowUseIndex < 0){
			if(SEManager.Instance){
				SEManager.Instance.Play(SEID.CANCEL);
			}
			return;
		}
		//確認を呼ぶ
		if(SEManager.Instance){
			SEManager.Instance.Play(SEID.OK);
		}
		transform.parent.GetComponent<GameSceneManager> ().ConfirmManager.GetComponent<Confirmer>().TextEnable ("本当にこのアイテムを使いますか？");
		// EXTRA stops TouchAction until YesAction or NoAction runs; NoAction returns to ON and
		// keeps the current selection.
		guiState = GUI_STATE.EXTRA;
	}

	protected override void YesAction ()
	{
		// The item at nowUseIndex is passed to ItemEvent before RemoveAt, because removing it
		// first would shift the next item into that index.
		ItemEventer.GetComponent<ItemEvent> ().StartEvent (transform.parent.GetComponent<GameSceneManager> ().PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> ().ItemList [nowUseIndex]);
		transform.parent.GetComponent<GameSceneManager> ().PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> ().ItemList.RemoveAt (nowUseIndex);

		// The selection is cleared, so another use needs a new pick.
		nowUseIndex = -1;
		base.YesAction ();
	}

	protected override void NoAction ()
	{
		guiState = GUI_STATE.ON;
		base.NoAction ();
	}

	//アイテムの子オブジェクト作成
	public void MakeIcons ()
	{
		GameObject obj = transform.parent.GetComponent<GameSceneManager> ().PlayerList [MedicalGameManager.TurnInTurn];
		//アイテムがあったら
		if (obj.GetComponent<CharaBase> ().ItemList.Count > 0) {
			// One icon per held item, in list order; each icon's Index is its list position, and
			// SelectItem stores it in nowUseIndex for YesAction.
			items = new GameObject[obj.GetComponent<CharaBase> ().ItemList.Count];
			for (int i = 0; i < items.Length; i++) {
				items [i] = Instantiate (ItemIconObj) as GameObject;
				items [i].GetComponent<ItemIcon> ().SelectTex = SelectTex;
				items [i].GetComponent<ItemIcon> ().ItemType = obj.GetComponent<CharaBase> ().ItemList [i];
				// ItemsTexs is indexed by the item type's integer value, so it needs an entry for
				// every type value a player can hold.
				items [i].GetComponent<ItemIcon> ().IconTex = ItemsTexs [(int)items [i].GetComponent<ItemIcon> ().ItemType];
				items [i].GetComponent<ItemIcon> ().ItemRect = SetRect (i);
				items [i].GetComponent<ItemIcon> ().Index = i;
				items [i].GetComponent<ItemIcon> ().SelectFlag = false;
				// Icons are parented under this panel.
				items [i].transform.parent = transform;
			}
		} else {
			items = null;
		}
	}

	//アイテムアイコンが呼ぶ　アイテムを選択する
	public void SelectItem (int index)
	{
		// Only the icon at index gets SelectFlag; every other icon is cleared.
		for (int i = 0; i < items.Length; i++) {
			if (i == index) {
				items [i].GetComponent<ItemIcon> ().SelectFlag = true;
			} else {
				items [i].GetComponent<ItemIcon> ().SelectFlag = false;
			}
		}
		nowUseIndex = index;
		// The explanation text and the picture are both indexed by the item type's integer value,
		// so ItemsExplainTexts needs the same entries as ItemsTexs.
		ItemText.GetComponent<ItemText>().TextEnable(ItemsExplainTexts[(int)items [index].GetComponent<ItemIcon> ().ItemType], ItemsTexs[(int)items [index].GetComponent<ItemIcon> ().ItemType]);
	}

	//i番目のアイテムのRectを作る
	private Rect SetRect (int index)
	{
		//アイテムのサイズをまず設定
		float slotWidth = itemSpaceRect.width / MedicalGameManager.ItemMax;
		// The space is split into ItemMax equal slots, and the icon is a square whose side is the
		// slot width or the space height, whichever is smaller, centred in its slot. Example:
		// space at x0, 400 wide, 80 high, ItemMax 4 gives slotWidth 100 and side 80; for index 1,
		// x = x0 + (3*100 - 80)/2 = x0 + 110, which centres the icon on x0 + 150.
		Rect rect = new Rect ();
		if(slotWidth > itemSpaceRect.height){
			rect.width = itemSpaceRect.height;
			rect.height = itemSpaceRect.height;
		}else{
			rect.width = slotWidth;
			rect.height = slotWidth;
		}
		rect.x = itemSpaceRect.x + ((1f + index * 2f) * slotWidth - rect.width) / 2f;
		rect.y = itemSpaceRect.center.y - rect.height/2f;

		return rect;
	}

	void DeathItem ()
	{
		// Destroys every icon and nulls items, so the next matching turn rebuilds the icons from
		// that player's current list.
		if(items != null){
			for(int i = 0; i < items.Length; i++){
				Destroy(items[i]);
			}
		}
		items = null;
	}
}
