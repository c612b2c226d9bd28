using UnityEngine;
/// <summary>
/// アイテムボタン
/// </summary>
public class ItemIcon : BaseButton {
	public int Index;
	public bool SelectFlag;
	public Texture IconTex;
	private Texture selectTex;
	public ITEMID ItemType;
	/// <summary>
	/// Scale applied to the button rect for drawing and hit testing; the highlight uses the
	/// unscaled rect.
	/// </summary>
	public float	Blank;
	private Rect itemRect;
	
	public Texture SelectTex
	{
		set { selectTex = value; }
		get { return selectTex; }
	}
	public Rect ItemRect
	{
		set { itemRect = value; }
		get { return itemRect; }
	}
	private Rect realItemRect{
		get{ return MedicalGameManager.RectTimes(itemRect,Blank, TextAnchor.MiddleCenter); }
	}
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Input is polled once a frame, so each Began touch is read once.
	/// </summary>
	void Update () {
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)return;
		TouchAction();
	}
	
	void OnGUI(){
		GUI.depth = 0;
		GUI.DrawTexture(realItemRect, IconTex);
		if(SelectFlag)
		{
			GUI.DrawTexture(itemRect, selectTex);
		}
	}
	/// <summary>
	/// ボタンが押されたときの処理
	/// </summary>
	void TouchAction ()
	{
		// T key triggers the button for keyboard testing.
		if(Input.GetKeyDown(KeyCode.T)){
			ButtonAction();
		}
		// Every touch is checked, so any finger starting on the icon selects it.
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch (i);					//Touch情報の獲得
			Vector2 pos = t.position;						//下に食い違いが生じるので:Y座標を反転
			pos.y = Screen.height - pos.y;													//Y座標を反転
			if (isInRectangle (pos, realItemRect) && t.phase == TouchPhase.Began) {
				ButtonAction();
			}
		}
	}
	/// <summary>
	/// 押されたときの処理
	/// </summary>
	void ButtonAction ()
	{
		if(SingletonMonoBehaviour<SEManager>.Instance)
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		// Requires an ItemManager on the parent object.
		transform.parent.GetComponent<ItemManager>().SelectItem(Index);
	}
}
