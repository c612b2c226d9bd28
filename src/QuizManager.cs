/*
 * Fills the quiz component on the parent object from the text asset of one QuizData. When a
 * QuizDataManager exists, Awake copies its list for DebugQT; SetQuiz then takes the index left by
 * LoadQuizScene, or a random one, and parses that quiz's lines. The text is a line-based tag
 * format: q/qe and e/ee enclose question and explanation text, qs/es/ss give font-size scales, and
 * a and s introduce answers and choices whose layout depends on DebugQT. UseQuizIndex builds a set
 * of distinct indices that starts with the chosen quiz.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuizManager : MonoBehaviour
{
    // Resources以下のファイル形式は.txt
    public QUIZ_TYPE DebugQT;
    public int DebugID;
    /// <summary>
    /// Cleared in Start and set on the first Update, so it only marks that one frame has run.
    /// </summary>
    public bool isInit = false;

    public GUISkin BaseSkin;
    /// <summary>
    /// Index into BaseSkin.customStyles, as are ExplainStyleID and OtherStyleID.
    /// </summary>
    public int QuestionStyleID;
    GUIStyle questionStyle;

    public int ExplainStyleID;
    GUIStyle explainStyle;

    public int OtherStyleID;
    GUIStyle otherStyle;

    /// <summary>
    /// The current quiz text split into lines; SetQuiz(int) steps through it with a shared index.
    /// </summary>
    string[] textArray;
    public List<QuizData> QuizDatas = new List<QuizData>();
    /// <summary>
    /// Index of the quiz shown by SetQuiz(); UseQuizIndex always puts it first.
    /// </summary>
    public int firstId;

    // Use this for initialization
    void Awake()
    {
        // Without a manager, for example when this scene runs on its own, the list assigned in the
        // inspector is used unchanged.
        if (SingletonMonoBehaviour<QuizDataManager>.Instance)
        {
            QuizDatas.Clear();
            for (int i = 0; i < SingletonMonoBehaviour<QuizDataManager>.Instance.GetQuizList(DebugQT).Count; ++i)
            {
                QuizDatas.Add(SingletonMonoBehaviour<QuizDataManager>.Instance.GetQuizList(DebugQT)[i]);
            }
        }
        // Called from Awake so the parent's quiz fields are set before Start runs on objects in
        // the loaded scene.
        SetQuiz();
    }

    // Use this for initialization
    void Start()
    {
        isInit = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isInit)
        {
            isInit = true;
        }
    }

    /// <summary>
    /// Slot 0 is firstId, and each later slot redraws until CheckSame finds no earlier match, so
    /// all n values are distinct. n must be at least 1 (n = 0 fails at arr[0]) and at most
    /// QuizDatas.Count, or the redraw loop never ends. Example: Count 3, firstId 2, n 2 gives [2,
    /// 0] or [2, 1].
    /// </summary>
    public int[] UseQuizIndex(int n)
    {
        int[] arr = new int[n];
        arr[0] = firstId;
        if (n != 1)
        {
            for (int i = 1; i < n; ++i)
            {
                arr[i] = Random.Range(0, QuizDatas.Count);
                while (CheckSame(arr, i))
                {
                    arr[i] = Random.Range(0, QuizDatas.Count);
                }
            }
        }

        return arr;
    }

    /// <summary>
    /// True when arr[x] equals any of arr[0..x-1]; x = 0 always gives false.
    /// </summary>
    public bool CheckSame(int[] arr, int x)
    {
        bool isSame = false;
        if (x != 0)
        {
            for (int i = 0; i < x; ++i)
            {
                if (arr[i] == arr[x])
                {
                    isSame = true;
                }
            }
        }

        return isSame;
    }

    public void SetQuiz(int index)
    {
        // The parent object must carry a QuizBase component; the picture is copied only when the
        // entry uses one.
        transform.parent.GetComponent<QuizBase>().isUsePicture = QuizDatas[index].IsUsePict;
        if(QuizDatas[index].IsUsePict)
        {
            transform.parent.GetComponent<QuizBase>().QuizPicture = QuizDatas[index].Picture;
        }

        char[] separators;
        // CRLF text is split on both characters with empty entries removed, which also drops blank
        // lines. LF-only text keeps blank lines as empty strings. Example: "q\r\nHi\r\nqe" becomes
        // ["q","Hi","qe"].
        if (QuizDatas[index].TextData.text.IndexOf("\r\n") >= 0)
        {
            separators = new char[] { '\r', '\n' };
            textArray = QuizDatas[index].TextData.text.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            textArray = QuizDatas[index].TextData.text.Split(new char[] { '\n' });
        }
        // Scales default to 1 and are applied when a block's style is built, so a qs, es or ss
        // line must come before the block it scales. Example: font size 20 with "1.5" becomes 30.
        float QTSe = 1, ETSe = 1, OTSe = 1;
        Debug.Log(textArray.Length);
        // Reset on every call, so text with no e block leaves the explanation empty.
        transform.parent.GetComponent<QuizBase>().ExplainText = string.Empty;
        transform.parent.GetComponent<QuizBase>().QuestionText = "なし";
        for (int i = 0; i < textArray.Length; ++i)
        {
            if (textArray[i].Equals("qs", System.StringComparison.OrdinalIgnoreCase))
            {
                Debug.Log("ContextMenu");
                ++i;
                // float.Parse uses the current culture, so the decimal separator follows the
                // device settings.
                QTSe = float.Parse(textArray[i]);
            }
            else if (textArray[i].Equals("q", System.StringComparison.OrdinalIgnoreCase))
            {
                // Collects the lines up to qe, joined with "\n"; without qe it runs to the end of
                // the text. i is left on the qe line, which matches no tag in the switch below.
                ++i;
                string newText = string.Empty;
                if(i < textArray.Length)
                 while (!textArray[i].Equals("qe", System.StringComparison.OrdinalIgnoreCase))
                {
                    newText += textArray[i];
                    ++i;
                        if (i >= textArray.Length)
                            break;
                        if(!textArray[i].Equals("qe", System.StringComparison.OrdinalIgnoreCase))
                        {
                            newText += "\n";
                        }
                }
                transform.parent.GetComponent<QuizBase>().QuestionText = newText;
                questionStyle = MedicalGameManager.SetStyle(BaseSkin.customStyles[QuestionStyleID]);
                questionStyle.fontSize = (int)(questionStyle.fontSize * QTSe);
                transform.parent.GetComponent<QuizBase>().QTStyle = questionStyle;
            }
            else if (textArray[i].Equals("ss", System.StringComparison.OrdinalIgnoreCase))
            {
                ++i;
                OTSe = float.Parse(textArray[i]);
            }
            else if (textArray[i].Equals("es", System.StringComparison.OrdinalIgnoreCase))
            {
                ++i;
                ETSe = float.Parse(textArray[i]);
            }
            else if (textArray[i].Equals("e", System.StringComparison.OrdinalIgnoreCase))
            {
                ++i;
                string newText = string.Empty;
                if(i < textArray.Length)
                 while (!textArray[i].Equals("ee", System.StringComparison.OrdinalIgnoreCase))
                {
                    newText += textArray[i];
                    ++i;
                        if (i >= textArray.Length)
                            break;
                        if (!textArray[i].Equals("ee", System.StringComparison.OrdinalIgnoreCase))
                        {
                            newText += "\n";
                        }
                }
                transform.parent.GetComponent<QuizBase>().ExplainText = newText;
                explainStyle = MedicalGameManager.SetStyle(BaseSkin.customStyles[ExplainStyleID]);
                explainStyle.fontSize = (int)(explainStyle.fontSize * ETSe);
                transform.parent.GetComponent<QuizBase>().ETStyle = explainStyle;
            }
            // A block that ran to the end of the file leaves no line to check.
            if (i >= textArray.Length)
                break;
            // Answer and choice tags are checked on the line the chain above left i on. After the
            // chain, i is on the last line it consumed, or unchanged if nothing matched.
            switch (DebugQT)
            {
                case QUIZ_TYPE.FOURSELECT:
                    if (textArray[i].Equals("a", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        // The answer is one-based in the text and stored zero-based: "2" becomes
                        // ANSWER value 1.
                        transform.parent.GetComponent<FourSelectionQuizBase>().Question_Answer = (FourSelectionQuizBase.ANSWER)(int.Parse(textArray[i]) - 1);
                    }
                    if (textArray[i].Equals("s", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        transform.parent.GetComponent<FourSelectionQuizBase>().SelectsText = new string[4];
                        for (int j = 0; j < 4; ++j)
                        {
                            transform.parent.GetComponent<FourSelectionQuizBase>().SelectsText[j] = textArray[(i + j)];
                        }
                        // The choices take four lines; i += 3 leaves i on the fourth one and the
                        // loop's ++i moves past it.
                        i += 3;

                        otherStyle = MedicalGameManager.SetStyle(BaseSkin.customStyles[OtherStyleID]);
                        otherStyle.fontSize = (int)(otherStyle.fontSize * OTSe);
                        transform.parent.GetComponent<FourSelectionQuizBase>().STStyle = otherStyle;
                    }
                    break;

                case QUIZ_TYPE.TRUE_OR_FALSE:
                    if (textArray[i].Equals("a", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        // Accepts half-width or full-width t/f; any other value leaves
                        // Question_Answer unchanged.
                        if (textArray[i].Equals("t", System.StringComparison.OrdinalIgnoreCase) ||
                            textArray[i].Equals("ｔ", System.StringComparison.OrdinalIgnoreCase))
                        {
                            transform.parent.GetComponent<TorFQuizBase>().Question_Answer = true;
                        }
                        else if (textArray[i].Equals("f", System.StringComparison.OrdinalIgnoreCase) ||
                            textArray[i].Equals("ｆ", System.StringComparison.OrdinalIgnoreCase))
                        {
                            transform.parent.GetComponent<TorFQuizBase>().Question_Answer = false;
                        }
                    }
                    break;

                case QUIZ_TYPE.SORT:
                    if (textArray[i].Equals("a", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        // Four one-based positions on the following lines, stored zero-based.
                        transform.parent.GetComponent<SortQuizBase>().Question_Answers = new int[4];
                        for (int j = 0; j < 4; ++j)
                        {
                            transform.parent.GetComponent<SortQuizBase>().Question_Answers[j] = int.Parse(textArray[i + j] ) - 1;
                        }
                        i += 3;
                    }
                    if (textArray[i].Equals("s", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        transform.parent.GetComponent<SortQuizBase>().SelectsText = new string[4];
                        for (int j = 0; j < 4; ++j)
                        {
                            transform.parent.GetComponent<SortQuizBase>().SelectsText[j] = textArray[(i + j)];
                        }
                        i += 3;

                        otherStyle = MedicalGameManager.SetStyle(BaseSkin.customStyles[OtherStyleID]);
                        otherStyle.fontSize = (int)(otherStyle.fontSize * OTSe);
                        transform.parent.GetComponent<SortQuizBase>().STStyle = otherStyle;
                    }
                    break;

                case QUIZ_TYPE.INPUT:
                    if (textArray[i].Equals("a", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ++i;
                        // Layout: a count of answers, then for each answer a count of accepted
                        // strings followed by those strings. Example: a,2,1,x,2,y,z adds [x] and
                        // [y,z], leaving i on z. Entries are appended to Question_Answers without
                        // clearing it first.
                        int anscount = int.Parse(textArray[i]);
                        int stringcount = 0;
                        for (int j = 0; j < anscount; ++j)
                        {
                            ++i;
                            List<string> newList = new List<string>();
                            stringcount = int.Parse(textArray[i]);
                            for (int k = 1; k <= stringcount; ++k)
                            {
                                newList.Add(textArray[i + k]);
                            }
                            transform.parent.GetComponent<InputQuizBase>().Question_Answers.Add(newList);
                            i += stringcount;
                        }

                        otherStyle = MedicalGameManager.SetStyle(BaseSkin.customStyles[OtherStyleID]);
                        otherStyle.fontSize = (int)(otherStyle.fontSize * OTSe);
                        transform.parent.GetComponent<InputQuizBase>().STStyle = otherStyle;
                    }
                    break;

                default:
                    break;
            }
        }
    }

    public void SetQuiz()
    {
        // Random.Range with ints excludes the upper bound, so this gives 0..Count-1. An empty list
        // gives 0, and SetQuiz(0) then fails on the list access.
        int randIndex = Random.Range(0, QuizDatas.Count);
        if (SingletonMonoBehaviour<QuizDataManager>.Instance)
        {
            // Reading the property clears it, so a later SetQuiz() call on this quiz falls back to
            // a random pick.
            int useIndex = SingletonMonoBehaviour<QuizDataManager>.Instance.SelectQuizIndex;
            if (useIndex >= 0)
            {
                randIndex = useIndex;
            }
        }
        firstId = randIndex;
        SetQuiz(randIndex);
    }
}
