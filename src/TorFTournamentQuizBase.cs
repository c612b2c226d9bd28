/*
 * Runs a true/false elimination quiz in which players answer in turn, gaining a point for a
 * correct answer and dropping out after a wrong one. InUpdate moves guiState through pop-in, shown
 * and pop-out using the float t, and acts on quizState only when a pop-out finishes. From ANS_WAIT
 * it passes to the next player, and from ANSED, after the last player, it runs CheckAnswer. From
 * EXPLAIN it shows everyone's answers, then the explanation, then the next question. The quiz
 * finishes when fewer than two players remain or no questions are left.
 */
using UnityEngine;

public class TorFTournamentQuizBase : TorFQuizBase
{
	/// <summary>
	/// Sub-step of the explanation phase: ANS shows the players' answers, WAIT marks the pop-out
	/// before the explanation, and EXPLAIN shows the explanation text.
	/// </summary>
	private EXPLAIN_STATE dispAns = EXPLAIN_STATE.ANS;

	private int[] playersPoint;
	private int[] playersRank;

	private string[] playerNo = { "1番", "2番", "3番", "4番" };

	/// <summary>
	/// Question indices fetched once from QuizManager; the question being answered is at
	/// QuestionLength - surplusQuestion until surplusQuestion is decremented.
	/// </summary>
	private int[] useQuizNo;

	/// <summary>
	/// joinPlayer counts players still in after the last CheckAnswer; nowPlayerNum is whose turn it
	/// is and equals PlayerMaxNum once all remaining players have answered; surplusQuestion counts
	/// unfinished questions.
	/// </summary>
	private int joinPlayer = 0;
	private int nowPlayerNum = 0;
	private int surplusQuestion = 0;

	public int QuestionLength;

	public Rect PlayersAnsDispRect;
	private Rect playerAnsDispRect;
	private Rect[] playersAnsDispRects;

	public Rect PlayerNameDispRect;
	private Rect playerNameDispRect;
	private Rect[] playerNameDispRects;

	public Rect AnsDispBackRect;
	private Rect ansDispBackRect;

	public Rect PointTabRect;
	private Rect pointTabRect;
	private Rect[] pointTabRects;

	private Rect[] ansCheckerRects;

	/// <summary>
	/// Seconds counted while the current player may answer, cleared by ResetTime when the turn
	/// passes to another player.
	/// </summary>
	private float timer = 0f;

	private GameObject child;

	private bool[] playersAnswers;

	/// <summary>
	/// False once a player has answered wrongly; such players are skipped in turn order and drawn
	/// as dropped out.
	/// </summary>
	private bool[] canAns;

	private bool isSetQuiz = false;
	/// <summary>
	/// isInit2 limits Initialize's allocation and layout to one pass; isCount lets ANS_WAITUpdate
	/// read touches, and isAnsed makes it wait for EventState NONE after an answer.
	/// </summary>
	private bool isInit2 = false;
	private bool isAnsed = false;
	private bool isCount = false;

	// スキン
	private GUIStyle ansDispStyle;
	private GUIStyle nameDispStyle;
	private GUIStyle playerDispStyle;
	private GUIStyle playerDispBackStyle;
	private GUIStyle pointTabPTStyle;
	private GUIStyle pointTabPNStyle;

	private string[] dispAnsStr;

	public Texture AnsDispTex;
	public Texture NameDispTex;

	public Texture AnswaitTex;
	public Texture NowAnsTex;
	public Texture DropOutTex;

	/// <summary>
	/// Per-player right/wrong texture; Initialize replaces the inspector array with a fresh one,
	/// and CheckAnswer fills it, null for players already out.
	/// </summary>
	public Texture[] AnsCheker;

	private enum EXPLAIN_STATE
	{
		ANS,
		WAIT,
		EXPLAIN
	}

	private void Start()
	{
		QuizInitialize();
	}

	private void Update()
	{
		InUpdate();
	}

	private void OnGUI()
	{
		InONGUI();
	}

	/// <summary>
	/// Base initialisation and the QuizManager lookup run on every call, but allocation and layout
	/// run only once because of isInit2. Every per-player array is sized by PlayerMaxNum, and all
	/// players start at zero points and able to answer.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		child = GameObject.Find("/TorFTournamentQuiz_Base/QuizManager");
		if (!this.isInit2)
		{
			surplusQuestion = QuestionLength;

			joinPlayer = MedicalGameManager.PlayerMaxNum;

			SetGUIStyle();

			playersPoint = new int[MedicalGameManager.PlayerMaxNum];

			canAns = new bool[MedicalGameManager.PlayerMaxNum];
			playersAnswers = new bool[MedicalGameManager.PlayerMaxNum];

			useQuizNo = new int[QuestionLength];

			playersAnsDispRects = new Rect[MedicalGameManager.PlayerMaxNum];
			playerNameDispRects = new Rect[MedicalGameManager.PlayerMaxNum];

			dispAnsStr = new string[MedicalGameManager.PlayerMaxNum];

			pointTabRects = new Rect[MedicalGameManager.PlayerMaxNum];

			AnsCheker = new Texture[MedicalGameManager.PlayerMaxNum];
			ansCheckerRects = new Rect[MedicalGameManager.PlayerMaxNum];

			for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
			{
				playersPoint[i] = 0;

				canAns[i] = true;

				dispAnsStr[i] = string.Empty;
			}

			// The answer panel background keeps its own aspect after SetRect, while answer boxes
			// and point tabs are made square.
			ansDispBackRect = MedicalGameManager.SetRect(AnsDispBackRect, mode);
			ansDispBackRect = MedicalGameManager.SetAspectRect(ansDispBackRect,
				ansDispBackRect.width / ansDispBackRect.height);

			playerAnsDispRect  = MedicalGameManager.SetRect(PlayersAnsDispRect, mode);
			playerAnsDispRect  = MedicalGameManager.SetAspectRect(playerAnsDispRect, 1.0f);
			playerNameDispRect = MedicalGameManager.SetRect(PlayerNameDispRect, mode);

			pointTabRect = MedicalGameManager.SetRect(PointTabRect, mode);
			pointTabRect = MedicalGameManager.SetAspectRect(pointTabRect, 1.0f);

			for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
			{
				// Answer boxes sit side by side with a gap of Screen.width/50 and half a gap
				// before the first; x 100, width 200 and a 1000 px screen give x 110 for player 0
				// and 330 for player 1.
				playersAnsDispRects[i] 
					= new Rect(playerAnsDispRect.x + playerAnsDispRect.width * i + Screen.width * (i + 0.5f) / 50, 
						playerAnsDispRect.y, 
						playerAnsDispRect.width, 
						playerAnsDispRect.height);
						
				// Name plates are centred horizontally on each answer box but keep their own y.
				playerNameDispRects[i]  
					= new Rect(playersAnsDispRects[i].x + (playerAnsDispRect.width - playerNameDispRect.width) / 2, 
						playerNameDispRect.y,
						playerNameDispRect.width, 
						playerNameDispRect.height);

				// The checker sits Screen.height/50 below its answer box at the same x, then goes
				// through RectTimes with 0.5 and MiddleCenter.
				ansCheckerRects[i]
					= new Rect(playerAnsDispRect.x + playerAnsDispRect.width * i + Screen.width * (i + 0.5f) / 50,
						playerAnsDispRect.y + playerAnsDispRect.height + Screen.height / 50f,
						playerAnsDispRect.width,
						playerAnsDispRect.height);
				ansCheckerRects[i] = MedicalGameManager.RectTimes(ansCheckerRects[i], 0.5f, TextAnchor.MiddleCenter);

				// Point tabs stack downward, each one tab height plus Screen.height/50 below the
				// previous one.
				pointTabRects[i]
					= new Rect(pointTabRect.x,
						pointTabRect.y + pointTabRect.height * i + Screen.height * i / 50f,
						pointTabRect.width,
						pointTabRect.height);
			}

			isInit2 = true;
		}
	}

	protected override void InUpdate()
	{
		Debug.Log(guiState);
		Debug.Log(quizState);
		switch (guiState)
		{
		// Pop-in: t climbs to 1 at PopUpSpeed per second; at 1 the text starts, announcing whose
		// turn it is or, in the explanation phase, loading ExplainText to type out from index 0.
		case GUI_STATE.IN:
			t += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (t > 1f)
			{
				t = 1f;
				TextEnable();
				if (quizState != QUIZ_STATE.EXPLAIN)
				{
					MedicalGameManager.TextManagerInstance.TextEnable(
						MedicalGameManager.PlayerName[nowPlayerNum] + "さんの番です");
				}
				else
				{
					mText    = ExplainText;
					index    = 0;
					length   = mText.Length;
				}
				guiState = GUI_STATE.ON;
			}
			if (SingletonMonoBehaviour<SEManager>.Instance)
			{
				SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);
				SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT, true);
			}
			break;
		case GUI_STATE.ON:
			TextUpdate();
			QuizUpdate();
			break;
		// Pop-out: the text sound loop stops, and once t drops below 0, quizState decides what
		// comes next.
		case GUI_STATE.OUT:
			t -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (SingletonMonoBehaviour<SEManager>.Instance)
			{
				SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT, false);
			}
			if (t < 0f)
			{
				t = 0f;
				switch (quizState)
				{
				case QUIZ_STATE.END:
					OnDeath();
					break;
				// Another player still has to answer this question, so pop back in with the
				// answers view preselected.
				case QUIZ_STATE.ANS_WAIT:
					guiState = GUI_STATE.IN;
					dispAns = EXPLAIN_STATE.ANS;
					break;
				case QUIZ_STATE.EXPLAIN:
					// WAIT means the answers view has just closed, so reopen with the explanation;
					// otherwise the explanation has closed and the next question loads.
					if (dispAns == EXPLAIN_STATE.WAIT)
					{
						dispAns = EXPLAIN_STATE.EXPLAIN;
						guiState = GUI_STATE.IN;
					}
					else
					{
						SetNextQuiz();
						dispAns = EXPLAIN_STATE.ANS;
						quizState = QUIZ_STATE.ANS_WAIT;
						guiState = GUI_STATE.IN;
					}
					break;
				// ANSEDUpdate switches to ANS_WAIT while players remain, so this scores the
				// question only after the last remaining player.
				case QUIZ_STATE.ANSED:
					if (nowPlayerNum == MedicalGameManager.PlayerMaxNum)
					{
						CheckAnswer();
						quizState = QUIZ_STATE.EXPLAIN;
						guiState = GUI_STATE.IN;
					}
					break;
				}
			}
			break;
		}
	}

	protected override void ANS_WAITUpdate()
	{
		if (!isSetQuiz)
		{
			useQuizNo = child.GetComponent<QuizManager>().UseQuizIndex(QuestionLength);
			isSetQuiz = true;
		}

		// Input is ignored until counting starts, and after each answer until EventState returns
		// to NONE; press flags are cleared so no earlier press fires.
		if(!isCount || isAnsed)
		{
			this.isFalsePush = false;
			this.isTruePush  = false;
			if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE)
			{
				isCount = true;
				isAnsed = false;
			}
		}
		else
		{
			CountTimer();

			for (int i = 0; i < Input.touchCount; i++)
			{
				var t = Input.GetTouch(i);
				Vector2 tPos = t.position;

				// Touch origin is bottom-left but GUI rects use top-left, so y is flipped before
				// testing.
				tPos.y = Screen.height - tPos.y;

				#region TorFAnsAreaのタッチ処理

				// An answer fires only for a touch that begins and ends inside the same button;
				// moving outside clears the press.
				if (isInRectangle(tPos, trueRect))
				{
					if (t.phase == TouchPhase.Began)
					{
						isTruePush = true;
					}
					else
					{
						if (isTruePush && t.phase == TouchPhase.Ended)
						{
							isTruePush = false;
							ButtonAction(true);
						}
					}
				}
				else
				{
					isTruePush = false;
				}

				if (isInRectangle(tPos, falseRect))
				{
					if (t.phase == TouchPhase.Began)
					{
						isFalsePush = true;
					}
					else
					{
						if (isFalsePush && t.phase == TouchPhase.Ended)
						{
							isFalsePush = false;
							ButtonAction(false);
						}
					}
				}
				else
				{
					isFalsePush = false;
				}

				#endregion
			}

			// TouchAction waits until more than 0.1 s have been counted since the last ResetTime.
			if (timer > 0.1f)
			{
				TouchAction();
			}

			// Picture scale is refitted each frame: a 400 px wide picture in an 800 px wide fitted
			// rect gives extendScale 2, with the zoom history reset to 1.
			if (isUsePicture)
			{
				extendScaleHistory = 1f;

				exqpRect = MedicalGameManager.SetAspectRect(
					new Rect(0f, 0f, Screen.width, Screen.height),
					(float)QuizPicture.width / QuizPicture.height);

				extendScale = exqpRect.width / QuizPicture.width;
			}
		}
	}

	/// <summary>
	/// With players left, the timer restarts and the pop-out leads to the next turn; otherwise the
	/// question counts as finished and the pop-out keeps quizState ANSED so InUpdate scores it.
	/// </summary>
	protected override void ANSEDUpdate()
	{
		isFalsePush = false;
		isTruePush = false;

		if (nowPlayerNum < MedicalGameManager.PlayerMaxNum)
		{
			ResetTime();
			guiState  = GUI_STATE.OUT;
			quizState = QUIZ_STATE.ANS_WAIT;
		}
		else
		{
			surplusQuestion--;
			guiState  = GUI_STATE.OUT;
		}
	}

	protected override void ANS_EFFECTUpdate()
	{

	}

	protected override void EXPLAINUpdate()
	{
		switch (dispAns)
		{
		// Any touch closes the answers view; the loop only tests that a touch exists.
		case EXPLAIN_STATE.ANS:
			for (int i = 0; i < Input.touchCount; i++)
			{
				guiState = GUI_STATE.OUT;
				dispAns = EXPLAIN_STATE.WAIT;
			}
			break;
		case EXPLAIN_STATE.EXPLAIN:
			TouchAction();

			if (isUsePicture)
			{
				extendScaleHistory = 1f;

				exqpRect = MedicalGameManager.SetAspectRect(
					new Rect(0f, 0f, Screen.width, Screen.height),
					(float)QuizPicture.width / QuizPicture.height);

				extendScale = exqpRect.width / QuizPicture.width;
			}

			for (int i = 0; i < Input.touchCount; i++)
			{
				var t = Input.GetTouch(i);
				var tPos = t.position;
				tPos.y = Screen.height - tPos.y;

				if (explainEndRect.Contains(tPos))
				{
					if (t.phase == TouchPhase.Began)
					{
						isPushEndButton = true;
					}
					else
					{
						if (t.phase == TouchPhase.Ended && isPushEndButton)
						{
							isPushEndButton = false;
							// The quiz ends when fewer than two players are still in or no
							// questions remain; otherwise turn order restarts from the first
							// remaining player and the pop-out leads to SetNextQuiz.
							if (joinPlayer < 2 || surplusQuestion == 0)
							{
								BeforeDeath();
								if (SingletonMonoBehaviour<SEManager>.Instance)
								{
									SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
								}
							}
							else
							{
								nowPlayerNum = 0;
								// Skips players who have dropped out. If none remain, the index
								// stops at PlayerMaxNum, and the round would already have ended.
								while (nowPlayerNum < MedicalGameManager.PlayerMaxNum && !canAns[nowPlayerNum])
								{
									nowPlayerNum++;
								}
								guiState = GUI_STATE.OUT;
								Initialize();
							}
						}
					}
				}
				else
				{
					isPushEndButton = false;
				}

				// A full tap on the question text area toggles whether the question text is
				// displayed.
				if (quizTextBackRect.Contains(tPos))
				{
					if (t.phase == TouchPhase.Began)
					{
						isPushQTButton = true;
					}
					else
					{
						if (t.phase == TouchPhase.Ended && isPushQTButton)
						{
							isPushQTButton = false;
							if (isDispQuizText)
							{
								isDispQuizText = false;
							}
							else
							{
								isDispQuizText = true;
							}
						}
					}
				}
			}

			// With no touches, any half-made press on the end button is dropped.
			if (Input.touchCount <= 0)
			{
				isPushEndButton = false;
			}

			break;
		}
	}

	protected override void PICTUREUpdate()
	{
		base.PICTUREUpdate();

		isFalsePush = false;
		isTruePush = false;
	}

	/// <summary>
	/// Draws every player's point tab over the base quiz screen; Initialize comes first so the tab
	/// rects exist on the first GUI pass.
	/// </summary>
	protected override void QuizInONGUI()
	{
		base.QuizInONGUI();
		Initialize();

		Rect animRect = new Rect();
		animRect = default(Rect);

		Texture refText;

		for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
		{
			animRect = RectAnimator(pointTabRects[i], BUTTON_ANIMATION.LEFT);

			refText = SetTex(i);
			GUI.DrawTexture(animRect, refText);
			GUI.Label(animRect, string.Empty + playersPoint[i] + " pt", pointTabPTStyle);
			GUI.Label(animRect, string.Empty + playerNo[i]     , pointTabPNStyle);
		}
	}

	/// <summary>
	/// Shows the base explanation only in the EXPLAIN sub-step; before that, a panel with each
	/// player's answer, name and right/wrong mark.
	/// </summary>
	protected override void ExplainInONGUI()
	{
		Rect animRect = new Rect();
		animRect = default(Rect);

		if (dispAns == EXPLAIN_STATE.EXPLAIN)
		{
			base.ExplainInONGUI();
		}
		else
		{
			animRect = RectAnimator(ansDispBackRect, BUTTON_ANIMATION.LEFT);
			GUI.DrawTexture(animRect, BGExplainTex);
			GUI.Label(animRect, "Players' Answer", playerDispBackStyle);
						
			for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
			{
				animRect = RectAnimator(playersAnsDispRects[i], BUTTON_ANIMATION.LEFT);
				GUI.DrawTexture(animRect, AnsDispTex);
				GUI.Label(animRect, string.Empty + dispAnsStr[i], ansDispStyle);
				GUI.Label(animRect, playerNo[i], playerDispStyle);

				animRect = RectAnimator(playerNameDispRects[i], BUTTON_ANIMATION.LEFT);
				GUI.DrawTexture(animRect, NameDispTex);
				GUI.Label(animRect, string.Empty + MedicalGameManager.PlayerName[i], nameDispStyle);

				animRect = RectAnimator(ansCheckerRects[i], BUTTON_ANIMATION.LEFT);
				GUI.DrawTexture(animRect, AnsCheker[i]);
			}
		}
	}

	/// <summary>
	/// Loads the question after the one just scored: QuestionLength 5 with surplusQuestion already
	/// down to 4 loads useQuizNo[1].
	/// </summary>
	private void SetNextQuiz()
	{
		child.GetComponent<QuizManager>().SetQuiz(useQuizNo[QuestionLength - surplusQuestion]);
	}

	/// <summary>
	/// Records the current player's answer, stops the timer count and moves to ANSED for
	/// ANSEDUpdate.
	/// </summary>
	protected override void ButtonAction(bool torf)
	{
		isCount = false;

		playersAnswers[nowPlayerNum] = torf;

		quizState = QUIZ_STATE.ANSED;

		isFalsePush = false;
		isTruePush = false;
		isAnsed = true;
		// Advances to the next player who has not dropped out. Reaching PlayerMaxNum means everyone has
		// answered.
		nowPlayerNum++;

		while (nowPlayerNum < MedicalGameManager.PlayerMaxNum && !canAns[nowPlayerNum])
		{
			nowPlayerNum++;
		}
	}

	/// <summary>
	/// Scores the finished question, drops wrong answerers, ranks players by points and reports
	/// each rank, then recounts joinPlayer. The index is one below SetNextQuiz's because
	/// surplusQuestion was already decremented.
	/// </summary>
	private void CheckAnswer()
	{
		ANSWER_TYPE[] ranks = { ANSWER_TYPE.FIRST, ANSWER_TYPE.SECOND, ANSWER_TYPE.THIRD, ANSWER_TYPE.LAST };
		int[] pointsForSort = new int[MedicalGameManager.PlayerMaxNum];
		int[] indexId = { 0, 1, 2, 3 };

		int nowRank = 0;
		int preRank = -1;

		for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
		{
			// DispAns runs before canAns is cleared below, so a player knocked out by this
			// question still shows Yes or No; only earlier dropouts show a dash.
			dispAnsStr[i] = DispAns(playersAnswers[i], i);

			if (!canAns[i])
			{
				AnsCheker[i] = null;
			}
			else
			{
				if (playersAnswers[i] == this.Question_Answer && canAns[i])
				{
					AddPoint(ref this.playersPoint, i);
					this.AnsCheker[i] = SetAnsChecker(true,i);
					DataUpdating(true, useQuizNo[QuestionLength - surplusQuestion - 1], i);
				}
				else
				{
					this.canAns[i] = false;
					this.AnsCheker[i] = SetAnsChecker(false,i);
					DataUpdating(false, useQuizNo[QuestionLength - surplusQuestion - 1], i);
				}
			}
		}

		// Descending bubble sort on a copy of the points, swapping indexId in step so each sorted
		// slot maps back to a player; indexId and ranks each hold four entries.
		playersPoint.CopyTo(pointsForSort, 0);

		for (int nIndex1 = 0; nIndex1 < MedicalGameManager.PlayerMaxNum - 1; nIndex1++)
		{
			for (int nIndex2 = 0; nIndex2 < MedicalGameManager.PlayerMaxNum - 1 - nIndex1; nIndex2++)
			{
				if (pointsForSort[nIndex2] < pointsForSort[nIndex2 + 1])
				{
					SortAns(ref pointsForSort, nIndex2, nIndex2 + 1);
					SortAns(ref indexId, nIndex2, nIndex2 + 1);
				}
			}
		}

		// Zero points report FALSE, a tie with the previous score repeats its rank, and each new
		// score takes the next rank: points 3,1,3,0 sort to 3,3,1,0 with indexId 0,2,1,3, so
		// players 0 and 2 get FIRST, 1 gets SECOND, 3 gets FALSE.
		for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
		{
			if (pointsForSort[i] == 0)
			{
				if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
				{
					SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(indexId[i], ANSWER_TYPE.FALSE);
				}
			}
			else if (i > 0 && nowRank > 0 && pointsForSort[i] == preRank)
			{
				if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
				{
					SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(indexId[i], ranks[nowRank - 1]);
				}
			}
			else
			{
				if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
				{
					SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(indexId[i], ranks[nowRank]);
				}
				nowRank++;
			}
			preRank = pointsForSort[i];
		}

		// joinPlayer becomes the number of players still in, which EXPLAINUpdate compares with
		// two.
		int count = 0;
		for(int i=0;i<MedicalGameManager.PlayerMaxNum;i++)
		{
			if (canAns[i])
				count++;
		}

		joinPlayer = count;
	}

	private void AddPoint(ref int[] arr, int x)
	{
		arr[x] += 1;
	}

	protected void SortAns(ref int[] arr, int now, int change)
	{
		var temp = arr[now];
		arr[now] = arr[change];
		arr[change] = temp;
	}

	private string DispAns(bool ans, int a)
	{
		string str = (ans) ? "Yes" : "No";

		if (!canAns[a])
		{
			str = "-";
		}

		return str;
	}

	private Texture SetAnsChecker(bool result, int a)
	{
		Texture tex;
		tex = (result) ? TrueAnsTex : FalseAnsTex;
		return tex;
	}

	/// <summary>
	/// Tab background: the current player's tab unless popping out, then dropped-out players,
	/// otherwise waiting.
	/// </summary>
	protected Texture SetTex(int a)
	{
		Texture tex;
		if (nowPlayerNum == a && guiState != GUI_STATE.OUT)
		{
			tex = NowAnsTex;
		}
		else if (!canAns[a])
		{
			tex = DropOutTex;
		}
		else
		{
			tex = AnswaitTex;
		}

		return tex;
	}

	#region 時間経過処理

	/// <summary>
	/// Time accumulates only while the panel is fully shown and counting is on.
	/// </summary>
	private void CountTimer()
	{
		if (guiState == GUI_STATE.ON && isCount)
		{
			timer += Time.deltaTime;
		}
	}

	private void ResetTime()
	{
		timer = 0f;
	}

	#endregion

	#region　styleをいじる。

	/// <summary>
	/// Takes custom styles 0 to 6 from MySkin by position, so the skin's style order must match,
	/// and passes each through SetStyle.
	/// </summary>
	private void SetGUIStyle()
	{
		ansDispStyle		= this.MySkin.customStyles[3];
		nameDispStyle		= this.MySkin.customStyles[4];
		playerDispStyle		= this.MySkin.customStyles[5];
		playerDispBackStyle = this.MySkin.customStyles[6];

		pointTabPNStyle     = this.MySkin.customStyles[2];
		pointTabPTStyle     = this.MySkin.customStyles[1];

		ansIsThatStyle      = this.MySkin.customStyles[0];

		ansDispStyle 		= MedicalGameManager.SetStyle(ansDispStyle);
		nameDispStyle 		= MedicalGameManager.SetStyle(nameDispStyle);
		playerDispStyle 	= MedicalGameManager.SetStyle(playerDispStyle);
		playerDispBackStyle = MedicalGameManager.SetStyle(playerDispBackStyle);

		pointTabPNStyle 	= MedicalGameManager.SetStyle(pointTabPNStyle);
		pointTabPTStyle 	= MedicalGameManager.SetStyle(pointTabPTStyle);

		ansIsThatStyle 		= MedicalGameManager.SetStyle(ansIsThatStyle);
	}

	#endregion
}
