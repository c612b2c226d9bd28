/*
 * Shows an item's explanation in a text box with the item's picture behind it, using TextManager's
 * page array but filling it with a single page. Each TextEnable overload stores the text, and
 * optionally the picture, then ends in the parameterless TextEnable, which starts the slide-in.
 * Update hides the box whenever the turn state no longer matches, and tapping the box or releasing
 * A steps through the pages.
 */
using UnityEngine;

public class ItemText : TextManager
{
	public Texture BackItemTex;

	private Rect backItemRect = new Rect ();

	// Use this for initialization
	void Start ()
	{
		Initialize ();
		index = 0;
		array = null;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!MedicalGameManager.CheckTurnState (NotWorkTurnState)) {
			TextOff ();
		}
		InUpdate ();
	}

	void OnGUI ()
	{
		if(guiState == GUI_STATE.OUT && Aninum <= 0f){
			return;
		}
		
		InONGUI ();
	}

	protected override void Initialize ()
	{
		base.Initialize ();
		// The picture is a square as tall as the text rect, centred horizontally on it and
		// top-aligned; a textRect at x 100, y 50, 400 by 100 gives a 100 by 100 square at x 250, y
		// 50.
		backItemRect = new Rect (textRect.center.x - textRect.height / 2f, textRect.y, textRect.height, textRect.height);
	}

	protected override void InUpdate ()
	{
		switch (guiState) {
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum > 1f) {
				Aninum = 1f;
				guiState = GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			TextUpdate ();
			break;
		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum < 0f) {
				Aninum = 0f;
			}
			break;
		}
	}

	protected override void InONGUI ()
	{
		// Lower GUI.depth values draw on top, so this box covers the item panel drawn at depth 1.
		GUI.depth = -2;
		Rect rect = new Rect ();

		Initialize ();	//自分より上にあるインスタンスがRectを更新した場合更新が必要

		rect = MedicalGameManager.RectTimes (backItemRect, Aninum, TextAnchor.MiddleCenter);
		GUI.DrawTexture (rect, BackItemTex);
		rect = MedicalGameManager.RectTimes (backRect, Aninum, TextAnchor.MiddleCenter);
		GUI.DrawTexture (rect, BGTex);

		switch (guiState) {
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			// Text is drawn only in ON; during IN and OUT only the scaled backgrounds show.
			GUI.Label (textRect, mText.Substring(0,(int)length), myStyle);
			break;
		case GUI_STATE.OUT:
			break;
		}
	}

	protected override void TextUpdate ()
	{
		if (Input.GetKeyUp (KeyCode.A)) {
			InTextUpdate ();
		}
		
		foreach (Touch touch in Input.touches) {
			Vector2 pos = touch.position;
			pos.y = Screen.height - pos.y;
			if (touch.phase == TouchPhase.Ended && isInRectangle (pos, backRect)) {
				InTextUpdate ();
			}
		}
		// length is set to the full text on every frame, so the Substring in InONGUI always shows
		// the whole page.
		length = mText.Length;
	}

	public override void TextOff ()
	{
		guiState = GUI_STATE.OUT;
		array = null;
		index = 0;
	}

	protected override void InTextUpdate ()
	{
		// Advances one page, wrapping to 0 after the last page or when index is out of range; with
		// the one-page arrays built here, index stays at 0.
		if (index < array.Length) {
			if (index == array.Length - 1) {
				index = 0;
			} else {
				index++;
			}
		} else {
			index = 0;
		}
		mText = array [index];
	}

	public void TextEnable (TextAsset taset, Texture itemtex)
	{
		BackItemTex = itemtex;
		TextEnable (taset);
	}

	public override void TextEnable (TextAsset taset)
	{
		array = new string[1];
		array [0] = taset.text;
		TextEnable ();
	}

	public override void TextEnable (string stext)
	{
		array = new string[1];
		array [0] = stext;
		TextEnable ();
	}

	public void TextEnable (string stext, Texture itemtex)
	{
		BackItemTex = itemtex;
		TextEnable (stext);
	}

	protected override void TextEnable ()
	{
		index = 0;
		// Only a hidden box slides in again; a box already showing just swaps its text.
		if (guiState == GUI_STATE.OUT) {
			guiState = GUI_STATE.IN;
		}
		mText = array [index];
		//一度に表示する文字数をリセットする
		length = mText.Length;
	}
}
