/*
 * Runs an ordering quiz in which the four choice buttons A to D are dragged onto one another to
 * swap places, and a decide button submits the order. Unity's Start, Update and OnGUI hand off to
 * QuizBase methods, and the state hooks overridden here supply the quiz-specific parts. While an
 * answer is awaited, TouchSorting drives a drag state machine and AnswerQuestion watches the
 * decide button. In ANSED the order is checked and a result effect is spawned, and the explanation
 * draws the correct order. playersAnswers maps each slot to the choice index shown there and is
 * compared with Question_Answers; quizbuttonRect_A to D hold the drawn positions and
 * quizbuttonRects the touch bands indexed by choice.
 */
using UnityEngine;

/// <summary>
/// クイズベース(4択クイズ用)
/// </summary>
public class SortQuizBase : QuizBase {
	/// <summary>正解の並び</summary>
	public int[] Question_Answers;

	/// <summary>回答</summary>
	/// <remarks>変更する時はSetAnswer()で変更。直接いじらない</remarks>
	private int[] playersAnswers;

	/// <summary>回答が既にセットされているかどうか</summary>
	private bool isSetAns = false;

	/// <summary>表示文章(A,B,C,D)の配列</summary>
	public string[] SelectsText;

	/// <summary>
	/// Base style for choice labels; SetTextFix copies it into fixStyles and scales only the font
	/// size, so changes here reach the labels only before those styles are first built.
	/// </summary>
	public GUIStyle STStyle;

	/// <summary>ボタンのRect</summary>
	protected Rect buttonRect; public Rect ButtonRect;
	/// <summary>解答ボタンのRect</summary>
	protected Rect decideButtonRect; public Rect DecideButtonRect;
	/// <summary>問題文のRect</summary>
	protected Rect quiztextRect; public Rect QuiztextRect;
	/// <summary>問題文(写真なし)のRect</summary>
	public Rect QuiztextNPRect;
	/// <summary>選択番号(A,B,Cなど)のRect</summary>
	protected Rect selectionNumberRect;
	/// <summary>選択ボタン(A)のRect</summary>
	protected Rect quizbuttonRect_A;
	/// <summary>選択ボタン(B)のRect</summary>
	protected Rect quizbuttonRect_B;
	/// <summary>選択ボタン(C)のRect</summary>
	protected Rect quizbuttonRect_C;
	/// <summary>選択ボタン(D)のRect</summary>
	protected Rect quizbuttonRect_D;

	/// <summary>ボタン一番上のx座標</summary>
	protected float buttonX;
	/// <summary>ボタン一番上のy座標</summary>
	protected float buttonY;
	/// <summary>ボタンの幅</summary>
	protected float buttonWidth;
	/// <summary>ボタンの高さ</summary>
	protected float buttonHeight;
	/// <summary>ボタンとボタンの間の空白</summary>
	protected float blankWidth;
	/// <summary>ボタンとボタンの間の空白</summary>
	protected float blankHeight;
	/// <summary>数値と画像の大きさの差を埋めるやつ</summary>
	public float ButtonFloat;
	/// <summary>数値と画像のやつ</summary>
	public float NumLabelPos;

	/// <summary>ボタン配列の配列</summary>
	protected Rect[] quizbuttonRects = new Rect[4];
	/// <summary>Textの長さ判定用の配列</summary>
	public float TextFix = 0.9f;
	/// <summary>
	/// Per-choice font scale for choices A to D; 1.0 keeps STStyle's size, and SetTextFix
	/// overwrites an entry with FixSize[0] when that choice's text is short.
	/// </summary>
	protected float[] textFix = new float[] {
		1.0f, 1.0f, 1.0f, 1.0f
	};
	/// <summary>
	/// Per-choice label styles built once by SetTextFix; the entries stay null until Initialize has
	/// run.
	/// </summary>
	protected GUIStyle[] fixStyles = new GUIStyle[4];

	/// <summary>判定ボタン</summary>
	protected bool decideButton = false;
	/// <summary>文字サイズ調整済みかどうか</summary>
	protected bool isFixed = false;

	public Texture ButtonTex;
	public Texture DecideTex;
	public Texture NumberTex;

	/// <summary>
	/// 選択番号
	/// </summary>
	protected enum SELECT_NUMBER {
		/// <summary>
		/// NONE marks no choice; A to D equal the choice indices 0 to 3 used by SelectsText,
		/// quizbuttonRects and the values stored in playersAnswers.
		/// </summary>
		NONE = -1,
		A = 0,
		B = 1,
		C = 2,
		D = 3
	}

	/// <summary>ソートステータス</summary>
	protected BUTTON_STATUS sortingStatus;
	/// <summary>
	/// Pending transition for TouchSorting; NONE means no change, and any other value is applied
	/// once by the loop at the end of that method.
	/// </summary>
	protected BUTTON_STATUS sortingStatus_next = BUTTON_STATUS.NONE;
	/// <summary>
	/// Choice currently being dragged, or NONE.
	/// </summary>
	protected SELECT_NUMBER nowSelect = SELECT_NUMBER.NONE;
	/// <summary>
	/// Choice whose band is under the finger while dragging; releasing while this is not NONE swaps
	/// it with nowSelect.
	/// </summary>
	protected SELECT_NUMBER changeSelect = SELECT_NUMBER.NONE;
	/// <summary>
	/// Rect the dragged choice had when it was picked up, used to put it back on cancel or to move
	/// the other choice into that slot on a swap.
	/// </summary>
	protected Rect temprect1;

	// Use this for initialization
	void Start () {
		QuizInitialize();
	}
	
	// Update is called once per frame
	void Update () {
		InUpdate();
	}

	void OnGUI() {
		InONGUI();
	}

	/// <summary>クイズ準備</summary>
	protected override void Initialize() {
		// SetAnswer must have run before any swap or CheckAnswer, since both read playersAnswers.
		SetAnswer();
		SetRect();
		SetTextFix();
		base.Initialize();
	}

	/// <summary>解答中の表示</summary>
	protected override void ANS_WAITUpdate() {
		// Both handlers read this frame's touches: TouchSorting moves and swaps choices, and
		// AnswerQuestion watches only the decide button, whose area SortingSelect excludes so a
		// tap there never starts a drag.
		TouchSorting();
		AnswerQuestion();
		base.ANS_WAITUpdate();
	}

	/// <summary>解答後処理</summary>
	protected override void ANSEDUpdate() {
		// CheckAnswer runs once here; its result picks the correct or wrong effect prefab, is
		// reported to the QuizSelectAwaker singleton when one exists, and is passed to
		// DataUpdating.
		if(CheckAnswer()) {
			effectObj = Instantiate(TrueEffectPrefab) as GameObject;
			if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
				SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(true);
			DataUpdating(true);
		}
		else {
			effectObj = Instantiate(FalseEffectPrefab) as GameObject;
			if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
				SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(false);
			DataUpdating(false);
		}
		// The effect is parented to this object; TFEffect uses that parent to find the QuizBase
		// component and call ExplainEnable when its time runs out.
		effectObj.transform.parent = this.transform;
		base.ANSEDUpdate();
	}
	
	protected override void ANS_EFFECTUpdate() {
		
	}

	protected override void EXPLAINUpdate() {
		// 押す方のための調整
		if (isUsePicture) {
			// Refits exqpRect to the full screen using the picture's width-to-height ratio,
			// derives extendScale as displayed width over picture width, and resets
			// extendScaleHistory to 1.
			extendScaleHistory = 1;
			exqpRect = MedicalGameManager.SetAspectRect(new Rect(0, 0, Screen.width, Screen.height), (float)QuizPicture.width / QuizPicture.height);
			extendScale = exqpRect.width / QuizPicture.width;
		}

		TouchAction();
		
		// 差し替えのための調整
		if (isUsePicture) {
			// Repeated so TouchActionExplain starts from the same full-screen fit regardless of
			// what TouchAction left in these fields.
			extendScaleHistory = 1;
			exqpRect = MedicalGameManager.SetAspectRect(new Rect(0, 0, Screen.width, Screen.height), (float)QuizPicture.width / QuizPicture.height);
			extendScale = exqpRect.width / QuizPicture.width;
		}

		TouchActionExplain();
	}

	protected override void ENDUpdate() {
		// Only switches the GUI to its OUT state; nothing else runs here in the END state.
		guiState = GUI_STATE.OUT;
	}

	/// <summary>
	/// Rect設定
	/// </summary>
	private void SetRect() {
		// The style is taken from the skin first and adjusted by SetStyle further down.
		ansIsThatStyle = MySkin.customStyles[0];

		// With a picture, the question text, picture and answer areas use the picture layout, and
		// both picture rects are narrowed to the picture's aspect ratio; without one, the NP rects
		// are used instead.
		if (isUsePicture) {
			quiztextRect = MedicalGameManager.SetRect(QuiztextRect, mode);
			buttonRect = MedicalGameManager.SetRect(ButtonRect, mode);
			qpRect = MedicalGameManager.SetRect(QPRect, mode);
			qpRect = MedicalGameManager.SetAspectRect(qpRect, (float)QuizPicture.width / QuizPicture.height);
			qpRectExplain = MedicalGameManager.SetRect(QPRectExplain, mode);
			qpRectExplain = MedicalGameManager.SetAspectRect(qpRectExplain, (float)QuizPicture.width / QuizPicture.height);
			answerRect = MedicalGameManager.SetRect(AnswerRect, mode);
			ansIsRect = MedicalGameManager.SetRect(AnsIsRect, mode);
		}
		else {
			quiztextRect = MedicalGameManager.SetRect(QuiztextNPRect, mode);
			buttonRect = MedicalGameManager.SetRect(ButtonRect, mode);
			answerRect = MedicalGameManager.SetRect(AnswerNPRect, mode);
			ansIsRect = MedicalGameManager.SetRect(AnsIsNPRect, mode);
		}
		// The answer area is scaled to 80% and anchored at its bottom center; ExInitialize later
		// lays the explanation buttons out inside it.
		answerRect = MedicalGameManager.RectTimes(answerRect, 0.8f, TextAnchor.LowerCenter);

		// These two corner buttons use fixed anchoring modes instead of mode.
		explainEndRect = MedicalGameManager.SetRect(ExplainEndRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
		quizTextBackRect = MedicalGameManager.SetRect(QuizTextBackRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);
		ansIsThatStyle = MedicalGameManager.SetStyle(ansIsThatStyle);

		decideButtonRect = MedicalGameManager.SetRect(DecideButtonRect, mode);
		// Gaps are half a percent of the screen, e.g. 3 pixels on a 600-pixel-high screen; they
		// must be set before SetQuizButton, which subtracts blankHeight from each button height.
		blankWidth = Screen.width / 200.0f;
		blankHeight = Screen.height / 200.0f;
		// Buttons and hit bands are rebuilt only while guiState is IN; because this method runs on
		// every GUI pass, the guard keeps later passes from undoing dragged and swapped rects.
		if (guiState == GUI_STATE.IN) {
			SetQuizButton(buttonRect);

			// Hit bands span the full screen width and stack top to bottom in choice order, the
			// first starting at the top of the screen and the last reaching the bottom; e.g. with
			// buttonRect.y 200, buttonHeight 100 and blankHeight 3, band 0 covers y 0 to 301.5 and
			// band 1 covers 301.5 to 404.5.
			quizbuttonRects[0] = new Rect(0,  0, Screen.width, buttonRect.yMin + buttonHeight + (blankHeight / 2.0f));
			quizbuttonRects[1] = new Rect(0, quizbuttonRects[0].yMax, Screen.width, buttonHeight + blankHeight);
			quizbuttonRects[2] = new Rect(0, quizbuttonRects[1].yMax, Screen.width, buttonHeight + blankHeight);
			quizbuttonRects[3] = new Rect(0, quizbuttonRects[2].yMax, Screen.width, Screen.height - quizbuttonRects[2].yMax);
		}
	}

	/// <summary>
	/// クイズ4択のう回答ボタン
	/// </summary>
	/// <param name="buttonrect"></param>
	protected void SetQuizButton(Rect buttonrect) {
		// Buttons take the middle three fifths of the area in four equal rows, each shortened by
		// blankHeight to leave a gap; e.g. x 100, width 500 and height 400 give buttons at x 200,
		// width 300, with rows every 100 pixels. The number strip sits just left of the buttons
		// over the full height.
		buttonX = buttonrect.x + (buttonrect.width / 5.0f);
		buttonWidth = (buttonrect.width * 3.0f) / 5.0f;
		buttonHeight = (buttonrect.height / 4.0f);
		quizbuttonRect_A = new Rect(buttonX,  buttonrect.y                    , buttonWidth, buttonHeight - blankHeight);
		quizbuttonRect_B = new Rect(buttonX,  buttonrect.y +  buttonHeight    , buttonWidth, buttonHeight - blankHeight);
		quizbuttonRect_C = new Rect(buttonX,  buttonrect.y + (buttonHeight*2) , buttonWidth, buttonHeight - blankHeight);
		quizbuttonRect_D = new Rect(buttonX,  buttonrect.y + (buttonHeight*3) , buttonWidth, buttonHeight - blankHeight);
		selectionNumberRect = new Rect(buttonX - buttonrect.width / 15.0f, buttonrect.y, buttonrect.width / 16.0f, buttonrect.height);
	}

	/// <summary>
	/// 回答の初期化
	/// </summary>
	protected void SetAnswer() {
		// Guarded so that repeated Initialize calls keep the player's current order. Each entry
		// holds the choice index shown in that slot, so the start order 0, 1, 2, ... matches
		// display order A to D, and its length follows Question_Answers.
		if (!isSetAns) {
			int ansnum = Question_Answers.Length;
			playersAnswers = new int[ansnum];
			for (int i = 0; i < ansnum; i++) {
				playersAnswers[i] = i;
			}
			isSetAns = true;
		}
	}
	protected override void QuizInONGUI() {
		DrawTextures();
	}

	protected override void ExplainInONGUI() {
		base.ExplainInONGUI();
		
		Rect tempRect;

		// The explanation shows the correct order: slot k is labelled with the text of choice
		// Question_Answers[k], in the rects that ExInitialize rebuilt inside answerRect.
		tempRect = new Rect();
		tempRect = RectAnimator(quizbuttonRect_A, BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(tempRect, ButtonTex);
		GUI.Label(tempRect, "" + SelectsText[Question_Answers[0]], fixStyles[0]);
		
		tempRect = RectAnimator(quizbuttonRect_B, BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(tempRect, ButtonTex);
		GUI.Label(tempRect, "" + SelectsText[Question_Answers[1]], fixStyles[1]);
		
		tempRect = RectAnimator(quizbuttonRect_C, BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(tempRect, ButtonTex);
		GUI.Label(tempRect, "" + SelectsText[Question_Answers[2]], fixStyles[2]);
		
		tempRect = RectAnimator(quizbuttonRect_D, BUTTON_ANIMATION.RIGHT);
		GUI.DrawTexture(tempRect, ButtonTex);
		GUI.Label(tempRect, "" + SelectsText[Question_Answers[3]], fixStyles[3]);

		tempRect = RectAnimator(selectionNumberRect, BUTTON_ANIMATION.LEFT);
		GUI.DrawTexture(tempRect, NumberTex);

		DrawTexturesEXPLAIN();
	}

	protected override void ExInitialize() {
		// Reuses the button layout for the explanation, resetting quizbuttonRect_A to D to four
		// rows inside answerRect with the current blankHeight.
		SetQuizButton(answerRect);
		base.ExInitialize();
	}

	protected void DrawTextures() {
		Rect tempRect;

		tempRect = new Rect();

		// Runs setup on every GUI pass; the flags in SetAnswer and SetTextFix and the IN guard in
		// SetRect keep this from resetting the answer order, styles or dragged rects.
		Initialize();

		// 文章
		tempRect = MedicalGameManager.RectTimes(quiztextRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
		GUI.DrawTexture(tempRect, BGTex);

		// 番号
		tempRect = RectAnimator(this.selectionNumberRect, BUTTON_ANIMATION.LEFT);
		GUI.DrawTexture(tempRect, NumberTex);

		tempRect = RectAnimator(decideButtonRect, BUTTON_ANIMATION.UP);
		if (decideButton) {
			tempRect = MedicalGameManager.RectTimes(tempRect, ButtonPush, TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(tempRect, DecideTex);

		if (isUsePicture) {
			tempRect = MedicalGameManager.RectTimes(qpRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
			GUI.DrawTexture(tempRect, QuizPicture);
		}
		
		// 選択肢すべて描画
		if (nowSelect != SELECT_NUMBER.A) {
			tempRect = RectAnimator(quizbuttonRect_A, BUTTON_ANIMATION.RIGHT);
			GUI.DrawTexture(tempRect, ButtonTex);
			GUI.Label(tempRect, "" + SelectsText[0], fixStyles[0]);
		}
		if (nowSelect != SELECT_NUMBER.B) {
			tempRect = RectAnimator(quizbuttonRect_B, BUTTON_ANIMATION.RIGHT);
			GUI.DrawTexture(tempRect, ButtonTex);
			GUI.Label(tempRect, "" + SelectsText[1], fixStyles[1]);
		}
		if (nowSelect != SELECT_NUMBER.C) {
			tempRect = RectAnimator(quizbuttonRect_C, BUTTON_ANIMATION.RIGHT);
			GUI.DrawTexture(tempRect, ButtonTex);
			GUI.Label(tempRect, "" + SelectsText[2], fixStyles[2]);
		}
		if (nowSelect != SELECT_NUMBER.D) {
			tempRect = RectAnimator(quizbuttonRect_D, BUTTON_ANIMATION.RIGHT);
			GUI.DrawTexture(tempRect, ButtonTex);
			GUI.Label(tempRect, "" + SelectsText[3], fixStyles[3]);
		}

		// 動かしてる選択肢一番上に描画
		switch (nowSelect) {
			case SELECT_NUMBER.A:
				tempRect = RectAnimator(quizbuttonRect_A, BUTTON_ANIMATION.RIGHT);
				GUI.DrawTexture(tempRect, ButtonTex);
				GUI.Label(tempRect, "" + SelectsText[0], fixStyles[0]);
				break;
			case SELECT_NUMBER.B:
				tempRect = RectAnimator(quizbuttonRect_B, BUTTON_ANIMATION.RIGHT);
				GUI.DrawTexture(tempRect, ButtonTex);
				GUI.Label(tempRect, "" + SelectsText[1], fixStyles[1]);
				break;
			case SELECT_NUMBER.C:
				tempRect = RectAnimator(quizbuttonRect_C, BUTTON_ANIMATION.RIGHT);
				GUI.DrawTexture(tempRect, ButtonTex);
				GUI.Label(tempRect, "" + SelectsText[2], fixStyles[2]);
				break;
			case SELECT_NUMBER.D:
				tempRect = RectAnimator(quizbuttonRect_D, BUTTON_ANIMATION.RIGHT);
				GUI.DrawTexture(tempRect, ButtonTex);
				GUI.Label(tempRect, "" + SelectsText[3], fixStyles[3]);
				break;
			default:
				break;
		}

		// Question text is drawn only in the ON state, showing just the first length characters of
		// mText.
		switch (guiState) {
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			tempRect = MedicalGameManager.RectTimes(quiztextRect, TextFix, TextAnchor.MiddleCenter);
			GUI.Label(tempRect, mText.Substring(0, (int)length), QTStyle);
			break;
		case GUI_STATE.OUT:
			break;
		default :
			break;
		}
	}

	private void AnswerQuestion() {
		// Every touch is checked, with y flipped because touch positions count from the bottom
		// while GUI rects count from the top. A press that begins and ends on the decide button
		// submits by moving to ANSED; any touch outside the button clears the pressed flag, so
		// sliding off before release does not submit.
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			Vector2 pos = touch.position;
			pos.y = Screen.height - pos.y;
			//decideButton押された
			if (isInRectangle(pos, decideButtonRect)) {
				if (touch.phase == TouchPhase.Began) {
					decideButton = true;
				}
				else if (touch.phase == TouchPhase.Ended && decideButton) {
					quizState = QUIZ_STATE.ANSED;
					decideButton = false;
				}
			}
			else {
				decideButton = false;
			}
		}
	}

	/// <summary>
	/// 回答の答え判定
	/// </summary>
	/// <returns></returns>
	protected bool CheckAnswer() {
		// True only when every slot i holds choice Question_Answers[i]; e.g. after dragging A onto
		// C from the start order, playersAnswers is {2,1,0,3}, which matches an answer of
		// {2,1,0,3}. An empty Question_Answers counts as correct.
		bool checkans = true;
		for (int i = 0; i < Question_Answers.Length; i++) {
			if (Question_Answers[i] != playersAnswers[i]) {
				checkans = false;
				break;
			}
		}
		return checkans;
	}

	/// <summary>
	/// タッチ時の処理
	/// </summary>
	protected void TouchSorting() {
		// Drag state machine driven by the first touch: UP waits for a press, TAP follows a drag,
		// DOWN and CANCEL wait for release, and DECIDE returns to UP.
		switch (sortingStatus) {
			case BUTTON_STATUS.UP:
				if (Input.touchCount > 0) {
					Touch touch = Input.GetTouch(0);
					Vector2 pos = touch.position;
					pos.y = Screen.height - pos.y;

					// Only finger 0 can start a drag. Pressing a choice's band remembers that
					// choice's rect and moves to TAP; pressing anywhere else, including the decide
					// button, moves to DOWN, so nothing happens until release.
					if (touch.fingerId == 0) {
						nowSelect = SortingSelect(pos);
						if (nowSelect != SELECT_NUMBER.NONE) {
							temprect1 = SelectNumber(nowSelect);
							sortingStatus_next = BUTTON_STATUS.TAP;
						}
						else {
							sortingStatus_next = BUTTON_STATUS.DOWN;
						}
					}
				}
				break;
			case BUTTON_STATUS.TAP:
				// Release is detected when no touch remains or foundFingerID fails; releasing over
				// another choice's band decides the swap, while releasing over the dragged
				// choice's own band or the decide button cancels.
				if (Input.touchCount == 0 || !foundFingerID()) {
					if (nowSelect != changeSelect && changeSelect != SELECT_NUMBER.NONE) {
						sortingStatus_next = BUTTON_STATUS.DECIDE;
						break;
					}
					else {
						sortingStatus_next = BUTTON_STATUS.CANCEL;
						break;
					}
				}
				else {
					Touch touch = Input.GetTouch(0);
					Vector2 pos = touch.position;
					pos.y = Screen.height - pos.y;

					// While held, the dragged rect is moved by SetRect_Move and the band under the
					// finger is tracked as the swap target.
					if (nowSelect == SELECT_NUMBER.A) {
						quizbuttonRect_A = this.SetRect_Move(quizbuttonRect_A);
					} else if (nowSelect == SELECT_NUMBER.B) {
						quizbuttonRect_B = this.SetRect_Move(quizbuttonRect_B);
					} else if (nowSelect == SELECT_NUMBER.C) {
						quizbuttonRect_C = this.SetRect_Move(quizbuttonRect_C);
					} else if (nowSelect == SELECT_NUMBER.D) {
						quizbuttonRect_D = this.SetRect_Move(quizbuttonRect_D);
					}

					if (nowSelect != SELECT_NUMBER.NONE) {
						changeSelect = SortingSelect(pos);
					}
				}
				break;
			case BUTTON_STATUS.CANCEL:
			case BUTTON_STATUS.DOWN:
				if (Input.touchCount == 0 || !foundFingerID())
				{
					sortingStatus_next = BUTTON_STATUS.UP;
				}
				break;
			case BUTTON_STATUS.DECIDE:
				sortingStatus_next = BUTTON_STATUS.UP;
				break;
		}

		// Applies the pending transition and runs its entry action once; no entry action sets a
		// new pending status, so the loop ends after a single pass.
		while (sortingStatus_next != BUTTON_STATUS.NONE) {
			sortingStatus = sortingStatus_next;
			sortingStatus_next = BUTTON_STATUS.NONE;

			switch (sortingStatus) {
				case BUTTON_STATUS.TAP:
					break;
				case BUTTON_STATUS.DOWN:
					break;
				case BUTTON_STATUS.CANCEL:
					// Puts the dragged button back where it was picked up.
					SetSelectPos(nowSelect, temprect1);
					ResetSelect();
					break;
				case BUTTON_STATUS.DECIDE:
					ChangePos();
					ResetSelect();
					break;
				case BUTTON_STATUS.UP:
					break;
			}
		}
	}
	
	/// <summary>
	/// ソートステータス共通のリセット
	/// </summary>
	protected void ResetSelect() {
		nowSelect = SELECT_NUMBER.NONE;
		changeSelect = SELECT_NUMBER.NONE;
		temprect1 = new Rect();
	}

	/// <summary>
	/// 指定した選択肢の場所をいじる
	/// </summary>
	/// <param name="select"></param>
	/// <param name="rec"></param>
	protected void SetSelectPos(SELECT_NUMBER select, Rect rec) {
		switch (select) {
			case SELECT_NUMBER.A:
				quizbuttonRect_A = rec;
				break;
			case SELECT_NUMBER.B:
				quizbuttonRect_B = rec;
				break;
			case SELECT_NUMBER.C:
				quizbuttonRect_C = rec;
				break;
			case SELECT_NUMBER.D:
				quizbuttonRect_D = rec;
				break;
		}
	}

	/// <summary>
	/// さっきどこを触ったかの判定
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	protected SELECT_NUMBER SortingSelect(Vector2 pos) {
		// Bands are tested in choice order A to D; the dragged choice's own band and the decide
		// button area yield NONE. After a swap the bands follow the choices, because ChangePos
		// swaps quizbuttonRects by choice index.
		if (quizbuttonRects[0].Contains(pos) && nowSelect != SELECT_NUMBER.A && !decideButtonRect.Contains(pos)) {
			return SELECT_NUMBER.A;
		} else if (quizbuttonRects[1].Contains(pos) && nowSelect != SELECT_NUMBER.B && !decideButtonRect.Contains(pos)) {
			return SELECT_NUMBER.B;
		} else if (quizbuttonRects[2].Contains(pos) && nowSelect != SELECT_NUMBER.C && !decideButtonRect.Contains(pos)) {
			return SELECT_NUMBER.C;
		} else if (quizbuttonRects[3].Contains(pos) && nowSelect != SELECT_NUMBER.D && !decideButtonRect.Contains(pos)) {
			return SELECT_NUMBER.D;
		}
		return SELECT_NUMBER.NONE;
	}

	/// <summary>
	/// 指定ボタンの領域指定
	/// </summary>
	/// <param name="select"></param>
	/// <returns></returns>
	protected Rect SelectNumber(SELECT_NUMBER select) {
		switch (select) {
			case SELECT_NUMBER.A:
				return quizbuttonRect_A;
			case SELECT_NUMBER.B:
				return quizbuttonRect_B;
			case SELECT_NUMBER.C:
				return quizbuttonRect_C;
			case SELECT_NUMBER.D:
				return quizbuttonRect_D;
			default:
				return new Rect();
		}
	}

	/// <summary>
	/// 指定した選択肢の配列の何番目かを指定
	/// </summary>
	/// <param name="select"></param>
	/// <returns></returns>
	protected int SelectArrayNumber(SELECT_NUMBER select) {
		switch (select) {
			case SELECT_NUMBER.A:
				return 0;
			case SELECT_NUMBER.B:
				return 1;
			case SELECT_NUMBER.C:
				return 2;
			case SELECT_NUMBER.D:
				return 3;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Positionの配列の現在も座標から配列の何番目はどこにあるか調べる関数
	/// </summary>
	/// <param name="p"></param>
	/// <returns></returns>
	protected int CheckArrayPos(int p) {
		// Finds the slot that currently holds choice p by scanning playersAnswers; returns -1 when
		// no slot holds it, and the last match if several do.
		int arraynum = playersAnswers.Length;
		int answernum = -1;

		for (int i = 0; i < arraynum; i++) {
			if (playersAnswers[i] == p) {
				answernum = i;
			}
		}
		return answernum;
	}

	/// <summary>
	/// 長押し中触ってたところと指を離したところの選択肢の場所と回答の配列の入れ替え
	/// </summary>
	protected void ChangePos() {
		// The target takes the dragged button's pickup rect from the field temprect1, and the
		// dragged button takes the target's current rect, saved in the local tempRect1 (a
		// different variable despite the similar name).
		Rect tempRect1 = new Rect();

		tempRect1 = SelectNumber(changeSelect);
		SetSelectPos(changeSelect, temprect1);
		SetSelectPos(nowSelect, tempRect1);
		// Then swaps the slots of the two choices in playersAnswers and their hit bands; e.g. A
		// dropped on C from the start order gives playersAnswers {2,1,0,3} and swaps bands 0 and
		// 2.
		SortAns(ref playersAnswers, CheckArrayPos(SelectArrayNumber(nowSelect)), CheckArrayPos(SelectArrayNumber(changeSelect)));
		SortAns(ref quizbuttonRects, SelectArrayNumber(nowSelect), SelectArrayNumber(changeSelect));
	}

	protected void SortAns(ref int[] arr, int now, int change) {
		int intbuf = arr[now];
		arr[now] = arr[change];
		arr[change] = intbuf;
	}

	protected void SortAns(ref Rect[] arr, int now, int change) {
		Rect rectbuf = arr[now];
		arr[now] = arr[change];
		arr[change] = rectbuf;
	}

	protected void SetTextFix() {
		if (!isFixed) {
			// Built once: a choice whose text is shorter than FixTextLength[0] gets FixSize[0] as
			// its font scale, and others keep 1.0; e.g. STStyle.fontSize 40 with a scale of 0.8
			// gives 32, and the int cast drops any fraction.
			for (int i = 0; i < SelectsText.Length; i++) {
				if (SelectsText[i].Length < FixTextLength[0]) {
					textFix[i] = FixSize[0];
				}
				fixStyles[i] = new GUIStyle(STStyle);
				fixStyles[i].fontSize = (int)(STStyle.fontSize * textFix[i]);
			}
			isFixed = true;
		}
	}

    /// <summary>クイズ解説画像の表示</summary>
	/// <remarks>この画像は「解答は」みたいな文字列にすると良い</remarks>
	protected override void DrawTexturesEXPLAIN() {
		Rect tempRect;

		tempRect = new Rect();

		// The quiz text back button shows the question text over its background when
		// isDispQuizText is set, and an off texture otherwise.
		tempRect = RectAnimator(quizTextBackRect, BUTTON_ANIMATION.UP);
		if (isDispQuizText) {
			GUI.DrawTexture(tempRect, QuizTextBackTex);

			tempRect = MedicalGameManager.RectTimes(quiztextRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
			GUI.DrawTexture(tempRect, BGTex);

			tempRect = MedicalGameManager.RectTimes(quiztextRect, TextFix, TextAnchor.MiddleCenter);
			GUI.Label(tempRect, QuestionText, QTStyle);
		}
		else {
			GUI.DrawTexture(tempRect, QuizTextBackOffTex);
		}

		tempRect = RectAnimator(explainEndRect, BUTTON_ANIMATION.UP);
		// The end button is scaled by ButtonPush while it is pressed.
		if(isPushEndButton) {
			tempRect = MedicalGameManager.RectTimes(tempRect, ButtonPush, TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(tempRect, ExplainEndTex);
	}
}
