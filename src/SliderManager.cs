using UnityEngine;

/// <summary>
/// オプション画面のスライダ部分を制御する
/// <para>説明：オプション画面のスライダを制御する</para>
/// </summary>
public class SliderManager : MonoBehaviour 
{
	#region Var
	public Rect SliderBaseRect;
	public Rect SliderNameRect;
	public Rect SliderRect;
	public Rect PointerRect;
	public Rect TouchableRect;
	
	public Texture2D SliderBaseTexture;
	public Texture2D SliderNameTexture;
	public Texture2D SlidePointerTexture;
	public Texture2D SliderTexture;
	
	public int GUIDepth;

	public float NameRectWidthRatio;
	public float SlidePointerRatio;
	
	public Vector2 MousePos;
	
	public string SliderName;    // スライダ名
	public GUIStyle style;       // テキストスタイル
	
	// スライダの値
	public float PointerMax;
	public float PointerMin;
	public float PointerValue;
	public bool PointerMoveFlag;
	
	public bool isUsable;
	public bool DebugMode;
	public bool TestTouchMode;
	public MedicalGameManager.OPTIONITEM OptionItem;
	#endregion

	#region Mono
	/// <summary>
	/// Start this instance.
	/// <para>初期化処理はこちらに記述して下さい</para>
	/// </summary>
	void Start()
	{
		initialize();
	}
	
	/// <summary>
	/// Update this instance.
	/// <para>処理はこちらに記述して下さい</para>
	/// </summary>
	void Update()
	{
		// Sliders act only while no event is running, so while a dialog is up the pointer and
		// its value stay frozen.
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) {
			return;
		}
		if(DebugMode) {
			setSliderRect();
		}
		
		if(isUsable) {
			if(!TestTouchMode) {
				SlideAction();
			}else {
				testSlideAction();
			}
		}
		
		
		// The value is recomputed from the pointer position every frame, even when the slider is
		// unusable.
		CalcPointerValue();
		
	}
	
	/// <summary>
	/// OnGUIメソッド 
	/// </summary>
	private void OnGUI()
	{
		DrawTex();
	}
	#endregion
	
	#region About Var
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initialize()
	{
		DebugMode = MedicalGameManager.DebugMode;
		TestTouchMode = MedicalGameManager.DebugMode;
		PointerMoveFlag = false;
		setSliderRect();
	}
	
	/// <summary>
	/// スライダの位置を画面サイズに合わせて設定する
	/// </summary>
	public void setSliderRect()
	{
		SliderNameRect.width  = SliderBaseRect.width * NameRectWidthRatio;
		SliderNameRect.height = SliderBaseRect.height;
		SliderNameRect.x = SliderBaseRect.x;
		SliderNameRect.y = SliderBaseRect.y;
		
		PointerRect.height = SliderNameRect.height * SlidePointerRatio;
		PointerRect.width  = PointerRect.height;
		
		SliderRect.width  = SliderBaseRect.width - PointerRect.width - SliderNameRect.width;
		SliderRect.height = PointerRect.height / 2.0f;
		
		// The pointer is placed from the current value, so this requires PointerMax ≠ PointerMin.
		PointerRect.x = SliderNameRect.xMax + SliderRect.width * ((PointerValue - PointerMin) / (PointerMax - PointerMin));
		PointerRect.y = SliderNameRect.y + (SliderNameRect.height - PointerRect.height) / 2.0f;
		
		// The bar is inset by half a pointer width so that the pointer's centre can travel the
		// bar's full length.
		SliderRect.x  = SliderNameRect.xMax + PointerRect.width / 2.0f;
		SliderRect.y  = PointerRect.y + (PointerRect.height / 4.0f);
		
		TouchableRect.width  = SliderBaseRect.width - SliderNameRect.width;
		TouchableRect.height = SliderBaseRect.height;
		TouchableRect.x = SliderNameRect.xMax;
		TouchableRect.y = SliderBaseRect.y;
	}

	/// <summary>
	/// 文字列要素をセットする
	/// </summary>
	public void setGUIStyle() {
		// The font size is half the name row's height, truncated to an integer.
		style.fontSize = (int)SliderNameRect.height / 2;
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;	
	}
	
	/// <summary>
	///  テクスチャ描画
	/// </summary>
	public void DrawTex() {

		GUI.depth = GUIDepth;
		
		// スライダ名表示
		GUI.DrawTexture(SliderNameRect, SliderNameTexture);
		// スライダ表示
		GUI.DrawTexture(SliderRect, SliderTexture);
		// ポインタ表示
		GUI.DrawTexture(PointerRect, SlidePointerTexture);
		
	}
	
	/// <summary>
	/// スライドアクション
	/// <para>Androidのスライドタッチで操作するように書き換えられたものです</para>
	/// </summary>
	public void SlideAction()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			
			// && binds tighter than ||, so this is a new touch beginning inside the touchable
			// area, or a drag already in progress. A drag keeps following the finger even after it
			// leaves the area.
			if(touch.phase == TouchPhase.Began && IsInRectangle(touch.position, TouchableRect) || PointerMoveFlag) {
				PointerMoveFlag = true;
				// Only x is used, and screen x and GUI x share the same origin. The pointer centre
				// is clamped to the bar ends.
				if(touch.position.x > SliderRect.xMax) {
					PointerRect.x = SliderRect.xMax - (PointerRect.width / 2.0f);
				}else if(touch.position.x < SliderRect.xMin) {
					PointerRect.x = SliderRect.xMin - (PointerRect.width / 2.0f);
				}else {
					PointerRect.x = touch.position.x - (PointerRect.width / 2.0f);
				}
				// The drag ends, with its sound, when the first touch ends.
				if(touch.phase == TouchPhase.Ended) {
					PointerMoveFlag = false;
					if((bool)SingletonMonoBehaviour<SEManager>.Instance) {
						SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
					}
				}
			}
			
		}else {
			// With no touch left, as after a cancelled touch or one released while updates were
			// paused, the drag is over.
			PointerMoveFlag = false;
		}
	}

	/// <summary>
	/// テスト用スライドアクション
	/// <para>Unityエディタ用</para>
	/// </summary>
	public void testSlideAction()
	{
		if (Input.GetMouseButtonDown(0) &&
		    IsInRectangle(Input.mousePosition, TouchableRect) || PointerMoveFlag) {

			PointerMoveFlag = true;
			
			if(Input.mousePosition.x > SliderRect.xMax) {
				PointerRect.x = SliderRect.xMax - (PointerRect.width / 2.0f);
			}else if(Input.mousePosition.x < SliderRect.xMin) {
				PointerRect.x = SliderRect.xMin - (PointerRect.width / 2.0f);
			}else {
				PointerRect.x = Input.mousePosition.x - (PointerRect.width / 2.0f);
			}
			if (Input.GetMouseButtonUp(0)) {
				PointerMoveFlag = false;
			}
		}
	}
	
	/// <summary>
	/// 矩形内かhit判定するのに用いる
	/// </summary>
	/// <returns><c>true</c>, if in rectangle was ised, <c>false</c> otherwise.</returns>
	/// <param name="vec">Vec.</param>
	/// <param name="rect">Rect.</param>
	public bool IsInRectangle(Vector2 vec, Rect rect) {
		if(rect.xMin <= vec.x && vec.x <= rect.xMax &&
		   (Screen.height - rect.yMax) <= vec.y && vec.y <= (Screen.height - rect.yMin)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// スライダの値を求める
	/// </summary>
	public void CalcPointerValue()
	{
		// The value is taken from the pointer centre. Example: bar xMin 100 and width 400 with
		// centre 300 gives dif 0.5, which is 5 for a range of 0–10.
		float dif = (PointerRect.center.x - SliderRect.xMin) / SliderRect.width;
		PointerValue = PointerMin + ((PointerMax - PointerMin) * dif);
	}
	
	#endregion
}
