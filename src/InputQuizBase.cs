/*
 * Runs a fill-in quiz in which the player types one answer per entry of Question_Answers into text
 * fields. Unity's Start, Update and OnGUI hand off to the base class's QuizInitialize, InUpdate
 * and InONGUI. Those call back into the overrides here. The first GUI pass lazily runs Initialize,
 * which sizes the per-field arrays and then derives font scales and screen rects from them. While
 * answers are awaited, touches on the decide button move the quiz to ANSED, where every typed
 * string is checked and a right or wrong effect is spawned. The shared fade value t drives the
 * pop-in and pop-out of every drawn element.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputQuizBase : QuizBase
{
    /// <summary>
    /// Each inner list holds the accepted spellings for one field. Index 0 is the one shown as the
    /// model answer in the explanation, so no inner list may be empty. The outer count fixes the
    /// number of fields, which cannot exceed the six letters in answerNumber.
    /// </summary>
    public List<List<string>> Question_Answers = new List<List<string>>();
    /// <summary>
    /// Text typed into each field, kept in the same order as Question_Answers. Each entry starts as
    /// string.Empty.
    /// </summary>
    private string[] playersAnswers;
    //決定ボタン用のRect
    protected Rect decideButtonRect;
    /// <summary>
    /// Design-space rect; SetInputQuizRect converts it to screen space in decideButtonRect, which
    /// is the rect used for drawing and hit testing.
    /// </summary>
    public Rect DecideButtonRect;
    //インプットフィールドを管理するRect（Aspect対応）
    protected Rect inputFieldRect;
    public Rect InputFieldRect;
    public Rect InputFieldNPRect;
    protected Rect inputFieldLabelRect;
    public Rect InputFieldLabelRect;
    public Rect InputFieldLabelNPRect;
    //ボタンがスケーリングされたサイズ保持用
    protected Rect[] inputFieldRects;
    protected Rect[] inputFieldLabelRects;
    protected Rect[] answerRects;
    protected Rect[] answerLabelRects;
    //A,B,c…の数字達
    private string[] answerNumber = new string[] { "a", "b", "c", "d", "e", "f" };
    //ボタン間の空白
    public float ButtonFloat;
    /// <summary>
    /// Vertical gap added between consecutive field rows in SetInputQuizRect.
    /// </summary>
    public float BlankButton;
    //自動フォントサイズ合わせ用設定納め
    protected float[] textFix;
    //フォント最大数保持
    private int textMax;
    /// <summary>
    /// Copied into textMax by Initialize and passed to GUI.TextField as the maximum input length.
    /// </summary>
    public int TextMax;
    //配列の最大数
    private int maxField;
    /// <summary>
    /// Scale applied to both the answer rects and their font size on the explanation screen, so 0.9
    /// turns a 30 pt style into 27 pt.
    /// </summary>
    public float FixSizeExplain=0.9f;
    //状態取得用
    private bool isDecideButtonPush;
    private bool isSetArray;
    /// <summary>
    /// Makes DrawTextures call Initialize once on the first GUI pass.
    /// </summary>
    private bool isinit;
    protected bool isFixed;

    //ボタン見た目用テクスチャ
    public Texture DecideButtonTex;
    public Texture AnsFieldTex;
    public Texture AnsLabelTex;
    //入っているのがa,b,c…のもの
    private GUIStyle labelStyle;
    //「三つ」のあれ
    private GUIStyle explainLabelStyle;
    //テキストウィンドウにある答えのStyle
    public GUIStyle STStyle;
    //自動フォントサイズ合わせのスタイルを入れる
    protected GUIStyle[] fixStyles;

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

    //初回初期化用関数
    protected override void Initialize()
    {
        //statesを別の変数に
        textMax = TextMax;
        //配列の初期化
        Initialize_StringArr();

        //フォントサイズの自動調整
        SetTextFix();
        //Rect初期化
        SetInputQuizRect();


        base.Initialize();
    }

    protected override void InUpdate()
    {
        // Logs both states on every frame.
        Debug.Log(guiState);
        Debug.Log(quizState);
        switch (guiState)
        {
            case GUI_STATE.IN:
                //IN 状態の制御
                t += Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (t > 1.0f)
                {
                    t = 1.0f;
                    TextEnable();
                    guiState = GUI_STATE.ON;
                }
                // The text sound is started and set to loop on every IN frame. The OUT branch
                // stops the loop.
                if (SingletonMonoBehaviour<SEManager>.Instance)
                {
                    SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);
                    SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,true);
                }
                break;

            case GUI_STATE.ON:
                //ON 状態の制御
                TextUpdate();
                QuizUpdate();
                break;

            case GUI_STATE.OUT:
                //OUT 状態の制御
                t -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (SingletonMonoBehaviour<SEManager>.Instance)
                {
                    SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT, false);
                }
                if (t < 0)
                {
                    t = 0;
                    //解答終了による終了か判断
                    switch (quizState)
                    {
                        case QUIZ_STATE.END:
                            OnDeath();
                            break;

                        case QUIZ_STATE.ANS_WAIT:
                            guiState = GUI_STATE.IN;
                            break;

                        case QUIZ_STATE.ANS_EFFECT:
                            break;
                    }

                }
                break;
        }
    }

    protected override void ANS_WAITUpdate()
    {
        //回答の判定focus
        AnswerQuestion();
        // AnswerQuestion may already have switched quizState to ANSED before the base update runs.
        base.ANS_WAITUpdate();
    }

    protected override void ANSEDUpdate()
    {
        //回答の正誤判定をして、正解・不正解のエフェクトを出す。
        if (CheckAnswer())
        {
            effectObj = Instantiate(TrueEffectPrefab) as GameObject;
            if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
            {
                SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(true);
            }
            DataUpdating(true);
        }
        else
        {
            effectObj = Instantiate(FalseEffectPrefab) as GameObject;
            if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance)
            {
                SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(false);
            }
            DataUpdating(false);
        }
        // Parenting the effect to this object places it in this object's hierarchy.
        effectObj.transform.parent = transform;
        base.ANSEDUpdate();
    }

    protected override void ANS_EFFECTUpdate()
    {
    }


    protected override void EXPLAINUpdate()
    {
        TouchAction();
        // Fits the picture's aspect into the full screen and records the
        // screen-width-to-texture-width ratio in extendScale, so enlarged-picture code can map
        // between the two sizes.
        if (isUsePicture)
        {
            this.extendScaleHistory = 1;
            exqpRect = MedicalGameManager.SetAspectRect(new Rect(0, 0, Screen.width, Screen.height), (float)QuizPicture.width / QuizPicture.height);
            extendScale = exqpRect.width / QuizPicture.width;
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
        // Explain状態の制御

        base.ExplainInONGUI();

        Rect tmpRect = new Rect();

        // Lists each field's model answer, Question_Answers[i][0], with its letter label, using
        // the per-field font styles built by SetTextFix.
        for (int i = 0; i < answerRects.Length; i++)
        {
            tmpRect = RectAnimator(answerRects[i], BUTTON_ANIMATION.DOWN);
            tmpRect = MedicalGameManager.RectTimes(tmpRect, FixSizeExplain, TextAnchor.LowerCenter);
            GUIStyle tmpStyle = new GUIStyle(fixStyles[i]);
            tmpStyle.fontSize =(int) (fixStyles[i].fontSize * FixSizeExplain);
            GUI.DrawTexture(tmpRect, AnsFieldTex);
            GUI.Label(tmpRect, Question_Answers[i][0], tmpStyle);
            tmpRect = RectAnimator(answerLabelRects[i],BUTTON_ANIMATION.DOWN);
            GUI.DrawTexture(tmpRect, AnsLabelTex);
            GUI.Label(tmpRect, answerNumber[i], explainLabelStyle);
        }
        DrawTexturesEXPLAIN();
    }

    protected override void PictureInONGUI()
    {
        DrawTexture_extend();
        base.PictureInONGUI();
    }

    protected void Initialize_StringArr()
    {
        // Guarded so that later calls leave the arrays as they are, even if Question_Answers has
        // since changed size. Must run before SetTextFix and SetInputQuizRect, because both index
        // these arrays by maxField.
        if (!isSetArray)
        {
            //インプットフィールドなどの配列初期化
            maxField = Question_Answers.Count;
            playersAnswers = new string[maxField];
            inputFieldRects = new Rect[maxField];
            inputFieldLabelRects = new Rect[maxField];
            answerRects = new Rect[maxField];
            answerLabelRects = new Rect[maxField];
            fixStyles = new GUIStyle[maxField];
            textFix = new float[maxField];
            for (int i = 0; i < playersAnswers.Length; i++)
            {
                playersAnswers[i] = string.Empty;
                inputFieldRects[i] = new Rect();
                inputFieldLabelRects[i] = new Rect();
                answerRects[i] = new Rect();
                answerLabelRects[i] = new Rect();

            }
            isSetArray = true;
        }
    }

    protected void SetInputQuizRect()
    {
        //フォント設定
        ansIsThatStyle = MySkin.customStyles[0];
        labelStyle = MySkin.customStyles[1];
        explainLabelStyle = MySkin.customStyles[2];
        ansIsThatStyle = MedicalGameManager.SetStyle(ansIsThatStyle);
        labelStyle = MedicalGameManager.SetStyle(labelStyle);
        explainLabelStyle = MedicalGameManager.SetStyle(explainLabelStyle);

        //ボタン配置の調整
        if (isUsePicture)
        {
            inputFieldRect = MedicalGameManager.SetRect(InputFieldRect, mode);
            inputFieldLabelRect = MedicalGameManager.SetRect(InputFieldLabelRect, mode);
            answerRect = MedicalGameManager.SetRect(AnswerRect, mode);
            answerLabelRect = MedicalGameManager.SetRect(AnswerLabelRect, mode);
            ansIsRect = MedicalGameManager.SetRect(AnsIsRect, mode);
            qpRect = MedicalGameManager.SetRect(QPRect, mode);
            qpRect = MedicalGameManager.SetAspectRect(qpRect, (float)QuizPicture.width / QuizPicture.height);
            qpRectExplain = MedicalGameManager.SetRect(QPRectExplain, mode);
            qpRectExplain = MedicalGameManager.SetAspectRect(qpRectExplain, (float)QuizPicture.width / QuizPicture.height);
        }
        else
        {
            //ボタン配置の調整
            inputFieldRect = MedicalGameManager.SetRect(InputFieldNPRect, mode);
            inputFieldLabelRect = MedicalGameManager.SetRect(InputFieldLabelNPRect, mode);
            answerRect = MedicalGameManager.SetRect(AnswerNPRect, mode);
            answerLabelRect = MedicalGameManager.SetRect(AnswerLabelNPRect, mode);
            ansIsRect = MedicalGameManager.SetRect(AnsIsNPRect, mode);
        }
        //四角の小ささ調整
        answerRect = MedicalGameManager.RectTimes(answerRect, 0.8f, TextAnchor.LowerCenter);
        //四角の各調整
        decideButtonRect = MedicalGameManager.SetRect(DecideButtonRect, mode);
        // An aspect of 1.0 makes the letter-label rects square.
        inputFieldLabelRect = MedicalGameManager.SetAspectRect(inputFieldLabelRect, 1.0f);
        answerLabelRect = MedicalGameManager.SetAspectRect(answerLabelRect, 1.0f);
        answerLabelRect = MedicalGameManager.RectTimes(answerLabelRect, 0.8f, TextAnchor.LowerCenter);
        explainEndRect = MedicalGameManager.SetRect(ExplainEndRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
        quizTextBackRect = MedicalGameManager.SetRect(QuizTextBackRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);
        //ボタンの数だけ実行
        Debug.Log("maxfield: " + maxField);
        for (int i = 0; i < maxField; i++)
        {

            // Rows step down by height plus BlankButton and are shifted up by half the height
            // times (count − 1). For example, with y = 100, height = 40, BlankButton = 10 and
            // three fields, the rows start at 60, 110 and 160.
            inputFieldRects[i] = new Rect(inputFieldRect.x, (inputFieldRect.y) + (BlankButton * i) + (inputFieldRect.height * i) - (inputFieldRect.height / 2.0f) * (maxField - 1), inputFieldRect.width, inputFieldRect.height);
            // Centers the letter label vertically within its row: y + (field height − label
            // height) / 2.
            inputFieldLabelRects[i] = new Rect(inputFieldLabelRect.x, inputFieldRects[i].y + (inputFieldRect.height - inputFieldLabelRect.height) / 2f, inputFieldLabelRect.width, inputFieldLabelRect.height);
            answerRects[i] = new Rect(answerRect.x, (answerRect.y) + (BlankButton * i) + (answerRect.height * i) - (inputFieldRect.height / 2.0f) * (maxField - 1), answerRect.width, answerRect.height);
            answerLabelRects[i] = new Rect(answerLabelRect.x, answerRects[i].y + (answerRect.height - answerLabelRect.height) / 2f, answerLabelRect.width, answerLabelRect.height);

        }
    }

    protected void DrawTextures()
    {
        //ボタンを瞬時に反映する関数
        Rect tmpRect = new Rect();
        // In DebugMode, Initialize runs on every GUI pass so that rect edits show up immediately.
        // The array setup and font fixing stay guarded by their flags.
        if (MedicalGameManager.DebugMode)
        {
            Initialize();
        }
        if (!isinit)
        {
            Initialize();
            isinit = true;
        }

        //バック
        tmpRect = MedicalGameManager.RectTimes(backRect, t * (1 + 0.02f * Aninum), TextAnchor.MiddleCenter);
        GUI.DrawTexture(tmpRect, BGTex);

        //解答ボタン
        tmpRect = RectAnimator(decideButtonRect, BUTTON_ANIMATION.UP);
        // While the button is held, it is drawn scaled by ButtonPush as press feedback.
        if (isDecideButtonPush)
        {
            tmpRect = MedicalGameManager.RectTimes(tmpRect, ButtonPush, TextAnchor.MiddleCenter);
        }
        GUI.DrawTexture(tmpRect, DecideButtonTex);
        for (int i = 0; i < maxField; i++)
        {
            //インプットフィールド背景
            tmpRect = RectAnimator(inputFieldRects[i],BUTTON_ANIMATION.UP);
            GUI.DrawTexture(tmpRect, AnsFieldTex);
            // Text fields are not drawn during the PICTURE state, so the picture view shows the
            // typed answers only through DrawTexture_extend.
            if (quizState != QUIZ_STATE.PICTURE)
            {
                playersAnswers[i] = GUI.TextField(tmpRect, playersAnswers[i],textMax, STStyle);
                // For an empty field, a hint label is drawn at 60% of the current fade alpha, and
                // the alpha is then restored to t so that later drawing is unaffected.
                if (playersAnswers[i] == string.Empty && guiState != GUI_STATE.OUT)
                {
                    GUI.color = new Color(1, 1, 1, t * 0.6f);
                    GUI.Label(tmpRect, "タップで答えを入力", STStyle);
                    GUI.color = new Color(1, 1, 1, t);
                }
            }
            //アルファベットラベル背景
            tmpRect = RectAnimator(inputFieldLabelRects[i], BUTTON_ANIMATION.UP);
            GUI.DrawTexture(tmpRect, AnsLabelTex);
            //アルファベットラベル
            GUI.Label(tmpRect, answerNumber[i], labelStyle);

        }

        //画像
        if (isUsePicture)
        {
            tmpRect = RectAnimator(qpRect, BUTTON_ANIMATION.RIGHT);
            GUI.DrawTexture(tmpRect, QuizPicture);
        }
        switch (guiState)
        {
            case GUI_STATE.IN:
                break;

            case GUI_STATE.ON:
                // Only the first length characters of the question are shown, so the text appears
                // progressively as length grows.
                GUI.Label(textRect, mText.Substring(0, (int)length), QTStyle);
                break;

            case GUI_STATE.OUT:
                break;
        }
    }

    protected void DrawTexture_extend()
    {

        for (int i = 0; i < playersAnswers.Length; i++)
        {
            // Draws the typed answers as plain labels that cannot be edited.
            GUI.Label(inputFieldRects[i], string.Empty + playersAnswers[i], STStyle);
        }
    }

    void AnswerQuestion()
    {
        //タップ確認
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 tPoint = touch.position;

            // Touch positions have their origin at the bottom left, while GUI rects use the top
            // left, so y is flipped before hit testing.
            tPoint.y = Screen.height - tPoint.y;
            //決定ボタン
            if (isInRectangle(tPoint, decideButtonRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    isDecideButtonPush = true;
                }
                else if (touch.phase == TouchPhase.Ended && isDecideButtonPush)
                {
                    quizState = QUIZ_STATE.ANSED;
                    isDecideButtonPush = false;
                }

            }
            //他の場所が触られたら
            else
            {
                // A touch anywhere else cancels a pending press, so the release alone never
                // submits.
                isDecideButtonPush = false;
            }
        }
    }

    protected bool CheckAnswer()
    {
        bool b = true;
        bool[] isRightArr = new bool[playersAnswers.Length];

        for (int i = 0; i < playersAnswers.Length; i++)
        {
            // Matching uses List.Contains, which compares whole strings exactly and is
            // case-sensitive. For example, with answers {"heart", "Heart"}, typing "heart" is
            // accepted but "HEART" is not.
            if (Question_Answers[i].Contains(playersAnswers[i]))
            {
                isRightArr[i] = true;
            }
        }
        // The result is true only if every field matched. With zero fields it is trivially true.
        for (int i = 0; i < playersAnswers.Length; i++)
        {
            if (!isRightArr[i])
            {
                b = false;
            }
        }
        return b;
    }



    protected void SetTextFix()
    {
        if (!isFixed)
        {
            for (int i = 0; i < maxField; i++)
            {
                // Answers shorter than the FixTextLength[0] threshold take the scale FixSize[0].
                if (Question_Answers[i][0].Length < FixTextLength[0])
                {
                    textFix[i] = FixSize[0];
                }

                // Each field gets its own copy of STStyle, so scaling one field's font leaves the
                // shared style and the other fields unchanged.
                fixStyles[i] = new GUIStyle(STStyle);
                fixStyles[i].fontSize = (int)(STStyle.fontSize * textFix[i]);
            }
            isFixed = true;
        }
    }
}
