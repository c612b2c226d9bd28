/*
 * Holds one persistent instance that owns four lists of quiz entries (true/false, four-choice,
 * sort, input). At startup it restores each entry's question count and correct count from a binary
 * file under persistentDataPath; if that file is missing it resets every non-null entry instead.
 * Both the load path and the reset path number the non-null entries 1..N across the lists in that
 * fixed order, skipping null slots. LoadQuizScene turns such a global number back into an index
 * within one list, stores it with an explanation flag in read-once properties, and loads the
 * matching scene additively. Option values on MedicalGameManager are saved to and loaded from a
 * second file.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class QuizDataManager : SingletonMonoBehaviour<QuizDataManager>
{
    /// <summary>
    /// Pending flag written only by LoadQuizScene and handed out once through IsChangeQuizState.
    /// </summary>
    private bool isChangeQuizState = false;
    public List<QuizData> TFDataPrefabs = new List<QuizData>();
    public List<QuizData> FourDataPrefabs = new List<QuizData>();
    public List<QuizData> SortDataPrefabs = new List<QuizData>();
    public List<QuizData> InputDataPrefabs = new List<QuizData>();
    public string SaveFileName = "QuizData";
    public string SaveOptionFileName = "Option";

    /// <summary>
    /// Read-once: the getter returns the pending flag and clears it, so a second read gives false
    /// until LoadQuizScene sets it again.
    /// </summary>
    public bool IsChangeQuizState
    {
        get {
            bool tmp = isChangeQuizState;
            isChangeQuizState = false;
            return tmp;
        }
        //LoadQuizScene(int,QUIZ_TYPE,bool)内で定義されているためここでは定義しない
    }

    /// <summary>
    /// -1 means no quiz has been chosen; QuizManager.SetQuiz picks a random quiz when it reads a
    /// negative value.
    /// </summary>
    private int selectQuizIndex = -1;
    /// <summary>
    /// Also read-once: every get resets the field to -1, so only the first reader sees the index
    /// stored by LoadQuizScene.
    /// </summary>
    public int SelectQuizIndex
    {
        get {
            int tmp = selectQuizIndex;
            selectQuizIndex = -1;
            return tmp;
        }
        set { selectQuizIndex = value; }
    }

    protected override void Awake()
    {
        OnAwakeMustDo();
    }

    /// <summary>
    /// A second copy of this object, for example one created when its scene loads again, destroys
    /// itself before DontDestroyOnLoad, so the loaded counts stay in a single surviving object.
    /// </summary>
    protected override void OnAwakeMustDo()
    {
        if(this != SingletonMonoBehaviour<QuizDataManager>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

	// Use this for initialization
	void Start() {
        // Runs in Start, after Awake has removed any duplicates, so only the kept instance reads
        // the files; a missing option file leaves the MedicalGameManager values as they are.
        LoadData();
        LoadOption();
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}

    /// <summary>
    /// Returns the manager's own list rather than a copy; an unrecognised type returns null.
    /// </summary>
    public List<QuizData> GetQuizList(QUIZ_TYPE type)
    {
        switch(type)
        {
            case QUIZ_TYPE.TRUE_OR_FALSE:
                return TFDataPrefabs;
            case QUIZ_TYPE.FOURSELECT:
                return FourDataPrefabs;
            case QUIZ_TYPE.SORT:
                return SortDataPrefabs;
            case QUIZ_TYPE.INPUT:
                return InputDataPrefabs;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Walks the lists in TF, Four, Sort, Input order, keeping running totals of non-null entries
    /// (count) and null slots (nullnum). It returns the nulls seen by the time count passes number,
    /// or 0 if the lists run out first. Example: TF [A, null, B], Four [X, Y], number 3: TF ends at
    /// count 2 with 1 null, then Y makes count 4 &gt; 3, so the result is 1.
    /// </summary>
    private int NullCount(int number)
    {
        int nullnum = 0;
        int count = 0;
        // The Vector2 carries nullnum in x and count in y between the per-list calls; the casts
        // back to int read those totals out again.
        Vector2 nccResult = new Vector2(nullnum, count);
        nccResult = NullCount(number, TFDataPrefabs, (int)nccResult.y, (int)nccResult.x);
        if (nccResult.y > number)
            return (int)nccResult.x;
        nccResult = NullCount(number, FourDataPrefabs, (int)nccResult.y, (int)nccResult.x);
        if (nccResult.y > number)
            return (int)nccResult.x;
        nccResult = NullCount(number, SortDataPrefabs, (int)nccResult.y, (int)nccResult.x);
        if (nccResult.y > number)
            return (int)nccResult.x;
        nccResult = NullCount(number, InputDataPrefabs, (int)nccResult.y, (int)nccResult.x);
        if (nccResult.y > number)
            return (int)nccResult.x;

        return 0;
    }

    /// <summary>
    /// Continues the running totals through one list and stops at the first non-null entry that
    /// takes count past number, so nulls after that point in the list are not counted.
    /// </summary>
    private Vector2 NullCount(int number, List<QuizData> list, int count, int nullnum)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] == null)
            {
                nullnum += 1;
            }
            else
            {
                count += 1;
                if (count > number)
                {
                    return new Vector2(nullnum, count);
                }
            }
        }
        return new Vector2(nullnum, count);
    }

    /// <summary>
    /// Makes the one-based global number zero-based, adds the nulls that come before it, then
    /// subtracts the full lengths of the lists ahead of type. Example with TF [A, null, B], Four
    /// [X, Y]: number 4 for FOURSELECT becomes 3, NullCount(3) is 1, and 3 - 3 + 1 = 1, which is Y,
    /// matching the number 4 that InitialLoad gives Y.
    /// </summary>
    private int GetIndexByType(int number, QUIZ_TYPE type)
    {
        number--;        //転倒防止用にナンバーからインデックスへ変換
        int nullnum = NullCount(number);
        switch (type)
        {
            case QUIZ_TYPE.TRUE_OR_FALSE:
                return number + nullnum;
            case QUIZ_TYPE.FOURSELECT:
                return number - TFDataPrefabs.Count + nullnum;
            case QUIZ_TYPE.SORT:
                return number - TFDataPrefabs.Count - FourDataPrefabs.Count + nullnum;
            case QUIZ_TYPE.INPUT:
                return number - TFDataPrefabs.Count - FourDataPrefabs.Count - SortDataPrefabs.Count + nullnum;
            default:
                break;
        }
        return number;
    }

    public void LoadQuizScene(int number, QUIZ_TYPE type, bool isexp)
    {
        isChangeQuizState = isexp;
        // With an unrecognised type the turn state still changes, but the switch below loads no
        // scene.
        MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.QUIZ;

        //このままやると多分転倒するときがあったはずなので対策
        selectQuizIndex = GetIndexByType(number, type);
        switch (type)
        {
            case QUIZ_TYPE.TRUE_OR_FALSE:
                Application.LoadLevelAdditive("TorFQuiz");
                break;
            case QUIZ_TYPE.FOURSELECT:
                Application.LoadLevelAdditive("FourSelectionQuiz");
                break;
            case QUIZ_TYPE.SORT:
                Application.LoadLevelAdditive("SortQuiz");
                break;
            case QUIZ_TYPE.INPUT:
                Application.LoadLevelAdditive("InputQuiz");
                break;
            default:
                break;
        }
    }

    public bool SaveData()
    {
        // The path is persistentDataPath and the file name joined by plain concatenation; LoadData
        // builds it the same way, so save and load use the same file.
        return ToSaveMainData(Application.persistentDataPath + SaveFileName);
    }
    public bool SaveOptionData()
    {
        return SaveOptionData(Application.persistentDataPath + SaveOptionFileName);
    }

    private bool ToSaveMainData(string filename)
    {
        return SaveMainData(filename);
    }

    /// <summary>
    /// Layout, in TF, Four, Sort, Input order: an Int32 slot count, then two Int32 per slot
    /// (questions, correct answers). Null slots write 0,0 so positions in the file match list
    /// indices. Example: TF [A(5,3), null] writes 2,5,3,0,0. FileMode.Create replaces any existing
    /// file.
    /// </summary>
    private bool SaveMainData(string filename)
    {
        FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
        BinaryWriter w = new BinaryWriter(fs);
        w.Write(TFDataPrefabs.Count);
        for (int tf = 0; tf < TFDataPrefabs.Count; tf++)
        {
            if (TFDataPrefabs[tf] == null)
            {
                w.Write(0);
                w.Write(0);
                continue;
            }
            w.Write(TFDataPrefabs[tf].NumOfQuestions);
            w.Write(TFDataPrefabs[tf].NumOfCollects);
        }
        w.Write(FourDataPrefabs.Count);
        for (int four = 0; four < FourDataPrefabs.Count; four++)
        {
            if (FourDataPrefabs[four] == null)
            {
                w.Write(0);
                w.Write(0);
                continue;
            }
            w.Write(FourDataPrefabs[four].NumOfQuestions);
            w.Write(FourDataPrefabs[four].NumOfCollects);
        }
        w.Write(SortDataPrefabs.Count);
        for (int sort = 0; sort < SortDataPrefabs.Count; sort++)
        {
            if (SortDataPrefabs[sort] == null)
            {
                w.Write(0);
                w.Write(0);
                continue;
            }
            w.Write(SortDataPrefabs[sort].NumOfQuestions);
            w.Write(SortDataPrefabs[sort].NumOfCollects);
        }
        w.Write(InputDataPrefabs.Count);
        for (int input = 0; input < InputDataPrefabs.Count; input++)
        {
            if (InputDataPrefabs[input] == null)
            {
                w.Write(0);
                w.Write(0);
                continue;
            }
            w.Write(InputDataPrefabs[input].NumOfQuestions);
            w.Write(InputDataPrefabs[input].NumOfCollects);
        }

        // The result depends only on File.Exists after closing; exceptions from opening or writing
        // the stream are not caught here.
        fs.Close();

        if (!File.Exists(filename))
            return false;

        return true;
    }

    /// <summary>
    /// Five floats widened to double, then one bool; InLoadOption reads them back in the same order
    /// and narrows them to float.
    /// </summary>
    private bool SaveOptionData(string filename)
    {
        FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
        BinaryWriter w = new BinaryWriter(fs);
        w.Write((double)MedicalGameManager.BGMVolume);
        w.Write((double)MedicalGameManager.SEVolume);
        w.Write((double)MedicalGameManager.TextSpeed);
        w.Write((double)MedicalGameManager.PlayerSpeed);
        w.Write((double)MedicalGameManager.CPUTurnSpeed);
        w.Write(MedicalGameManager.IsTutorialMode);

        fs.Close();

        if (!File.Exists(filename))
            return false;

        return true;
    }

    private bool LoadData()
    {
        return LoadData(Application.persistentDataPath + SaveFileName);
    }
    /// <summary>
    /// With no save file, every entry is reset and numbered by InitialLoad and false is returned.
    /// </summary>
    private bool LoadData(string filename)
    {
        if (!File.Exists(filename))
        {
            Debug.Log(filename + " not exists.");
            InitialLoad();
            return false;
        }
        return InLoadFile(filename);
    }

    private bool LoadOption()
    {
        return LoadOption(Application.persistentDataPath + SaveOptionFileName);
    }
    /// <summary>
    /// With no option file this only logs and returns false; nothing is reset.
    /// </summary>
    private bool LoadOption(string filename)
    {
        if (!File.Exists(filename))
        {
            Debug.Log(filename + " not exists.");
            return false;
        }
        return InLoadOption(filename);
    }

    /// <summary>
    /// nullnum keeps growing across all four lists, and each list's numbers are offset by the full
    /// Count (nulls included) of the lists before it. Subtracting the nulls seen so far therefore
    /// gives a continuous 1..N over the non-null entries. Example: TF [A, null, B], Four [X] gives
    /// A=1, B=2, and X = 0 - 1 + 1 + 3 = 3.
    /// </summary>
    private void InitialLoad()
    {
        int defaultcount = 0;
        int nullnum = 0;

        for (int i = 0; i < TFDataPrefabs.Count; i++)
        {
            if (TFDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            TFDataPrefabs[i].QuizType = QUIZ_TYPE.TRUE_OR_FALSE;
            TFDataPrefabs[i].NumOfQuestions = defaultcount;
            TFDataPrefabs[i].NumOfCollects = 0;
            TFDataPrefabs[i].QuizNumber = i - nullnum + 1;
        }

        for (int i = 0; i < FourDataPrefabs.Count; i++)
        {
            if (FourDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            FourDataPrefabs[i].QuizType = QUIZ_TYPE.FOURSELECT;
            FourDataPrefabs[i].NumOfQuestions = defaultcount;
            FourDataPrefabs[i].NumOfCollects = 0;
            FourDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count;
        }

        for (int i = 0; i < SortDataPrefabs.Count; i++)
        {
            if (SortDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            SortDataPrefabs[i].QuizType = QUIZ_TYPE.SORT;
            SortDataPrefabs[i].NumOfQuestions = defaultcount;
            SortDataPrefabs[i].NumOfCollects = 0;
            SortDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count + FourDataPrefabs.Count;
        }

        for (int i = 0; i < InputDataPrefabs.Count; i++)
        {
            if (InputDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            InputDataPrefabs[i].QuizType = QUIZ_TYPE.INPUT;
            InputDataPrefabs[i].NumOfQuestions = defaultcount;
            InputDataPrefabs[i].NumOfCollects = 0;
            InputDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count + FourDataPrefabs.Count + SortDataPrefabs.Count;
        }
    }

    /// <summary>
    /// For each list it reads the stored slot count, then loops over the larger of that count and
    /// the current list length. Stored slots beyond the list, and slots whose entry is null, still
    /// consume their two Int32 values. Entries beyond the stored count are reset to 0. The list is
    /// then renumbered, because type and number are not stored in the file. Example: a file with 3
    /// TF slots and a list of 2 reads and discards the third pair.
    /// </summary>
    private bool InLoadFile(string filename)
    {
        FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
        BinaryReader r = new BinaryReader(fs);

        fs.Seek(0, SeekOrigin.Begin);

        int defaultcount = 0;
        int quiznum = r.ReadInt32();
        int compareNum;
        // Shared by all four renumbering passes, exactly as in InitialLoad, so QuizNumber here
        // matches InitialLoad and GetIndexByType.
        int nullnum = 0;
        if (quiznum < TFDataPrefabs.Count)
        {
            compareNum = TFDataPrefabs.Count;
        }
        else
        {
            compareNum = quiznum;
        }
        for (int i = 0; i < compareNum; i++)
        {
            // This branch is only reached when the list is longer than the saved slot count.
            if (i >= quiznum)
            {
                if (TFDataPrefabs[i] == null)
                    continue;

                TFDataPrefabs[i].NumOfQuestions = defaultcount;
                TFDataPrefabs[i].NumOfCollects = 0;
            }
            else
            {
                // Both discard branches must read two values so that the next read lands on the
                // next slot, or on the next list's count.
                if (i >= TFDataPrefabs.Count)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                else if (TFDataPrefabs[i] == null)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }

                TFDataPrefabs[i].NumOfQuestions = r.ReadInt32();
                TFDataPrefabs[i].NumOfCollects = r.ReadInt32();
            }
        }

        // Numbering runs as a separate pass over the whole list, including any entries that were
        // reset above.
        for (int i = 0; i < TFDataPrefabs.Count; i++)
        {
            if (TFDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            TFDataPrefabs[i].QuizType = QUIZ_TYPE.TRUE_OR_FALSE;
            TFDataPrefabs[i].QuizNumber = i - nullnum + 1;
        }


        // The stream is now at the four-choice section's slot count, which is only true because
        // every TF slot consumed exactly two values.
        quiznum = r.ReadInt32();
        if (quiznum < FourDataPrefabs.Count)
        {
            compareNum = FourDataPrefabs.Count;
        }
        else
        {
            compareNum = quiznum;
        }
        for (int i = 0; i < compareNum; i++)
        {
            if (i >= quiznum)
            {
                if (FourDataPrefabs[i] == null)
                    continue;
                FourDataPrefabs[i].NumOfQuestions = defaultcount;
                FourDataPrefabs[i].NumOfCollects = 0;
            }
            else
            {
                if (i >= FourDataPrefabs.Count)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                else if (FourDataPrefabs[i] == null)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                FourDataPrefabs[i].NumOfQuestions = r.ReadInt32();
                FourDataPrefabs[i].NumOfCollects = r.ReadInt32();
            }
        }

        for (int i = 0; i < FourDataPrefabs.Count; i++)
        {
            if (FourDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            FourDataPrefabs[i].QuizType = QUIZ_TYPE.FOURSELECT;
            FourDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count;
        }

        quiznum = r.ReadInt32();
        if (quiznum < SortDataPrefabs.Count)
        {
            compareNum = SortDataPrefabs.Count;
        }
        else
        {
            compareNum = quiznum;
        }
        for (int i = 0; i < compareNum; i++)
        {
            if (i >= quiznum)
            {
                if (SortDataPrefabs[i] == null)
                    continue;
                SortDataPrefabs[i].NumOfQuestions = defaultcount;
                SortDataPrefabs[i].NumOfCollects = 0;
            }
            else
            {
                if (i >= SortDataPrefabs.Count)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                else if (SortDataPrefabs[i] == null)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                SortDataPrefabs[i].NumOfQuestions = r.ReadInt32();
                SortDataPrefabs[i].NumOfCollects = r.ReadInt32();
            }
        }

        for (int i = 0; i < SortDataPrefabs.Count; i++)
        {
            if (SortDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            SortDataPrefabs[i].QuizType = QUIZ_TYPE.SORT;
            SortDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count + FourDataPrefabs.Count;
        }

        quiznum = r.ReadInt32();
        if (quiznum < InputDataPrefabs.Count)
        {
            compareNum = InputDataPrefabs.Count;
        }
        else
        {
            compareNum = quiznum;
        }
        for (int i = 0; i < compareNum; i++)
        {
            if (i >= quiznum)
            {
                if (InputDataPrefabs[i] == null)
                    continue;
                InputDataPrefabs[i].NumOfQuestions = defaultcount;
                InputDataPrefabs[i].NumOfCollects = 0;
            }
            else
            {
                if (i >= InputDataPrefabs.Count)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                else if (InputDataPrefabs[i] == null)
                {
                    int Dmy;
                    Dmy = r.ReadInt32();
                    Dmy = r.ReadInt32();
                    continue;
                }
                InputDataPrefabs[i].NumOfQuestions = r.ReadInt32();
                InputDataPrefabs[i].NumOfCollects = r.ReadInt32();
            }
        }

        for (int i = 0; i < InputDataPrefabs.Count; i++)
        {
            if (InputDataPrefabs[i] == null)
            {
                ++nullnum;
                continue;
            }

            InputDataPrefabs[i].QuizType = QUIZ_TYPE.INPUT;
            InputDataPrefabs[i].QuizNumber = i - nullnum + 1 + TFDataPrefabs.Count + FourDataPrefabs.Count + SortDataPrefabs.Count;
        }

        // A file shorter than the four sections expect makes ReadInt32 throw EndOfStreamException,
        // which nothing here catches.
        fs.Close();
        return true;
    }

    /// <summary>
    /// Reads in exactly the order SaveOptionData writes: five doubles, then a bool.
    /// </summary>
    private bool InLoadOption(string filename)
    {
        FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
        BinaryReader r = new BinaryReader(fs);

        fs.Seek(0, SeekOrigin.Begin);

        MedicalGameManager.BGMVolume = (float)r.ReadDouble();
        MedicalGameManager.SEVolume = (float)r.ReadDouble();
        MedicalGameManager.TextSpeed = (float)r.ReadDouble();
        MedicalGameManager.PlayerSpeed = (float)r.ReadDouble();
        MedicalGameManager.CPUTurnSpeed = (float)r.ReadDouble();
        MedicalGameManager.IsTutorialMode = r.ReadBoolean();

        fs.Close();
        return true;
    }
}
