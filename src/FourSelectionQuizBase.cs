/*
 * A four-choice quiz screen built on QuizBase: Unity's Start, Update and OnGUI hand off to
 * QuizInitialize, InUpdate and InONGUI, and the overrides here supply the four-choice behaviour
 * for each quiz state. Initialize lays out four answer buttons and their number badges from
 * inspector rects, sizes their fonts once, and stores the correct choice's text. While an answer
 * is awaited, touches are hit-tested against the button rects, and a tap that begins and ends on
 * one button stores the choice in PlayersAnswer and sets quizState to ANSED. The ANSED step
 * compares that choice with Question_Answer, spawns a right or wrong effect and reports the
 * result, and the explain screen then shows the correct answer with its number.
 */
using UnityEngine;

public class FourSelectionQuizBase : QuizBase {
	public enum ANSWER{NONE=-1,A,B,C,D};
	/// <summary>
	/// Static, so one value is shared by every instance; it stays NONE until a button is released.
	/// </summary>
	public static FourSelectionQuizBase.ANSWER PlayersAnswer = ANSWER.NONE;

	public string[] SelectsText;
	public GUIStyle STStyle;
	public GUIStyle STLStyle;

	public ANSWER Question_Answer;

	protected Rect quizbuttonRect;
	public Rect QuizbuttonRect;
	public Rect QuizbuttonNPRect;

	/// <summary>
	/// Four horizontal slices of quizbuttonRect, index 0 to 3 for A to D; they are drawn in
	/// DrawTextures and hit-tested in AnswerQuestion, so SetFourSelectionQuizRect must fill them
	/// first.
	/// </summary>
	protected Rect[]  quizbuttonRects = new Rect[4];

	protected Rect quizbuttonLabelRect;
	public Rect QuizbuttonLabelRect;
	public Rect QuizbuttonLabelNPRect;

	protected Rect[] quizbuttonLabelRects = new Rect[4];

	protected string selectAnsText;

	public Texture QuizbuttonPicture;
	public Texture QuizbuttonLabelPic;

	protected float blankLeft;
	protected float blankTop;

	protected float blankWidth;
	protected float blankHeight;

	protected float qpWidth;
	protected float qpHeight;

	protected float sizeDefferenceX;
	protected float sizeDefferenceY;

	/// <summary>
	/// A flag is true from a touch beginning on its button until that touch ends or leaves it;
	/// while true the button is drawn shrunk by ButtonPush, and a release counts only if the flag
	/// is set.
	/// </summary>
	protected bool ButtonA;
	protected bool ButtonB;
	protected bool ButtonC;
	protected bool ButtonD;

	/// <summary>
	/// Per-choice font multipliers filled by SetTextFix; isFixed keeps that from running again when
	/// Initialize is repeated in debug mode.
	/// </summary>
	protected float[] textFix = { 1f, 1f, 1f, 1f };
	protected bool isFixed;

	protected GUIStyle[] fixStyles = new GUIStyle[4];

	void Start()//初期化
	{
		QuizInitialize();
	}

	// Update is called once per frame
	void Update()
	{
		InUpdate();
	}

	void OnGUI()
	{
		InONGUI();
	}

	protected override void Initialize()
	{
		SetFourSelectionQuizRect();
		SetTextFix();
		ansIsThatStyle = MySkin.customStyles[0];	//判定結果画像を読み込み（何も描いてない）
		STLStyle = MedicalGameManager.SetStyle(STLStyle);
		ansIsThatStyle = MedicalGameManager.SetStyle(ansIsThatStyle);
		SetAnsText();
		base.Initialize();
	}

	protected override void ANS_WAITUpdate()
	{
		// Reads touches while the quiz waits; a completed tap switches quizState to ANSED through
		// ButtonAction.
		AnswerQuestion();
		base.ANS_WAITUpdate();
	}

	protected override void ANSEDUpdate()
	{
		// Both branches differ only in the effect prefab and the true or false result; OneAnswer
		// is called only when a QuizSelectAwaker instance exists.
		if (PlayersAnswer == Question_Answer)
		{
			effectObj = Instantiate(TrueEffectPrefab) as GameObject;
			if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
			{ SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(true);}
			DataUpdating(true);
		}
		else
		{
			effectObj = Instantiate(FalseEffectPrefab) as GameObject;
			if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
			{ SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(false);}
			DataUpdating(false);
		}

		// Parented to this object, so the effect is destroyed along with it.
		effectObj.transform.parent = this.transform;
		base.ANSEDUpdate();
	}

	/// <summary>
	/// Left empty: nothing happens in this class while the answer effect plays.
	/// </summary>
	protected override void ANS_EFFECTUpdate(){}

	protected override void EXPLAINUpdate()
	{
		TouchAction();


		if (isUsePicture)
		{
			// Fits the picture to the full screen each frame with zoom history set back to 1; for
			// an 800 px wide picture fitted to a 1600 px wide rect, extendScale is 2.
			extendScaleHistory = 1f;
			exqpRect = MedicalGameManager.SetAspectRect(new Rect(0,0,Screen.width,Screen.height),(float)QuizPicture.width/QuizPicture.height);
			extendScale = exqpRect.width/QuizPicture.width;
		}

		TouchActionExplain();
	}

	protected override void ENDUpdate()
	{
		guiState = GUI_STATE.OUT;
	}

	protected override void QuizInONGUI()
	{
		DrawTextures();
	}

	protected override void ExplainInONGUI()
	{
		base.ExplainInONGUI();

		Rect buttonWork = new Rect();

		buttonWork = RectAnimator(answerRect, BUTTON_ANIMATION.DOWN);
		GUI.DrawTexture(buttonWork, QuizbuttonPicture);
		GUI.Label(buttonWork, string.Empty + selectAnsText, STStyle);

		buttonWork = RectAnimator(answerLabelRect, BUTTON_ANIMATION.DOWN);
		GUI.DrawTexture(buttonWork, QuizbuttonLabelPic);
		// AnsToNum gives 1 to 4, matching the badges drawn in DrawTextures, or 0 for NONE.
		GUI.Label(buttonWork, string.Empty + AnsToNum(Question_Answer), STLStyle);

		DrawTexturesEXPLAIN();
	}

	protected virtual void SetFourSelectionQuizRect()
	{
		// Margins are at most 10 px and shrink on small screens: a width of 160 gives 8.
		blankLeft = System.Math.Min (10f, Screen.width/20f);
		blankTop = System.Math.Min (10f, Screen.height/20f);

		if (isUsePicture)
		{
			quizbuttonRect = MedicalGameManager.SetRect(QuizbuttonRect,mode);
			quizbuttonLabelRect = MedicalGameManager.SetRect(QuizbuttonLabelRect,mode);

			// Gaps are 1/200 of the button block, so a 400 px tall block gives blankHeight 2.
			blankWidth = quizbuttonRect.width/200f;
			blankHeight = quizbuttonRect.height/200f;

			answerRect = MedicalGameManager.SetRect(AnswerRect,mode);
			answerLabelRect = MedicalGameManager.SetRect(AnswerLabelRect,mode);

			ansIsRect = MedicalGameManager.SetRect(AnsIsRect,mode);

			qpRect = MedicalGameManager.SetRect(QPRect,mode);
			// Needs QuizPicture assigned, since its width over height sets the aspect.
			qpRect = MedicalGameManager.SetAspectRect(qpRect,(float)QuizPicture.width/QuizPicture.height);

			qpRectExplain = MedicalGameManager.SetRect(QPRectExplain,mode);
		}
		else
		{
			quizbuttonRect = MedicalGameManager.SetRect(QuizbuttonNPRect,mode);
			quizbuttonLabelRect = MedicalGameManager.SetRect(QuizbuttonLabelNPRect,mode);

			blankWidth = quizbuttonRect.width/200f;
			blankHeight = quizbuttonRect.height/200f;

			answerRect = MedicalGameManager.SetRect(AnswerNPRect,mode);
			answerLabelRect = MedicalGameManager.SetRect(AnswerLabelNPRect,mode);

			ansIsRect = MedicalGameManager.SetRect(AnsIsNPRect,mode);
		}

		// With block y 100, height 400 and blankHeight 2, each slot steps 102 px and is 94 px
		// tall, so slot 3 spans 406 to 500. Badges are squares of that slot height, using the
		// label block's height, then shrunk to 75% around their centre, 94 to 70.5.
		for (int i = 0; i < quizbuttonRects.Length; i++) {
			quizbuttonRects[i] = new Rect(quizbuttonRect.x,quizbuttonRect.y+
			                              (quizbuttonRect.height/4f+blankHeight)*i,
			                              quizbuttonRect.width,
			                              (quizbuttonRect.height/4f - blankHeight*3));
			quizbuttonLabelRects[i] = new Rect(quizbuttonLabelRect.x,quizbuttonLabelRect.y+
			                                   (quizbuttonLabelRect.height/4f+blankHeight)*i,
			                                   (quizbuttonLabelRect.height/4f - blankHeight*3),
			                                   (quizbuttonLabelRect.height/4f - blankHeight*3));
			quizbuttonLabelRects[i]
			= MedicalGameManager.RectTimes(quizbuttonLabelRects[i],0.75f,TextAnchor.MiddleCenter);
		}

		// Forces the answer badge to a square.
		answerLabelRect = MedicalGameManager.SetAspectRect(answerLabelRect,1);

		explainEndRect = MedicalGameManager.SetRect(ExplainEndRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);

		quizTextBackRect = MedicalGameManager.SetRect(QuizTextBackRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);
	}

	protected virtual void DrawTextures()
	{
		Rect buttonWork = new Rect();

		// Re-runs the layout every GUI call so edited rects show live.
		if(MedicalGameManager.DebugMode)
		{
			Initialize();
		}

		// Background scale grows with Aninum; t of 1 and Aninum of 5 give 1.1.
		buttonWork = MedicalGameManager.RectTimes(backRect,t*(1 + 0.02f * Aninum),TextAnchor.MiddleCenter);
		GUI.DrawTexture(buttonWork, BGTex);

		// Each choice slides in from the right, shrinks while held, then gets its numbered badge:
		// A is 1 through D is 4.
		buttonWork = RectAnimator(quizbuttonRects[0], BUTTON_ANIMATION.RIGHT);
		if (ButtonA)
		{ buttonWork = MedicalGameManager.RectTimes(buttonWork,ButtonPush,TextAnchor.MiddleCenter); }
		GUI.DrawTexture(buttonWork, QuizbuttonPicture);
		GUI.Label(buttonWork, SelectsText[0], fixStyles[0]);

		buttonWork = RectAnimator(quizbuttonLabelRects [0], BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(buttonWork, QuizbuttonLabelPic);
		GUI.Label(buttonWork, "1", STLStyle);

		buttonWork = RectAnimator(quizbuttonRects[1], BUTTON_ANIMATION.RIGHT);
		if (ButtonB)
		{ buttonWork = MedicalGameManager.RectTimes(buttonWork,ButtonPush,TextAnchor.MiddleCenter); }
		GUI.DrawTexture(buttonWork, QuizbuttonPicture);
		GUI.Label(buttonWork, SelectsText[1], fixStyles[1]);

		buttonWork = RectAnimator(quizbuttonLabelRects [1], BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(buttonWork, QuizbuttonLabelPic);
		GUI.Label(buttonWork, "2", STLStyle);

		buttonWork = RectAnimator(quizbuttonRects[2], BUTTON_ANIMATION.RIGHT);
		if (ButtonC)
		{ buttonWork = MedicalGameManager.RectTimes(buttonWork,ButtonPush,TextAnchor.MiddleCenter); }
		GUI.DrawTexture(buttonWork, QuizbuttonPicture);
		GUI.Label(buttonWork, SelectsText[2], fixStyles[2]);

		buttonWork = RectAnimator(quizbuttonLabelRects [2], BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(buttonWork, QuizbuttonLabelPic);
		GUI.Label(buttonWork, "3", STLStyle);

		buttonWork = RectAnimator(quizbuttonRects[3], BUTTON_ANIMATION.RIGHT);
		if (ButtonD)
		{ buttonWork = MedicalGameManager.RectTimes(buttonWork,ButtonPush,TextAnchor.MiddleCenter); }
		GUI.DrawTexture(buttonWork, QuizbuttonPicture);
		GUI.Label(buttonWork, SelectsText[3], fixStyles[3]);

		buttonWork = RectAnimator(quizbuttonLabelRects [3], BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(buttonWork, QuizbuttonLabelPic);
		GUI.Label(buttonWork, "4", STLStyle);

		if (isUsePicture)
		{
			buttonWork = RectAnimator(qpRect, BUTTON_ANIMATION.LEFT);
			GUI.DrawTexture(buttonWork, QuizPicture);
		}

		switch (guiState)
		{
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			// Reveals the question text as its first length characters, so length must not exceed
			// mText.Length or Substring throws.
			GUI.Label(textRect,mText.Substring(0,(int)length),QTStyle);
			break;
		case GUI_STATE.OUT:
			break;
		}
	}

	protected void AnswerQuestion()
	{
		for(int i = 0; i < Input.touchCount; ++ i)
		{
			Touch touch = Input.GetTouch(i);
			Vector2 worldPoint = touch.position;
			// Touch positions count y from the bottom, while GUI rects count from the top, so y is
			// flipped before hit-testing.
			worldPoint.y = Screen.height - worldPoint.y;

			// Each button is checked against every touch on its own: a touch outside a button
			// clears that button's flag, so a finger that slides off before lifting gives no
			// answer.
			if (isInRectangle (worldPoint,quizbuttonRects[0])) {
				if(touch.phase == TouchPhase.Began)
				{
					ButtonA = true;
				}
				else if(touch.phase == TouchPhase.Ended && ButtonA)
				{
					ButtonA = false;
					ButtonAction(ANSWER.A);
				}
			} else {
				ButtonA = false;
			}

			if (isInRectangle (worldPoint,quizbuttonRects[1])) {
				if(touch.phase == TouchPhase.Began)
				{
					ButtonB = true;
				}
				else if(touch.phase == TouchPhase.Ended && ButtonB)
				{
					ButtonB = false;
					ButtonAction(ANSWER.B);
				}
			} else {
				ButtonB = false;
			}

			if (isInRectangle (worldPoint,quizbuttonRects[2])) {
				if(touch.phase == TouchPhase.Began)
				{
					ButtonC = true;
				}
				else if(touch.phase == TouchPhase.Ended && ButtonC)
				{
					ButtonC = false;
					ButtonAction(ANSWER.C);
				}
			} else {
				ButtonC = false;
			}

			if (isInRectangle (worldPoint,quizbuttonRects[3])) {
				if(touch.phase == TouchPhase.Began)
				{
					ButtonD = true;
				}
				else if(touch.phase == TouchPhase.Ended && ButtonD)
				{
					ButtonD = false;
					ButtonAction(ANSWER.D);
				}
			} else {
				ButtonD = false;
			}
		}
	}

	protected virtual void ButtonAction(ANSWER ans)
	{
		// Clearing all flags stops any button from being drawn pressed after the choice.
		PlayersAnswer = ans;

		quizState = QUIZ_STATE.ANSED;		
		ButtonA = false;
		ButtonB = false;
		ButtonC = false;
		ButtonD = false;
	}
	//問題に書かれているであろう答えのテキストをselectAnsTextに格納する。
	//4択のQuizでのみ使用（並び替えはしない）
	protected void SetAnsText()
	{
		// NONE matches no case and leaves selectAnsText unchanged.
		switch(Question_Answer)
		{
		case ANSWER.A:
			selectAnsText = SelectsText [0];
			break;
		case ANSWER.B:
			selectAnsText = SelectsText [1];
			break;
		case ANSWER.C:
			selectAnsText = SelectsText [2];
			break;
		case ANSWER.D:
			selectAnsText = SelectsText [3];
			break;
		}
	}

	//初期化時に一度だけ行うフォントサイズ調整
	protected void SetTextFix()
	{
		if (!isFixed) {
			// Choices shorter than FixTextLength[0] get FixSize[0] as multiplier, the rest keep 1;
			// a base size of 30 with FixSize 1.5 gives 45. Each style is a new copy, so STStyle
			// itself is not changed.
			for (int i = 0; i < SelectsText.Length; i++) {
				if (SelectsText [i].Length < FixTextLength [0]) {
					textFix [i] = FixSize [0];
				}
				fixStyles [i] = new GUIStyle (STStyle);
				fixStyles [i].fontSize = (int)(STStyle.fontSize * textFix[i]);
			}
			isFixed = true;
		}
	}

	protected int AnsToNum(ANSWER ans)
	{
		switch (ans) {
		case ANSWER.A:
			return 1;
		case ANSWER.B:
			return 2;
		case ANSWER.C:
			return 3;
		case ANSWER.D:
			return 4;
		default:
			return 0;
		}
	}
}
