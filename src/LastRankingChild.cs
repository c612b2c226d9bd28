/*
 * Draws one row of the final ranking. The row slides in from the right while fading in, then shows
 * the place picture, name, Coin and PlusCoin; on OUT it fades out and destroys its own GameObject.
 * Aninum drives both the slide and the GUI alpha.
 */
using UnityEngine;

public class LastRankingChild : RankingChild {

	// Use this for initialization
	void Start () {
		guiState = GUI_STATE.IN;
	}
	
	// Update is called once per frame
	void Update () {
		switch (guiState) {
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum > 1f) {
				Aninum = 1f;
				guiState = GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			break;
		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (Aninum < 0f) {
				Aninum = 0f;
				// LastRankingOrder waits for this self-destruction, checked on row 0, before it
				// destroys itself.
				Destroy (gameObject);
			}
			break;
		}
	}

	void OnGUI ()
	{
		RectInitialize ();

		//不透明度設定
		if (guiState == GUI_STATE.OUT && Aninum <= 0f) {
			return;
		}
		GUI.color = new Color (1f, 1f, 1f, Aninum);

		//描画
		switch(guiState){
		case GUI_STATE.IN:
		case GUI_STATE.OUT:
			Rect rect = RectAnimator(mainRect,BUTTON_ANIMATION.RIGHT);
			GUI.DrawTexture(rect, MainTex);
			break;
		case GUI_STATE.ON:
			GUI.DrawTexture(mainRect, MainTex);
			GUI.DrawTexture(rankRect, RankTex);
			GUI.Label(nameRect, Name, NameStyle);
			// The format string prints the number as a plain integer with no padding.
			string coinText = string.Format("{0,0:D}", Coin);
			string plusText = string.Format("{0,0:D}", PlusCoin);
			GUI.Label(coinRect, coinText, CoinStyle);
			GUI.Label(plusCoinRect, plusText, PlusStyle);
			break;
		}
	}
}
