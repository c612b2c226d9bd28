/*
 * Shows a column of quiz names and runs a tap-to-start, tap-to-stop roulette that picks one of
 * QuizScenePrefabs, then loads that quiz's scene additively. Update fades the panel in and out
 * through Aninum and hands the ON phase to InUpdate. InUpdate walks SELECT_STATE from WAIT to
 * LOADSCENE while driving the Animator's FLOAT parameter. The highlighted row comes from
 * SelectingNum, which this class reads but never writes, combined with the value frozen at the
 * second tap. Before loading, the chosen quiz's prize is copied to QuizSelectAwaker.
 */
using UnityEngine;

public class QuizSelector : BaseButton
{
		public float SelectingNum = 0;
		public Rect BaseRect;
		public Texture UpperTex;
		public Texture InnerTex;
		public Texture DownerTex;
		public Texture SelectTex;
		public Color SelectColor;
		public GUISkin MySkin;
		public int StyleID;
		public GameObject[] QuizScenePrefabs;

		public enum SELECT_STATE
		{
				WAIT,
				START,
				GRADUAL,
				FLASH,
				LOADSCENE
		}

		;

		private SELECT_STATE selectState;
		private int selectingNum;

		private MedicalGameManager.RECTMODE mode
				= MedicalGameManager.RECTMODE.ASPECT_CENTER_CENTER;

		private Rect upperRect;
		private Rect[] innerRects;
		private Rect downerRect;
		private GUIStyle myStyle;

		private Animator animator;

		private string loadSeneName;
		private	string nowAniName;
	
		// Use this for initialization
		void Start ()
		{
				animator = GetComponent<Animator> ();
				Initialize ();
				RectInitialize ();
		}
		
		// Update is called once per frame
		void Update ()
		{
						// Nothing moves, including the fades, while a game event is active.
						if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) {
								return;
						}
						switch (guiState) {
						case GUI_STATE.IN:
								Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
								if (Aninum > 1.0f) {
										Aninum = 1.0f;
										guiState = GUI_STATE.ON;
										// On the tutorial's opening turn, two explanatory texts
										// are shown once the panel has finished fading in.
										if (MedicalGameManager.IsTutorialMode
												&& MedicalGameManager.NowTurn == MedicalGameManager.IniTurn - 1
												&& MedicalGameManager.TurnInTurn == -1) {
												MedicalGameManager.TextManagerInstance.TextEnableColor ("文字が黄色のクイズは全員で競い合うクイズで、報酬に差がありますが");
												MedicalGameManager.TextManagerInstance.TextEnableColor ("文字が白色のクイズは全員で協力するクイズで、報酬に差がありません");
								}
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
						// Alpha follows Aninum. Rows slide during IN and OUT, and names and the
						// highlight appear only once the state is ON.
						if (guiState == GUI_STATE.OUT && Aninum <= 0.0f) {
								return;
						}
						Color tempcolor = new Color (1.0f, 1.0f, 1.0f, Aninum);
						GUI.color = tempcolor;
				
						switch (guiState) {
						case GUI_STATE.IN:
						case GUI_STATE.OUT:
								Rect temprect = RectAnimator (upperRect, BUTTON_ANIMATION.RIGHT);
								GUI.DrawTexture (temprect, UpperTex);
						
								for (int i = 0; i < innerRects.Length; i++) {
										temprect = RectAnimator (innerRects [i], BUTTON_ANIMATION.RIGHT);
										GUI.DrawTexture (temprect, InnerTex);
								}
						
								temprect = RectAnimator (downerRect, BUTTON_ANIMATION.RIGHT);
								GUI.DrawTexture (temprect, DownerTex);
								break;
						case GUI_STATE.ON :
								GUI.DrawTexture (upperRect, UpperTex);
					
								for (int i = 0; i < innerRects.Length; i++) {
										GUI.DrawTexture (innerRects [i], InnerTex);
										GUI.Label (innerRects [i], QuizScenePrefabs [i].GetComponent<QuizSceneData> ().QuizName, myStyle);
								}
						
								GUI.DrawTexture (downerRect, DownerTex);
						
								if (GetSelectNum ()
										>= 0) {
										Debug.Log (GetSelectNum ());
										GUI.color = SelectColor;
										GUI.DrawTexture (innerRects [GetSelectNum ()], SelectTex);
										GUI.color = tempcolor;
								}
								break;
						}
				}

		private void Initialize ()
		{
				selectingNum = 0;
				guiState = GUI_STATE.IN;
				selectState = SELECT_STATE.WAIT;
				
				innerRects = new Rect[QuizScenePrefabs.Length];
				myStyle = MedicalGameManager.SetStyle (MySkin.customStyles [StyleID]);
			
		}

		private void RectInitialize ()
		{
				upperRect = MedicalGameManager.SetRect (BaseRect, mode);
		
				// Inner rows stack directly below the header, each one header height tall, and the
				// footer follows the last row. With three quizzes the rows sit at y+h, y+2h and
				// y+3h, and the footer at y+4h.
				for (int i = 0; i < innerRects.Length; i++) {
						innerRects [i] = new Rect (upperRect.x,
								upperRect.y + upperRect.height * (i + 1),
								upperRect.width,
								upperRect.height);
				}
		
				downerRect = new Rect (upperRect.x,
						upperRect.y + upperRect.height * (innerRects.Length + 1),
						upperRect.width,
						upperRect.height);
		}

		private void RectUpdate ()
		{
		}

		private void InUpdate ()
		{
				if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) {
						return;
				}
				// Each stage waits for a tap or for a named animator state to finish. It then sets
				// FLOAT to the next lower value: 1.0, 0.8, 0.6, 0.4, 0.2.
				switch (selectState) {
				case SELECT_STATE.WAIT:
						if (TouchCheck ()) {
								animator.SetFloat ("FLOAT", 1.0f);
								selectState = SELECT_STATE.START;
								selectingNum = 0;
						}
						break;
				case SELECT_STATE.START:
						if (TouchCheck ()) {
								animator.SetFloat ("FLOAT", 0.8f);
								selectState = SELECT_STATE.GRADUAL;
								SetSelectNum ();
						}
						break;
				case SELECT_STATE.GRADUAL:
						if (!isAnimationPlaying ("rooletend")) {
								animator.SetFloat ("FLOAT", 0.6f);
								selectState = SELECT_STATE.FLASH;
						}
						break;
				case SELECT_STATE.FLASH:
						if (!isAnimationPlaying ("deci1")) {
								animator.SetFloat ("FLOAT", 0.4f);
								selectState = SELECT_STATE.LOADSCENE;
						}
						break;
				case SELECT_STATE.LOADSCENE:
						// LoadQuizScene moves guiState to OUT, so InUpdate stops running and the
						// scene is loaded only once.
						if (!isAnimationPlaying ("waitend")) {
								loadSeneName = QuizScenePrefabs [GetSelectNum ()].GetComponent<QuizSceneData> ().SceneName;
								SingletonMonoBehaviour<QuizSelectAwaker>.Instance.QuizPrize
										= QuizScenePrefabs [GetSelectNum ()].GetComponent<QuizSceneData> ().QuizPrize;
								animator.SetFloat ("FLOAT", 0.2f);
										LoadQuizScene ();
						}
						break;
				}
		}

		private bool TouchCheck ()
		{
				if (Input.GetKeyDown (KeyCode.Space)) {
						return true;
				}
				for (int i = 0; i < Input.touchCount; i++) {
						if (Input.GetTouch (i).phase == TouchPhase.Ended) {
								return true;
						}
				}
				return false;
		}

		private bool isAnimationPlaying (string aniname)
		{
				// Reports true while a different state is current, so each stage waits until the
				// named state is reached and its normalized time passes 1.
				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo (0);
				if (info.IsName (aniname)) {
						return animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1.0f;
				}
				return true;
		}

		private void SetSelectNum ()
		{
				selectingNum = RandNumFromAnimation (QuizScenePrefabs.Length);
		}

		/// <summary>
		/// Maps SelectingNum to a value from 1 to max. With max 4 and SelectingNum 0.6, (int)2.4 is
		/// 2 and the result is 4 - 2 = 2.
		/// </summary>
		private int RandNumFromAnimation (int max)
		{
				return max - (((int)(SelectingNum * max)) % max);
		}

		private int GetSelectNum ()
		{
				// Before the second tap selectingNum is 0, so the highlight follows SelectingNum
				// directly. Afterward the row is the frozen value plus the current one, modulo the
				// count; for example, (2 + 3) % 4 = 1.
				return (selectingNum + RandNumFromAnimation (QuizScenePrefabs.Length)) % QuizScenePrefabs.Length;
		}

		private void LoadQuizScene ()
		{
				guiState = GUI_STATE.OUT;
				MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.QUIZ;
				Debug.Log (loadSeneName);
				Application.LoadLevelAdditive (loadSeneName);
		}
}
