using UnityEngine;

/// <summary>
/// オプションのトグル処理を記述
/// </summary>
public class OptionToggle : MonoBehaviour {
	#region Var
	// テクスチャ
	public Texture LogoTex;
	public Texture OnButtonTex;
	public Texture OffButtonTex;

	// 矩形情報
	public Rect LogoRect;
	public Rect ButtonRect;

	// Depth
	public int GUIDepth;

	// 計算で求めた場所たち
	private Rect logoRect;
	private Rect buttonRect;
	#endregion

	#region Mono
	/// <summary>
	/// Start this instance.
	/// <para>初期化メソッド</para>
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Update this instance.
	/// <para>処理メソッド</para>
	/// </summary>
	void Update () {
		// Only the first touch is looked at.
		if(Input.touchCount <= 0) {
			return;
		}

		Touch touch = Input.GetTouch(0);
		Vector2 pos = touch.position;    // タッチされた位置を取得.
		pos.y = Screen.height - pos.y;
		
		// ボタンが押されたかを検出
		if(buttonRect.Contains(pos))
		{
			if(touch.phase == TouchPhase.Began) {
				// The flag flips only on Began, so holding a finger on the button does not flip it
				// every frame.
				MedicalGameManager.IsTutorialMode = !MedicalGameManager.IsTutorialMode;
			}
		}

	}
	
	/// <summary>
	/// Raises the GUI event.
	/// <para>GUIを操作する</para>
	/// </summary>
	private void OnGUI()
	{
		GUI.depth = GUIDepth;

		GUI.DrawTexture(logoRect, LogoTex);
		if(MedicalGameManager.IsTutorialMode) {
			GUI.DrawTexture(buttonRect, OnButtonTex);
		}else {
			GUI.DrawTexture(buttonRect, OffButtonTex);
		}
	}
	#endregion
	

	
	#region Accountant
	/// <summary>
	/// 計算を求める処理を決める
	/// </summary>
	/// <returns>求められた矩形</returns>
	/// <param name="baserect">基準の矩形</param>
	/// <param name="rect">求める矩形</param>
	protected virtual Rect RectSetKai(Rect baserect, Rect rect) {
		// LogoRect and ButtonRect are given in percent of the base rect. Example: base x 20 and
		// width 400 with rect.x 50 gives x = 20 + 200.
		float ratioX = baserect.width  / 100.0f;
		float ratioY = baserect.height / 100.0f;
		
		Rect retrect = new Rect(baserect.x + (rect.x * ratioX),
								baserect.y + (rect.y * ratioY),
								rect.width  * ratioX,
								rect.height * ratioY);
		
		return retrect;
	}
	

	
	
	/// <summary>
	/// 矩形の位置情報をセットする
	/// </summary>
	public void RectSet(Rect rect) {
		// Called by OptionManager whenever the layout changes, since the toggle computes no rects
		// by itself.
		logoRect           = RectSetKai(rect, LogoRect);
		buttonRect      = RectSetKai(rect, ButtonRect);
	}
	#endregion
}
