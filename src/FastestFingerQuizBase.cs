/*
 * Runs a four-choice quiz that players answer one at a time on a shared screen, with each turn
 * timed separately. When the last player has answered, the answers are checked, correct players
 * are ranked by how fast they answered, a results panel is shown, and then the explanation
 * follows. Update drives a pop-in, on-screen and pop-out animation through guiState and t, and the
 * state overrides below supply the per-turn, answered, explanation and end behaviour.
 * nowPlayerNum, countTime and isAnsed are shared across these steps. The per-player arrays, sized
 * by MedicalGameManager.PlayerMaxNum, are allocated once in AnsInit.
 */
using System;
using UnityEngine;


public class FastestFingerQuizBase : FourSelectionQuizBase {

    /// <summary>
    /// 解説の解説WindowのState
    /// <para> ANS : 正解を表示します  </para>
    /// <para> WAIT : 解説待機  </para>
    /// <para> EXPLAIN : 解説 </para>
    /// </summary>
    EXPLAIN_STATE dispAns;
    /// <summary>
    /// The explanation phase moves from ANS (per-player results panel) to WAIT on a touch, and from
    /// WAIT to EXPLAIN when the pop-out animation ends in InUpdate; the field starts at ANS as the
    /// enum's first value.
    /// </summary>
    enum EXPLAIN_STATE {
        ANS, WAIT, EXPLAIN,
    }

    [SerializeField, Tooltip("タイマーのRect")]
    public Rect TimerRect;
    /// <summary>
    /// Screen-fitted copy of TimerRect, recomputed from it by SetFourSelectionQuizRect on every GUI
    /// pass.
    /// </summary>
    Rect timerRect = new Rect();
    // プレイヤー名表示Rect
    [SerializeField, Tooltip("プレイヤー名表示Rect")]
    public Rect PlayerNameRect;
    Rect playerNameRect = new Rect();

    /// <summary>
    /// プレイヤー回答時間表示Rect
    /// </summary>
    [SerializeField, Tooltip("プレイヤー解答時間Rect")]
    public Rect PlayersAnsDispRect;
    /// <summary>
    /// Base panel rect, forced to a square by SetAspectRect; playersAnsDispRects holds one copy per
    /// player, laid out left to right.
    /// </summary>
    Rect playerAnsDispRect;
    Rect[] playersAnsDispRects;
    /// <summary>
    /// 正誤表示
    /// </summary>
    [SerializeField, Tooltip("プレイヤー解答時間Rect")]
    public Rect AnsDispBackRect;
    Rect ansDispBackRect;

    /// <summary>
    /// プレイヤー名表示Rect
    /// </summary>
    [SerializeField, Tooltip("プレイヤー情報表示Rect")]
    public Rect PlayerNameDispRect;
    Rect playerNameDispRect;
    Rect[] playerNameDispRects;
    /// <summary>
    /// Half-size squares placed below each player's panel, where the right or wrong mark is drawn.
    /// </summary>
    Rect[] ansCheckerRects;

    /// <summary>
    /// 回答時間を格納
    /// </summary>
    float ansTimer;
    /// <summary>
    /// 回答時間格納
    /// </summary>
    float[] playersAnsTime;
    /// <summary>
    /// 現在回答中のプレイヤー番号
    /// </summary>
    int nowPlayerNum;
    /// <summary>
    /// Indexed by player number; each entry stays NONE until ButtonAction records that player's
    /// choice.
    /// </summary>
    public FourSelectionQuizBase.ANSWER[] playersAnswers;
    int correctAnsPlayerNum;
    /// <summary>
    /// Guards AnsInit so the arrays are allocated only once, since Initialize runs on every GUI
    /// pass.
    /// </summary>
    bool isInitAns;
    /// <summary>
    /// Set by ButtonAction and cleared by QuizStart; with countTime it decides whether
    /// ANS_WAITUpdate starts a turn or takes input.
    /// </summary>
    bool isAnsed;
    /// <summary>
    /// タイマー動かして良いか
    /// </summary>
    bool countTime;
    /// <summary>
    /// Indexed by player number on the results panel, so it covers at most four players; numList in
    /// CheckAnswer is fixed at four as well.
    /// </summary>
    string[] playerNo = { "1番", "2番", "3番", "4番" };
    GUIStyle timerStyle;
    GUIStyle playerNameStyle;
    GUIStyle spdDispStyle;
    GUIStyle ansDispStyle;
    GUIStyle playerDispStyle;
    GUIStyle playerDispBackStyle;
    GUIStyle playerNameDispStyle;
    public Texture AnsStartTex;
    public Texture PlayerNameTex;
    public Texture AnsDispTex;
    /// <summary>
    /// Filled per player by CheckAnswer with TrueAnsTex or FalseAnsTex and drawn only on the
    /// results panel.
    /// </summary>
    Texture[] AnsChecker;

    // Use this for initialization
    void Start() {
        // Base setup runs first, then the label style is fitted and the turn timer starts from
        // zero.
        QuizInitialize();
        STLStyle = MedicalGameManager.SetStyle(STLStyle);
        ResetTime();
    }

    // Update is called once per frame
    void Update() {
        InUpdate();
    }

    void OnGUI() {
        InONGUI();
    }

    /// <summary>
    /// 各GUIの位置を格納
    /// </summary>
    protected override void Initialize() {
        // DrawTextures calls this on every GUI pass, so all rects follow the current screen size;
        // AnsInit does its work only on the first call.
        AnsInit();
        SetFourSelectionQuizRect();
        SetTextFix();
        this.textRect = MedicalGameManager.SetRect(this.TextRect, this.mode);
        this.backRect = MedicalGameManager.SetRect(this.BackRect, this.mode);
        // The close button always anchors to the upper right, whatever this.mode is.
        this.closebuttonRect = MedicalGameManager.SetRect(this.ClosebuttonRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_RIGHT);
    }

    /// <summary>
    /// 各ステートによる場合分け
    /// アニメーションとstateの場合分け
    /// </summary>
    protected override void InUpdate() {
        Debug.Log(this.guiState);
        Debug.Log(this.quizState);
        switch (this.guiState) {
            // 入ってくる
            case GUI_STATE.IN:
                // t runs from 0 to 1 at PopUpSpeed per second; with a PopUpSpeed of 2, the pop-in
                // would take half a second.
                this.t += Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (this.t > 1) {
                    this.t = 1;

                    TextEnable();

                    // クイズだよ
                    if (this.quizState != QUIZ_STATE.EXPLAIN) {
                        // Announces whose turn it is; nowPlayerNum is still a valid player index
                        // here, because once every player has answered, quizState has already
                        // moved to EXPLAIN.
                        MedicalGameManager.TextManagerInstance.TextEnable(MedicalGameManager.PlayerName[nowPlayerNum] + "さんの番です");
                    } else { // 解説だよ
                        // Restarts the typing position on the explanation text instead of the
                        // question.
                        this.mText = this.ExplainText;
                        this.index = 0;
                        this.length = this.mText.Length;
                    }

                    this.guiState = GUI_STATE.ON;
                }
                // Runs on every IN frame, not only once, so the text sound is restarted and kept
                // looping throughout the pop-in.
                if (SingletonMonoBehaviour<SEManager>.Instance) {
                    SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);
                    SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT, true);
                }
                break;

            //入ってきた　クイズ部分
            case GUI_STATE.ON:
                TextUpdate();
                QuizUpdate();
                break;
            //退場
            case GUI_STATE.OUT:
                // Plays the pop-in in reverse; the branch taken when t drops below 0 depends on
                // quizState.
                this.t -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (SingletonMonoBehaviour<SEManager>.Instance) {
                    SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT, false);
                }
                if (this.t < 0) {
                    this.t = 0;

                    switch (this.quizState) {
                        case QUIZ_STATE.END:
                            //終了処理
                            OnDeath();
                            break;
                        // Set by ANSEDUpdate while players remain, so the next player's turn pops
                        // in.
                        case QUIZ_STATE.ANS_WAIT:
                            //解答待ちへ移行
                            this.guiState = GUI_STATE.IN;
                            break;
                        case QUIZ_STATE.ANS_EFFECT:
                            //エフェクト
                            break;
                        case QUIZ_STATE.EXPLAIN:
                            //解説へ移行
                            if (this.dispAns == EXPLAIN_STATE.WAIT) {
                                this.dispAns = EXPLAIN_STATE.EXPLAIN;
                            }
                            this.guiState = GUI_STATE.IN;
                            break;
                        case QUIZ_STATE.ANSED:
                            //回答者数と回答全員終わり次第
                            //解説へ移行
                            if (nowPlayerNum == MedicalGameManager.PlayerMaxNum) {
                                this.quizState = QUIZ_STATE.EXPLAIN;
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 回答待ちのときの処理
    /// </summary>
    protected override void ANS_WAITUpdate() {
        //初回以外セットされない回答を全オフエリアとする
        if (!this.countTime || this.isAnsed) {
            this.ButtonA = false;
            this.ButtonB = false;
            this.ButtonC = false;
            this.ButtonD = false;
            if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE) {
                QuizStart();
            }
        } else {
            // The timer only advances while the window is fully on screen; see CountTimer.
            CountTimer();
            AnswerQuestion(); //アニメーションチェック
            // Touches count as answers only after the turn's timer passes 0.1 seconds.
            if (this.ansTimer > 0.1f) {
                TouchAction(); //ボタンに当たったかチェック
            }
            if (this.isUsePicture) {
                this.extendScaleHistory = 1.0f;
                // Fits the quiz picture to the screen at its own aspect ratio; if an
                // 800-pixel-wide picture fits to 1600 pixels, extendScale becomes 2.
                exqpRect = MedicalGameManager.SetAspectRect(new Rect(0, 0, Screen.width, Screen.height), (float)QuizPicture.width / QuizPicture.height);
                extendScale = exqpRect.width / QuizPicture.width;
            }
        }
    }

    /// <summary>
    /// クイズへの回答で発生する処理を管理
    /// </summary>
    protected override void ANSEDUpdate() {
        this.ButtonA = false;
        this.ButtonB = false;
        this.ButtonC = false;
        this.ButtonD = false;
        // ButtonAction has already advanced nowPlayerNum. If players remain, the timer is reset
        // and the next turn follows the pop-out. Otherwise answers are checked, and quizState
        // stays ANSED so InUpdate's ANSED branch moves to the explanation.
        if (nowPlayerNum < MedicalGameManager.PlayerMaxNum) {
            ResetTime();
            this.guiState = GUI_STATE.OUT;
            this.quizState = QUIZ_STATE.ANS_WAIT;
        } else {
            CheckAnswer();
            this.guiState = GUI_STATE.OUT;
        }

    }

    /// <summary>
    /// 正解したとき・不正解だったときのエフェクト
    /// </summary> 
    protected override void ANS_EFFECTUpdate() {

    }
    /// <summary>
    /// 解説用Update関数
    /// </summary>
    protected override void EXPLAINUpdate() {

        switch (this.dispAns) {
            case EXPLAIN_STATE.ANS:

                // Any touch at all has the same effect; the loop sets the same two fields once per
                // touch.
                for (int i = 0; i < Input.touchCount; i++) { // 触ったらアニメーションを起動して退場
                    this.guiState = GUI_STATE.OUT;
                    this.dispAns = EXPLAIN_STATE.WAIT;
                }
                break;

            case EXPLAIN_STATE.EXPLAIN:
                //解説でもう一度調べる必要があるため(^_^)
                TouchAction();
                if (this.isUsePicture) {
                    this.extendScaleHistory = 1.0f;
                    exqpRect = MedicalGameManager.SetAspectRect(new Rect(0, 0, Screen.width, Screen.height), (float)QuizPicture.width / QuizPicture.height);
                    extendScale = exqpRect.width / QuizPicture.width;
                }
                TouchActionExplain();
                break;
        }
    }

    /// <summary>
    /// クイズ終了時のエフェクトを描画（色変化とか拡大とか）
    /// <para> this.guiState に準じる　</para>
    /// </summary>
    protected override void ENDUpdate() {
        // Only starts the pop-out; InUpdate calls OnDeath once t falls below 0 with quizState END.
        guiState = GUI_STATE.OUT;
    }

    //絵画表示用
    protected override void PICTUREUpdate() {
        // Answer buttons stay released while the picture is shown, but the turn timer keeps
        // counting if it is running.
        ButtonA = false;
        ButtonB = false;
        ButtonC = false;
        ButtonD = false;
        CountTimer();
        base.PICTUREUpdate();
    }

    protected override void QuizInONGUI() {
        DrawTextures();
    }

    protected override void ExplainInONGUI() {
        Rect guiRect = new Rect();

        //手抜き
        ExInitialize();
        // EXPLAIN shows the correct answer and the explanation text; ANS and WAIT both show the
        // per-player results panel.
        if (this.dispAns == EXPLAIN_STATE.EXPLAIN) {

            // The background grows with t, and with Aninum at 2 percent per step.
            guiRect = MedicalGameManager.RectTimes(backRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
            GUI.DrawTexture(guiRect, BGExplainTex);
            if (this.isUsePicture) {
                guiRect = RectAnimator(qpRectExplain, BUTTON_ANIMATION.DOWN);
                GUI.DrawTexture(guiRect, QuizPicture);
            }


            guiRect = RectAnimator(ansIsRect, BUTTON_ANIMATION.DOWN);
            GUI.Label(guiRect, "答えは", ansIsThatStyle);

            guiRect = RectAnimator(answerRect, BUTTON_ANIMATION.DOWN);
            GUI.DrawTexture(guiRect, QuizbuttonPicture);
            GUI.Label(guiRect, string.Empty + this.selectAnsText, STStyle);

            guiRect = RectAnimator(answerLabelRect, BUTTON_ANIMATION.DOWN);
            GUI.DrawTexture(guiRect, QuizbuttonLabelPic);
            GUI.Label(guiRect, string.Empty + AnsToNum(this.Question_Answer), STLStyle);

            switch (this.guiState) {
                case GUI_STATE.IN:
                    break;
                case GUI_STATE.ON:
                    // Shows only the first length characters, so the text appears as it is typed.
                    GUI.Label(textRect, this.mText.Substring(0, (int)this.length), ETStyle);
                    break;
                case GUI_STATE.OUT:
                    break;
            }
            DrawTexturesEXPLAIN();
        } else {
            guiRect = RectAnimator(ansDispBackRect, BUTTON_ANIMATION.LEFT);
            GUI.DrawTexture(guiRect, BGExplainTex);
            GUI.Label(guiRect, "Players' Answer", playerDispBackStyle);
            // Each player column shows the answer time, the chosen choice number, the player
            // label, the name and the right or wrong mark.
            for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) {
                guiRect = RectAnimator(playersAnsDispRects[i], BUTTON_ANIMATION.LEFT);
                GUI.DrawTexture(guiRect, AnsDispTex);
                // Three decimals, so a time of 2.5 shows as "2.500 sec".
                GUI.Label(guiRect, this.playersAnsTime[i].ToString("F3") + " sec", spdDispStyle);
                GUI.Label(guiRect, string.Empty + AnsToNum(playersAnswers[i]), ansDispStyle);
                GUI.Label(guiRect, playerNo[i], playerDispStyle);

                guiRect = RectAnimator(playerNameDispRects[i], BUTTON_ANIMATION.LEFT);
                GUI.DrawTexture(guiRect, PlayerNameTex);
                GUI.Label(guiRect, string.Empty + MedicalGameManager.PlayerName[i], playerNameDispStyle);

                guiRect = RectAnimator(ansCheckerRects[i], BUTTON_ANIMATION.LEFT);
                GUI.DrawTexture(guiRect, AnsChecker[i]);
            }
        }
    }

    /// <summary>
    /// ボタンなど
    /// </summary>
    override protected void DrawTextures() {
        Rect guiRect = new Rect();
        // 初期化
        Initialize();

        // Initialize has just refreshed the rects, so the layout follows the screen on every pass.
        guiRect = MedicalGameManager.RectTimes(backRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
        GUI.DrawTexture(guiRect, BGTex);

        guiRect = RectAnimator(quizbuttonRects[(int)ANSWER.A], BUTTON_ANIMATION.RIGHT);
        // A pressed button is redrawn scaled by ButtonPush about its center.
        if (ButtonA) { guiRect = MedicalGameManager.RectTimes(guiRect, ButtonPush, TextAnchor.MiddleCenter); }
        GUI.DrawTexture(guiRect, QuizbuttonPicture);
        // Choice texts appear only while a turn's timer is running; the number labels 1 to 4 are
        // always drawn.
        if (this.countTime) {
            GUI.Label(guiRect, this.SelectsText[0], this.fixStyles[0]);
        }

        guiRect = RectAnimator(quizbuttonLabelRects[(int)ANSWER.A], BUTTON_ANIMATION.RIGHT);
        GUI.DrawTexture(guiRect, QuizbuttonLabelPic);
        GUI.Label(guiRect, "1", STLStyle);


        guiRect = RectAnimator(quizbuttonRects[(int)ANSWER.B], BUTTON_ANIMATION.RIGHT);
        if (ButtonB) { guiRect = MedicalGameManager.RectTimes(guiRect, ButtonPush, TextAnchor.MiddleCenter); }
        GUI.DrawTexture(guiRect, QuizbuttonPicture);

        if (this.countTime) {
            GUI.Label(guiRect, this.SelectsText[1], this.fixStyles[1]);
        }

        guiRect = RectAnimator(quizbuttonLabelRects[(int)ANSWER.B], BUTTON_ANIMATION.RIGHT);
        GUI.DrawTexture(guiRect, QuizbuttonLabelPic);
        GUI.Label(guiRect, "2", STLStyle);

        guiRect = RectAnimator(quizbuttonRects[(int)ANSWER.C], BUTTON_ANIMATION.RIGHT);
        if (ButtonC) { guiRect = MedicalGameManager.RectTimes(guiRect, ButtonPush, TextAnchor.MiddleCenter); }
        GUI.DrawTexture(guiRect, QuizbuttonPicture);
        if (this.countTime) {
            GUI.Label(guiRect, this.SelectsText[2], this.fixStyles[2]);
        }

        guiRect = RectAnimator(quizbuttonLabelRects[(int)ANSWER.C], BUTTON_ANIMATION.RIGHT);
        GUI.DrawTexture(guiRect, QuizbuttonLabelPic);
        GUI.Label(guiRect, "3", STLStyle);

        guiRect = RectAnimator(quizbuttonRects[(int)ANSWER.D], BUTTON_ANIMATION.RIGHT);
        if (ButtonD) { guiRect = MedicalGameManager.RectTimes(guiRect, ButtonPush, TextAnchor.MiddleCenter); }
        GUI.DrawTexture(guiRect, QuizbuttonPicture);
        if (this.countTime) {
            GUI.Label(guiRect, this.SelectsText[3], this.fixStyles[3]);
        }

        guiRect = RectAnimator(quizbuttonLabelRects[(int)ANSWER.D], BUTTON_ANIMATION.RIGHT);
        GUI.DrawTexture(guiRect, QuizbuttonLabelPic);
        GUI.Label(guiRect, "4", STLStyle);

        //問題に添付する画像があったら

        if (this.isUsePicture && this.countTime) {
            guiRect = RectAnimator(qpRect, BUTTON_ANIMATION.LEFT);
            GUI.DrawTexture(guiRect, QuizPicture);
        }

        guiRect = RectAnimator(timerRect, BUTTON_ANIMATION.DOWN);
        // Two decimals, so 3.14159 seconds shows as "3.14".
        GUI.Label(guiRect, this.ansTimer.ToString("F2"), timerStyle);
        guiRect = RectAnimator(playerNameRect, BUTTON_ANIMATION.DOWN);
        GUI.DrawTexture(guiRect, PlayerNameTex);
        // The name appears once the pop-in is past halfway. The bound check keeps PlayerName in
        // range after the last answer, when nowPlayerNum equals PlayerMaxNum.
        if (t > 0.5 && this.nowPlayerNum < MedicalGameManager.PlayerMaxNum) {
            GUI.Label(guiRect, MedicalGameManager.PlayerName[nowPlayerNum] + "さんの番です", playerNameStyle);
        }
        switch (this.guiState) {
            case GUI_STATE.IN:
                break;
            case GUI_STATE.ON:
                if (this.countTime) {
                    GUI.Label(textRect, this.mText.Substring(0, (int)this.length), QTStyle);
                }
                break;
            case GUI_STATE.OUT:
                break;
        }
    }

    /// <summary>
    /// 各rectセット（ウィンドウのrectをそれに合わせて設定）
    /// </summary>
    override protected void SetFourSelectionQuizRect() {
        base.SetFourSelectionQuizRect();
        timerRect = MedicalGameManager.SetRect(this.TimerRect, this.mode);
        playerNameRect = MedicalGameManager.SetRect(this.PlayerNameRect, this.mode);
        ansDispBackRect = MedicalGameManager.SetRect(this.AnsDispBackRect, this.mode);
        playerAnsDispRect = MedicalGameManager.SetRect(this.PlayersAnsDispRect, this.mode);
        playerAnsDispRect = MedicalGameManager.SetAspectRect(playerAnsDispRect, 1);
        playerNameDispRect = MedicalGameManager.SetRect(this.PlayerNameDispRect, this.mode);
        for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) {
            // Columns step by panel width plus Screen.width/50. With a screen 1000 wide, a panel x
            // of 100 and a width of 150, player 0 starts at 110 and player 1 at 280.
            playersAnsDispRects[i] = new Rect(playerAnsDispRect.x + playerAnsDispRect.width * i + Screen.width * (i + 0.5f) / 50f, playerAnsDispRect.y, playerAnsDispRect.width, playerAnsDispRect.height);
            // Centers the name rect horizontally under its player's column, keeping the design
            // rect's own y and size.
            playerNameDispRects[i] = new Rect(playersAnsDispRects[i].x + (playersAnsDispRects[i].width - playerNameDispRect.width) / 2f, playerNameDispRect.y, playerNameDispRect.width, playerNameDispRect.height);
            // The mark rect sits in the same column, Screen.height/50 below the panel, and is then
            // halved in size about its own center.
            ansCheckerRects[i] = new Rect(playerAnsDispRect.x + playerAnsDispRect.width * i + Screen.width * (i + 0.5f) / 50f,
                playerAnsDispRect.y + playerAnsDispRect.height + Screen.height / 50f, playerAnsDispRect.width, playerAnsDispRect.height);
            ansCheckerRects[i] = MedicalGameManager.RectTimes(ansCheckerRects[i], 0.5f, TextAnchor.MiddleCenter);
        }
    }

    /// <summary>
    /// クイズの開始
    /// </summary>
    protected void QuizStart() {
        // Starts the current player's turn: the timer runs and input is accepted again.
        this.countTime = true;
        this.isAnsed = false;
    }

    /// <summary>
    /// クイズに正解していたらランク付け、不正解だったら不正解
    /// </summary>
    protected void CheckAnswer() {
        float[] times = new float[MedicalGameManager.PlayerMaxNum];
        ANSWER[] ordList = new ANSWER[MedicalGameManager.PlayerMaxNum];
        int[] numList = { 0, 1, 2, 3 };
        ANSWER_TYPE[] types = {
            ANSWER_TYPE.FIRST,
            ANSWER_TYPE.SECOND,
            ANSWER_TYPE.THIRD,
            ANSWER_TYPE.LAST
        };
        float tempTime = 0;
        int rank = 0;

        // Works on copies, so the stored answers and times stay intact for the results panel.
        playersAnsTime.CopyTo(times, 0);
        playersAnswers.CopyTo(ordList, 0);

        for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) { // 解答全体を走査
            // Wrong answers get time -1, so they sort ahead of every correct time; each player's
            // result is also passed to DataUpdating and gets a mark texture.
            if (ordList[i] != this.Question_Answer) { // ユーザーの解答と問題の解答が一致しないとき
                times[i] = -1f;
                DataUpdating(false, GetComponentInChildren<QuizManager>().firstId, i);
                AnsChecker[i] = SetAnsChecker(false, i);
            } else {
                DataUpdating(true, GetComponentInChildren<QuizManager>().firstId, i);
                AnsChecker[i] = SetAnsChecker(true, i);
            }
        }
        // Ascending bubble sort on time that swaps only on strictly greater values, so tied
        // players keep player order; numList moves in step, so numList[i] is the player at sorted
        // position i.
        for (int i = 0; i < MedicalGameManager.PlayerMaxNum - 1; i++) {
            for (int j = 0; j < MedicalGameManager.PlayerMaxNum - 1 - i; j++) {
                if (times[j] > times[j + 1]) {
                    SortAns(ref times, j, j + 1);
                    SortAns(ref numList, j, j + 1);
                }
            }
        }
        for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) {
            // Only players whose rank is still JOIN are ranked here; skipped players do not update
            // tempTime.
            if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[numList[i]] != ANSWER_TYPE.JOIN) {
                continue;
            } //アンセットしてない場合以下処理しない

            // A tie with the previous ranked time shares that rank. For example, times {2.1,
            // wrong, 1.5, 2.1} sort to players 1, 2, 0, 3, giving FALSE, FIRST, SECOND, SECOND.
            if (times[i] < 0) { //不正解
                SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(numList[i], ANSWER_TYPE.FALSE);
            } else if (i > 0 && rank > 0 && times[i] == tempTime) {
                SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(numList[i], types[(rank - 1)]);
            } else {
                SingletonMonoBehaviour<QuizSelectAwaker>.Instance.SetAnswerRank(numList[i], types[rank]);
                rank++;
            }
            tempTime = times[i];
        }
    }

    /// <summary>
    /// ソートメソッド
    /// floatの配列のソート
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="now"></param>
    /// <param name="change"></param>
    protected void SortAns(ref float[] arr, int now, int change) {
        // Swaps the entries at now and change in place.
        float temp = arr[now];
        arr[now] = arr[change];
        arr[change] = temp;
    }

    /// <summary>
    /// ソートメソッド
    /// int配列のソート
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="now"></param>
    /// <param name="change"></param>
    protected void SortAns(ref int[] arr, int now, int change) {
        int temp = arr[now];
        arr[now] = arr[change];
        arr[change] = temp;
    }

    /// <summary>
    /// 答えの初期化
    /// </summary>
    private void AnsInit() {
        // Allocates every per-player array at PlayerMaxNum, with answers set to NONE and times to
        // 0; SetAnsText then runs, and the flag blocks any repeat.
        if (!isInitAns) {
            SetGUIStyle();
            playersAnswers = new FourSelectionQuizBase.ANSWER[MedicalGameManager.PlayerMaxNum];
            playersAnsTime = new float[MedicalGameManager.PlayerMaxNum];
            playersAnsDispRects = new Rect[MedicalGameManager.PlayerMaxNum];
            playerNameDispRects = new Rect[MedicalGameManager.PlayerMaxNum];
            AnsChecker = new Texture[MedicalGameManager.PlayerMaxNum];
            ansCheckerRects = new Rect[MedicalGameManager.PlayerMaxNum];
            for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) {
                playersAnswers[i] = FourSelectionQuizBase.ANSWER.NONE;
                playersAnsTime[i] = 0f;
                playersAnsDispRects[i] = new Rect();
                playerNameDispRects[i] = new Rect();
            }
            SetAnsText();
            isInitAns = true;
        }
    }

    /// <summary>
    /// 指定された文字術をTextにセットし隠し文字を表示する位置のセッティングを行う
    /// </summary>
    /// <param name="stext"></param> 
    public override void TextEnable(string stext) {
        // Forwards unchanged to the base implementation.
        base.TextEnable(stext);
    }

    /// <summary>
    /// タイマー用関数
    /// </summary>
    private void CountTimer() {
        // Adds frame time only while the window is fully shown and a turn is running, so pop-in
        // and pop-out time is never counted.
        if (guiState == GUI_STATE.ON && this.countTime) {
            ansTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// タイマーのリセット
    /// </summary>
    private void ResetTime() {
        this.ansTimer = 0;
    }

    /// <summary>
    /// 答えセットと「回答済み」のセット
    /// </summary>
    /// <param name="ans"></param>
    override protected void ButtonAction(ANSWER ans) {
        // Records the current player's choice and time, stops the timer and moves on to the next
        // player; isAnsed makes any further press in the same turn do nothing, while the buttons
        // are released either way.
        if (!this.isAnsed) {
            countTime = false;
            playersAnswers[nowPlayerNum] = ans;
            playersAnsTime[nowPlayerNum] = ansTimer;
            nowPlayerNum++;
            quizState = QUIZ_STATE.ANSED;
            this.isAnsed = true;
        }
        ButtonA = false;
        ButtonB = false;
        ButtonC = false;
        ButtonD = false;
    }

    /// <summary>
    /// GUIStyleのセット
    /// </summary>
    private void SetGUIStyle() {
        // Reads custom styles 0 to 7 of MySkin, so the skin needs at least eight, then fits each
        // one through MedicalGameManager.SetStyle.
        this.ansIsThatStyle = MySkin.customStyles[0];
        this.timerStyle = MySkin.customStyles[1];
        this.spdDispStyle = MySkin.customStyles[2];
        this.ansDispStyle = MySkin.customStyles[3];
        this.playerDispStyle = MySkin.customStyles[4];
        this.playerNameDispStyle = MySkin.customStyles[6];
        this.playerNameStyle = MySkin.customStyles[5];
        this.playerDispBackStyle = MySkin.customStyles[7];
        this.timerStyle = MedicalGameManager.SetStyle(this.timerStyle);
        this.playerNameStyle = MedicalGameManager.SetStyle(this.playerNameStyle);
        this.spdDispStyle = MedicalGameManager.SetStyle(this.spdDispStyle);
        this.ansDispStyle = MedicalGameManager.SetStyle(this.ansDispStyle);
        this.playerDispStyle = MedicalGameManager.SetStyle(this.playerDispStyle);
        this.playerDispBackStyle = MedicalGameManager.SetStyle(playerDispBackStyle);
        this.ansIsThatStyle = MedicalGameManager.SetStyle(ansIsThatStyle);
        this.playerNameDispStyle = MedicalGameManager.SetStyle(playerNameDispStyle);
    }
    /// <summary>
    /// Picks the right or wrong mark texture; playerIndex does not affect the result.
    /// </summary>
    Texture SetAnsChecker(bool result, int playerIndex) {
        if (result) {
            return this.TrueAnsTex;
        } else {
            return this.FalseAnsTex;
        }
    }
}
