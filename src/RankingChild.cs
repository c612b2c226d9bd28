/*
 * One row of the results list: it fades in, shows a rank icon, name, coin total and reward, counts
 * the reward into the total, then fades out and destroys itself. The parent positions it with
 * SetMainRect and advances it with ChangeState and ChangeGUIState. The sub-rectangles are
 * percentages of the row's rectangle and are recomputed on each OnGUI call.
 */
using UnityEngine;

public class RankingChild : BaseButton
{
		public Texture MainTex;
		public Texture RankTex;
		
		public GUIStyle NameStyle;
		public GUIStyle CoinStyle;
		public GUIStyle PlusStyle;
		
		public string Name;
		public int Coin;
		public int PlusCoin;
		public Rect NameRect;
		public Rect CoinRect;
		public Rect PlusCoinRect;
		public Rect RankRect;
		
		protected Rect mainRect;
		protected Rect nameRect;
		protected Rect coinRect;
		protected Rect plusCoinRect;
		protected Rect rankRect;

		protected RANKING_STATE rankState;

		/// <summary>
		/// Seconds spent counting up so far; PlusTime is the length of the count-up.
		/// </summary>
		private float plusTime;
		public float PlusTime = 2.0f;
		// Use this for initialization
		void Start ()
		{
				guiState = GUI_STATE.IN;
				rankState = RANKING_STATE.INI;
		}
	
		// Update is called once per frame
		void Update ()
		{
				switch (guiState) {
				case GUI_STATE.IN:
						Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
						if (Aninum > 1.0f) {
								Aninum = 1.0f;
								guiState = GUI_STATE.ON;
						}
						break;
				case GUI_STATE.ON:
						InUpdate ();
						break;
				case GUI_STATE.OUT:
						Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
						if (Aninum < 0.0f) {
								Aninum = 0.0f;
								Destroy (gameObject);
						}
						break;
				}
		}

		void OnGUI ()
		{
				RectInitialize ();
				if (guiState == GUI_STATE.OUT && Aninum <= 0.0f) {
						return;
				}
				Color tempcolor = new Color (1.0f, 1.0f, 1.0f, Aninum);
				GUI.color = tempcolor;
				
				switch (guiState) {
				case GUI_STATE.IN:
				case GUI_STATE.OUT:
						Rect temprect = RectAnimator (mainRect, BUTTON_ANIMATION.RIGHT);
						GUI.DrawTexture (temprect, MainTex);
						break;
				case GUI_STATE.ON :
						GUI.DrawTexture (mainRect, MainTex);
						GUI.DrawTexture (rankRect, RankTex);
						GUI.Label (nameRect, Name, NameStyle);
						// The format prints the whole number in decimal with no padding.
						string tempC = string.Format ("{0,0:D}", Coin);
						string tempP = string.Format ("{0,0:D}", PlusCoin);
			switch (rankState) {
			case RANKING_STATE.INI:
				break;
			case RANKING_STATE.MONEY_PLUS:
				// Coins move into the total in proportion to elapsed time. PlusCoin 6, PlusTime 2
				// and plusTime 1 give tempim 3, so the total shows Coin + 3 and the reward shows
				// 3.
				float tempRatio = plusTime / PlusTime;
				int tempim = (int)(PlusCoin * tempRatio);
				tempC = string.Format ("{0,0:D}", Coin + tempim);
				tempP = string.Format ("{0,0:D}", PlusCoin - tempim);
				break;
			case RANKING_STATE.END_WAIT:
			case RANKING_STATE.END:
				tempC = string.Format ("{0,0:D}", Coin + PlusCoin);
				tempP = string.Format ("{0,0:D}", 0);
				break;
			}
						GUI.Label (coinRect, tempC, CoinStyle);
						GUI.Label (plusCoinRect, tempP, PlusStyle);
						break;
				}
		}

		void InUpdate ()
		{
				switch (rankState) {
				case RANKING_STATE.INI:
						plusTime = 0;
						break;
				case RANKING_STATE.MONEY_PLUS:
						plusTime += Time.deltaTime;
						// The count-up can also finish on its own, so the parent's next step from
						// END_WAIT goes straight to END.
						if (plusTime > PlusTime) {
								rankState = RANKING_STATE.END_WAIT;
						}
						break;
				case RANKING_STATE.END_WAIT:
						break;
				}
		}

		public RANKING_STATE ChangeState ()
		{
				// Advances one step per call and stays at END once reached; the parent reads the
				// returned state.
				switch (rankState) {
				case RANKING_STATE.INI:
						rankState = RANKING_STATE.MONEY_PLUS;
						break;
				case RANKING_STATE.MONEY_PLUS:
						rankState = RANKING_STATE.END_WAIT;
						break;
				case RANKING_STATE.END_WAIT:
						rankState = RANKING_STATE.END;
						break;
				}
				return rankState;
		}

		public void ChangeGUIState (GUI_STATE state)
		{
				guiState = state;
		}
	
		protected void RectInitialize ()
		{
			nameRect = MiniFromMain (NameRect);
			rankRect = MiniFromMain (RankRect);
			coinRect = MiniFromMain (CoinRect);
			plusCoinRect = MiniFromMain (PlusCoinRect);
		}

		protected Rect MiniFromMain (Rect mini)
		{
				// Treats mini as percentages of mainRect. A mainRect of (100, 200, 400, 80) and a
				// mini of (10, 25, 50, 50) give (140, 220, 200, 40).
				float mainW = mainRect.width / 100;
				float mainH = mainRect.height / 100;
				Rect temp = new Rect ();
				temp.x = mainRect.x + mini.x * mainW;
				temp.y = mainRect.y + mini.y * mainH;
				temp.width = mini.width * mainW;
				temp.height = mini.height * mainH;
				return temp;
		}

		public void SetMainRect (Rect mainrect)
		{
				mainRect.x = mainrect.x;
				mainRect.y = mainrect.y;
				mainRect.width = mainrect.width;
				mainRect.height = mainrect.height;
				RectInitialize ();
		}
}
