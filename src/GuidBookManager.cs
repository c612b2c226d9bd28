/*
 * Runs a scrollable guide list of quiz records, with a side menu for sorting, type filters and a
 * back button, plus a scroll track on the right. SortDataList rebuilds gbDataList from the enabled
 * QuizDataManager lists, orders it, clamps scroleValue and calls InitialInstance. InitialInstance
 * creates child prefabs only for the rows that overlap the screen. Each frame Update drives the
 * slide-in and slide-out states, InstanceObj adds or drops edge rows as scroleValue changes, and
 * TouchAction or ScroleValueInterPorate moves scroleValue. ChildRectSetter and AlwaysRectSet turn
 * scroleValue into pixel positions, and OnGUI draws from the rects they leave behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuidBookManager : TitleBase 
{
    /// <summary>
    /// Each clone must carry a GuidBookChild component, since ChildInitialize and ChildRectSetter
    /// fetch it with GetComponent.
    /// </summary>
    public GameObject ScroleChildPrefab;
	/// <summary>
	/// Passed to MedicalGameManager.SetAspectRect when RectSetter sizes the side menu.
	/// </summary>
	public float MenuAspect = 0.3f;

    public Texture MenuBaseTex;
    /// <summary>
    /// Indexed by the integer value of SORT_TYPE; OnGUI skips the label when the array is too short
    /// for the current mode.
    /// </summary>
    public Texture[] SortKindTex;
    public Texture TFTex;
    public Texture FourTex;
    public Texture SortTex;
    public Texture InputTex;
    public Texture BackButtonTex;
    public Texture BackOffButtonTex;
    public Texture ScroleLineTex;
    public Texture ScroleBallTex;
    /// <summary>
    /// Indexed by the integer value of each record's QuizType in ChildInitialize, so it needs an
    /// entry for every type that appears in the data.
    /// </summary>
    public Texture[] QuizTypeTex;

    /// <summary>
    /// These menu rects are percentages of menuBaseRect: x 10 on a 300-pixel-wide menu means 30
    /// pixels from its left edge.
    /// </summary>
    public Rect SortKindRect;
    public Rect TFRect;
    public Rect FourRect;
    public Rect SortRect;
    public Rect InputRect;
    public Rect BackButtonRect;
    public Rect ScroleLineRect;
    /// <summary>
    /// Percentages of the scroll track; only the width sets the ball's size, because AlwaysRectSet
    /// makes the ball square.
    /// </summary>
    public Rect ScroleBallRect;

    /// <summary>
    /// Passed to SetAspectRect to size each row; the resulting height is the row pitch for all
    /// scroll and index math.
    /// </summary>
    public float ScroleChildAspect;

    private Rect menuBaseRect;
    private Rect scroleLineRect;

    /// <summary>
    /// Row rect shared by all rows. ChildRectSetter rewrites its y for each child, while its x,
    /// width and height also bound the list's touch area and size the scroll range.
    /// </summary>
    private Rect childBaseRect;

    private Rect sortKindRect;
    private Rect tfRect;
    private Rect fourRect;
    private Rect sortRect;
    private Rect inputRect;
    private Rect backButtonRect;
    private Rect scroleBallRect;

    /// <summary>
    /// Type filters: when false, that QuizDataManager list is left out of gbDataList and its menu
    /// button is drawn faded.
    /// </summary>
    private bool tfBool;
    private bool fourBool;
    private bool sortBool;
    private bool inputBool;

    private bool isPushBack;
    /// <summary>
    /// True while the current drag started on the scroll ball, so finger movement drives the ball
    /// rather than the list.
    /// </summary>
    private bool isPushScrole;
    
    /// <summary>
    /// Touch position in GUI coordinates from the previous frame of the drag; resetting it after
    /// each move makes every delta per-frame.
    /// </summary>
    private Vector2 iniTouchPos;

    /// <summary>
    /// Instantiated rows, where childrenObj[k] shows gbDataList[startIndex + k]; InstanceObj
    /// rebuilds them all when their count stops matching the index range.
    /// </summary>
    private List<GameObject> childrenObj = new List<GameObject>();

    /// <summary>
    /// COUNT is not a mode but the wrap point when the sort button cycles.
    /// </summary>
    private enum SORT_TYPE
    {
        NUMBER = 0,
        NUM_QUIZ,
        NUM_COLLECT,
        COUNT
    };

    private SORT_TYPE sortType;

    /// <summary>
    /// Pixel offset of the list's top: 0 shows the first row and ScroleValueMax shows the last.
    /// Drags can push it below 0 or past the max, and ScroleValueInterPorate pulls it back.
    /// </summary>
    private float scroleValue;

    /// <summary>
    /// Data indices of the first and last instantiated rows.
    /// </summary>
    private int startIndex;
    /// <summary>
    /// startMaxIndex is the greatest first row, reached when scrolled to the end. endMinIndex is
    /// the last row visible at scroleValue 0, so the window never shrinks below one screen.
    /// </summary>
    private int startMaxIndex;
    private int endIndex;
    private int endMinIndex;

    private List<QuizData> gbDataList = new List<QuizData>();

	protected override void Awake ()
	{
        base.Awake();
	}

	// Use this for initialization
	void Start () 
    {
        // Starts sorted by number, with all four types shown and the list at the top. RectSetter
        // runs before SortDataList so childBaseRect has a row height before InitialInstance
        // divides scroleValue by it.
        sortType = SORT_TYPE.NUMBER;

        tfBool = true;
        fourBool = true;
        sortBool = true;
        inputBool = true;

        scroleValue = 0;

        startIndex = 0;

        guiState = GUI_STATE.OUT;

        RectSetter();

        SortDataList();
	}
	
	// Update is called once per frame
	void Update () 
    {
        Debug.Log(MedicalGameManager.TurnState);
        // The panel slides in when MedicalGameManager.CheckTurnState(NotWorkTurnState) turns true,
        // and slides out as soon as it turns false.
        if (guiState == GUI_STATE.OUT && 
            MedicalGameManager.CheckTurnState(NotWorkTurnState))
        {
            guiState = GUI_STATE.IN;
        }

        // A QUIZ_RANKING state is replaced by NotWorkTurnState[0] before the visibility check
        // below.
        if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ_RANKING)
        {
            MedicalGameManager.TurnState = NotWorkTurnState[0];
        }

        if(!MedicalGameManager.CheckTurnState(NotWorkTurnState))
        {
            guiState = GUI_STATE.OUT;
        }

		// Row instances follow scroleValue in every state, not only while the panel is
		// interactive.
		InstanceObj ();

		switch (guiState) 
		{
            case GUI_STATE.IN:
				// On the first frame of sliding in, the animation starts and the list is rebuilt,
				// so changes made while hidden show up. Once Aninum reaches 1 it is clamped and
				// the panel becomes interactive.
				if (animator && Aninum == 0)
				{
					animator.SetBool ("PLAY", true);
                    SortDataList();
				}
				
				if (Aninum >= 1) 
				{
					Aninum = 1;
					guiState = GUI_STATE.ON;
				}

                RectSetter();
			break;

			case GUI_STATE.ON:

                // While a global event runs, touches, spring-back and layout all pause.
                if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)
                {
                    return;
                }

                // Spring-back only runs with no finger down, so a held overscroll stays where the
                // finger put it.
                if (!TouchAction())
                {
                    ScroleValueInterPorate();
                }
                AlwaysRectSet();

			break;
			case GUI_STATE.OUT:
				// Sliding out clears the animation flag, and layout keeps following the animated
				// rects until Aninum settles at 0.
				if (animator && Aninum == 1) 
                {
					animator.SetBool ("PLAY", false);
				}
				
				if (Aninum <= 0) 
				{
					Aninum = 0;
                }
                RectSetter();
			break;
		}
	}
    void OnGUI()
    {
        // Faded items use an alpha tied to Aninum so they fade with the slide.
        GUI.depth = -2;

        Color color = new Color(1, 1, 1, 1);

        GUI.color = color;

        GUI.DrawTexture(menuBaseRect, MenuBaseTex);

        if (SortKindTex.Length > (int)sortType)
        {
            GUI.DrawTexture(sortKindRect, SortKindTex[(int)sortType]);
        }


        Rect e = new Rect();

        // The loop index picks a toggle: 0 TF, 1 four, 2 sort, 3 input. Disabled toggles are drawn
        // at half of Aninum's alpha.
        for (int i = 0; i < 4; i++)
        {
            bool b = true;
            Texture tex = null;
            switch (i)
            {
                case 0:
                    {
                        b = tfBool;
                        e = tfRect;
                        tex = TFTex;
                        break;
                    }
                case 1:
                    {
                        b = fourBool;
                        e = fourRect;
                        tex = FourTex;
                        break;
                    }
                case 2:
                    {
                        b = sortBool;
                        e = sortRect;
                        tex = SortTex;
                        break;
                    }
                case 3:
                    {
                        b = inputBool;
                        e = inputRect;
                        tex = InputTex;
                        break;
                    }
            }

            if (!b)
            {
                GUI.color = new Color(1, 1, 1, Aninum * 0.5f);
            }
            GUI.DrawTexture(e, tex);
            GUI.color = color;
        }

        if (isPushBack)
        {
            GUI.DrawTexture(backButtonRect, BackOffButtonTex);
        }
        else
        {
            GUI.DrawTexture(backButtonRect, BackButtonTex);
        }

        // With nothing to scroll, the track is faded and the ball is hidden.
        if (ScroleValueMax() <= 0)
        {
            GUI.color = new Color(1, 1, 1, 0.5f * Aninum);
        }
        GUI.DrawTexture(scroleLineRect, ScroleLineTex);
        GUI.color = color;
        if (ScroleValueMax() > 0)
        {
            GUI.DrawTexture(scroleBallRect, ScroleBallTex);
        }

    }
    /// <summary>
    /// Handles only the first touch, and returns true whenever any finger is down, which keeps
    /// Update from running spring-back. Buttons react on TouchPhase.Began, except the back button,
    /// which fires on Ended if the finger is still on it.
    /// </summary>
    private bool TouchAction()
    {
        if (Input.touchCount == 0)
        {
            return false;
        }

        const int minmax = 1;

        for (int i = 0; i < minmax; i++)
        {
            Touch touch = Input.GetTouch(i);

            Vector2 nowTouchPos = touch.position;

            // Unity touch y counts up from the bottom; flipping it matches GUI rects, whose y
            // counts down from the top.
            nowTouchPos.y = Screen.height - nowTouchPos.y;

            // A drag is measured from where its touch began, wherever that was.
            if (touch.phase == TouchPhase.Began)
            {
                iniTouchPos = nowTouchPos;
            }

            // The list's hit area is the row column's x and width over the full screen height.
            Rect r = new Rect(childBaseRect.x, backBaseRect.y,
                            childBaseRect.width, backBaseRect.height);

            if (isInRectangle(nowTouchPos, r))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    iniTouchPos = nowTouchPos;
                    isPushScrole = false;
                }
            }
            else if (isInRectangle(nowTouchPos, scroleBallRect) && ScroleValueMax() > 0f)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    iniTouchPos = nowTouchPos;
                    isPushScrole = true;
                }
            }
            else if (isInRectangle(nowTouchPos, sortKindRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Cycles NUMBER, NUM_QUIZ and NUM_COLLECT, then wraps at COUNT back to NUMBER.
                    sortType++;

                    if (sortType == SORT_TYPE.COUNT)
                    {
                        sortType = SORT_TYPE.NUMBER;
                    }
                    SortDataList();
                }
            }
            else if (isInRectangle(nowTouchPos, tfRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    tfBool = !tfBool;

                    SortDataList();
                }
            }
            else if (isInRectangle(nowTouchPos, fourRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    fourBool = !fourBool;

                    SortDataList();
                }
            }
            else if (isInRectangle(nowTouchPos, sortRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    sortBool = !sortBool;

                    SortDataList();
                }
            }
            else if (isInRectangle(nowTouchPos, inputRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    inputBool = !inputBool;

                    SortDataList();
                }
            }
            else if (isInRectangle(nowTouchPos, backButtonRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    isPushBack = true;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    isPushBack = false;
                    BackButtonAction();
                }

            }
            // Sliding off the back button cancels its press, so lifting the finger elsewhere does
            // nothing.
            if (!isInRectangle(nowTouchPos, backButtonRect))
            {
                isPushBack = false;
            }

            // Drags only scroll while the finger is outside the side menu.
            if(!isInRectangle(nowTouchPos, menuBaseRect))
            {

                if (touch.phase == TouchPhase.Moved && !isPushScrole)
                {
                    // Moving the finger up by 30 pixels adds 30 to scroleValue and reveals later
                    // rows. While already overscrolled, the same move adds only 10, which gives
                    // resistance at the ends.
                    if (scroleValue < 0 || scroleValue > ScroleValueMax())
                    {
                        scroleValue += (iniTouchPos.y - nowTouchPos.y) / 3;
                       
                    }
                    else
                    {
                        scroleValue += (iniTouchPos.y - nowTouchPos.y);
                    }
                    iniTouchPos = nowTouchPos;
                }
                else if (touch.phase == TouchPhase.Moved && isPushScrole)
                {
                    // The ball follows the finger, and its offset along the track maps back
                    // linearly. With track y 100, height 500, ball 50 and max 1000, ball y 325
                    // gives 225 × 1000 / 450 = 500. AlwaysRectSet then places the ball again from
                    // scroleValue.
                    scroleBallRect.y -= iniTouchPos.y - nowTouchPos.y;

                    scroleValue = (scroleBallRect.y - scroleLineRect.y) * ScroleValueMax() / 
                                    (scroleLineRect.height - scroleBallRect.width);
                    iniTouchPos = nowTouchPos;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Plays the cancel sound when an SEManager exists, returns the game to TITLE and starts
    /// sliding this panel out.
    /// </summary>
    private void BackButtonAction()
    {
        if (SingletonMonoBehaviour<SEManager>.Instance)
        {
            SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL); 
        }
        MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.TITLE;
        guiState = GUI_STATE.OUT;

    }
    /// <summary>
    /// Rebuilds gbDataList from scratch in the order TF, four, sort, input, taking only enabled
    /// types; NUMBER keeps that order.
    /// </summary>
    private void SortDataList()
    {
        gbDataList.Clear();


        if (tfBool)
        {
            DataAdd(SingletonMonoBehaviour<QuizDataManager>.Instance.TFDataPrefabs);
        }
        if (fourBool)
        {
            DataAdd(SingletonMonoBehaviour<QuizDataManager>.Instance.FourDataPrefabs);
        }
        if (sortBool)
        {
            DataAdd(SingletonMonoBehaviour<QuizDataManager>.Instance.SortDataPrefabs);
        }
        if (inputBool)
        {
            DataAdd(SingletonMonoBehaviour<QuizDataManager>.Instance.InputDataPrefabs);
        }

        switch (sortType)
        {
        case SORT_TYPE.NUMBER:
            break;
            // Records with at least one question come first, by NumOfQuestions descending, then
            // NumOfCollects descending, then QuizNumber ascending. Records with no questions
            // follow, by QuizNumber.
            case SORT_TYPE.NUM_QUIZ:

                gbDataList.Sort((d1, d2) => {

                    if(d1.NumOfQuestions != 0)
                    {
                        return (d2.NumOfQuestions == d1.NumOfQuestions ?
                            (d2.NumOfCollects == d1.NumOfCollects ?
                            d1.QuizNumber.CompareTo(d2.QuizNumber) :
                                d2.NumOfCollects.CompareTo(d1.NumOfCollects)) :
                            d2.NumOfQuestions.CompareTo(d1.NumOfQuestions)) ;
                    }
                    else
                    {
                        return (d2.NumOfQuestions == 0 ?
                                d1.QuizNumber.CompareTo(d2.QuizNumber) : 1);
                    }

                });
            break;
            // Records with questions are ordered by GetPerOfCollect descending, with ties broken
            // by NumOfQuestions descending and then QuizNumber. So 3/4 comes before 1/2, and 2/4
            // before 1/2 at equal 0.5. Records with no questions go last, even after records at
            // ratio 0.
            case SORT_TYPE.NUM_COLLECT:

                gbDataList.Sort((d1, d2) =>  {

                    if(d1.NumOfQuestions != 0)
                    {
                        if(GetPerOfCollect(d2) == GetPerOfCollect(d1))
                        {
                            return d2.NumOfQuestions == d1.NumOfQuestions ? 
                                d1.QuizNumber.CompareTo(d2.QuizNumber ):
                                d2.NumOfQuestions.CompareTo(d1.NumOfQuestions);
                        }
                        else
                        {
                            return GetPerOfCollect(d2).CompareTo(GetPerOfCollect(d1));
                        }
                    }
                    else
                    {
                        return (d2.NumOfQuestions == 0 ? 
                                    d1.QuizNumber.CompareTo(d2.QuizNumber) : 1); 
                    }
                });
            break;
        default:break;
        }

        // Clamps scroleValue into the new range. A list that fits on screen (negative max) snaps
        // to 0, and a list now too short for the old offset snaps to its max.
        if (scroleValue < 0 || ScroleValueMax() < 0)
        {
            scroleValue = 0;
        }
        else if (scroleValue > ScroleValueMax())
        {
            scroleValue = ScroleValueMax();
        }

        // Rows are recreated because their data indices may now point at different records.
        InitialInstance();
    }
    /// <summary>
    /// Appends the non-null entries in their existing order.
    /// </summary>
    private void DataAdd(List<QuizData> list)
    {
        for (int i = 0; i < list.Count; i++ )
        {
            if (list[i] == null)
            {
                continue;
            }

            gbDataList.Add(list[i]);
        }
    }
    /// <summary>
    /// Destroys every row, then instantiates one per data index from startIndex to endIndex. With
    /// row height 100, screen 800 and scroleValue 250 that is rows 2 through 10, nine rows. The
    /// loop stops early at the end of gbDataList.
    /// </summary>
    private void InitialInstance()
    {
        for (int i = 0; i < childrenObj.Count; i++ )
        {
            Destroy(childrenObj[i]);
        }

        childrenObj.Clear();

        // The int cast truncates toward zero, so an overscroll of -150 gives start -1 and end 6.
        // The shift below turns that into 0 and 7, keeping the same count.
        startIndex = (int)(scroleValue / childBaseRect.height);

        endIndex = (int)((scroleValue + backBaseRect.height) / childBaseRect.height);

        if (startIndex < 0)
        {
            endIndex -= startIndex;
            startIndex = 0;
        }

        // endMinIndex is captured only when rebuilding exactly at the top.
        if (scroleValue == 0)
        {
            endMinIndex = endIndex;
        }

        for (int i = startIndex; i <= endIndex; i++ )
        {
            if (i >= gbDataList.Count)
            {
                break;
            }

            childrenObj.Add((GameObject)Instantiate(ScroleChildPrefab));
            childrenObj[childrenObj.Count - 1].transform.parent = transform;
            // Each clone's name gets its data index appended.
            childrenObj[childrenObj.Count - 1].name += i;
            ChildInitialize(childrenObj.Count - 1, i);
        }

        ChildRectSetter();
    }
    /// <summary>
    /// Called every frame to shift the row window one row at a time, dropping or adding a row at
    /// the front or back as scroleValue crosses row boundaries. A jump of more than one row at
    /// either end falls back to a full InitialInstance. So does a final row count that no longer
    /// matches endIndex - startIndex + 1.
    /// </summary>
    private void InstanceObj()
    {
        // For example, 20 records with endMinIndex 8 give startMaxIndex 11, the first row when
        // scrolled to the bottom.
        startMaxIndex = gbDataList.Count - endMinIndex - 1;

        if (startMaxIndex < 0)
        {
            startMaxIndex = 0;
        }

        int newStartIndex = (int)(scroleValue / childBaseRect.height);
        int newEndIndex = (int)((scroleValue + backBaseRect.height) / childBaseRect.height);

        if (Mathf.Abs(newStartIndex - startIndex) > 1 || Mathf.Abs(newEndIndex - endIndex) > 1)
        {
            InitialInstance();
            if (endIndex >= gbDataList.Count)
            {
                endIndex = gbDataList.Count - 1;
            }
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            return;
        }

        if (startIndex != newStartIndex && newStartIndex >= 0 && endIndex < gbDataList.Count)
        {
            // Scrolling down releases the top row; scrolling up inserts a row for newStartIndex at
            // the front, unless that would pass startMaxIndex.
            if (startIndex < newStartIndex && newEndIndex < gbDataList.Count)
            {
                Destroy(childrenObj[0]);
                childrenObj[0] = null;
                childrenObj.RemoveAt(0);
            }
            else if (newStartIndex >= 0 && newStartIndex <= startMaxIndex)
            {
                childrenObj.Insert(0, (GameObject)Instantiate(ScroleChildPrefab));
                childrenObj[0].name += newStartIndex;
                childrenObj[0].transform.parent = transform;
                ChildRectSetter();
                ChildInitialize(0, newStartIndex);
            }
        }

        if (newEndIndex < gbDataList.Count)
        {
            if (newStartIndex >= 0)
            {
                startIndex = newStartIndex;
            }

            if (startIndex > startMaxIndex)
            {
                startIndex = startMaxIndex;
            }
        }

        if (endIndex != newEndIndex && newEndIndex < gbDataList.Count && startIndex >= 0)
        {
            // Scrolling up removes the bottom row, but never below endMinIndex, so a screen's
            // worth of rows stays. Scrolling down appends a row for newEndIndex.
            if (endIndex > newEndIndex)
            {
                if (newEndIndex >= endMinIndex)
                {
                    Destroy(childrenObj[childrenObj.Count - 1]);
                    childrenObj[childrenObj.Count - 1] = null;
                    childrenObj.RemoveAt(childrenObj.Count - 1);
                    endIndex = newEndIndex;
                }
            }
            else if (newEndIndex < gbDataList.Count)
            {
                childrenObj.Add((GameObject)Instantiate(ScroleChildPrefab));
                childrenObj[childrenObj.Count - 1].name += newEndIndex;
                childrenObj[childrenObj.Count - 1].transform.parent = transform;
                ChildRectSetter();
                ChildInitialize(childrenObj.Count - 1, newEndIndex);
            }
        }

        if (newStartIndex >= 0)
        {
            if (newEndIndex < gbDataList.Count)
            {
                endIndex = newEndIndex;
            }

            if (endIndex < endMinIndex)
            {
                endIndex = endMinIndex;
            }
        }

        // Keeps the window inside valid data indices.
        if (endIndex >= gbDataList.Count)
        {
            endIndex = gbDataList.Count - 1;
        }

        if (startIndex < 0)
        {
            startIndex = 0;
        }

        if (endIndex - startIndex + 1 != childrenObj.Count)
        {
            InitialInstance();
        }
    }
    /// <summary>
    /// Fills row cid with record did; indices out of range on either side are ignored without
    /// error.
    /// </summary>
    private void ChildInitialize(int cid, int did)
    {
        if (did >= gbDataList.Count || did < 0 || cid >= childrenObj.Count || cid < 0)
        {
            return;
        }
        childrenObj[cid].GetComponent<GuidBookChild>().InstanceInitialize(
                gbDataList[did].QuizNumber,
                gbDataList[did].QuizType,
                gbDataList[did].NumOfQuestions,
                GetPerOfCollect(gbDataList[did]),
                gbDataList[did].TextData,
                QuizTypeTex[(int)gbDataList[did].QuizType]);
    }
    /// <summary>
    /// For example, 3 collects over 4 questions give 0.75; 0 questions give 0 instead of dividing
    /// by zero.
    /// </summary>
    private float GetPerOfCollect(QuizData obj)
    {
        if (obj.NumOfQuestions == 0)
        {
            return 0;
        }
        return (float)obj.NumOfCollects / obj.NumOfQuestions;
    }

    /// <summary>
    /// Recomputes the whole layout: side menu, screen rect and scroll track at the right edge. Each
    /// passes through RectAnimator so it slides with the animation, then the menu buttons are
    /// placed as percentages of the moved menu. menuBaseRect is sized from backBaseRect as left by
    /// BaseRectIni or the previous call, before backBaseRect is reset.
    /// </summary>
    private void RectSetter()
    {
        menuBaseRect = MedicalGameManager.SetAspectRect(backBaseRect, MenuAspect);

        menuBaseRect = MedicalGameManager.RectTimes(menuBaseRect, 0.95f);
        menuBaseRect.x = 0;

        backBaseRect = new Rect(0, 0, Screen.width, Screen.height);

        scroleLineRect = MedicalGameManager.SetRect(ScroleLineRect, MedicalGameManager.RECTMODE.POSITION_CENTER_RIGHT);

        menuBaseRect  = RectAnimator(menuBaseRect, BaseButton.BUTTON_ANIMATION.LEFT);
        backBaseRect  = RectAnimator(backBaseRect, BaseButton.BUTTON_ANIMATION.LEFT);
        scroleLineRect = RectAnimator(scroleLineRect, BaseButton.BUTTON_ANIMATION.RIGHT);

        sortKindRect = RectSetKai(menuBaseRect, SortKindRect);
        tfRect = RectSetKai(menuBaseRect, TFRect);
        fourRect = RectSetKai(menuBaseRect, FourRect);
        sortRect = RectSetKai(menuBaseRect, SortRect);
        inputRect = RectSetKai(menuBaseRect, InputRect);
        backButtonRect = RectSetKai(menuBaseRect, BackButtonRect);

        AlwaysRectSet();
    }
    /// <summary>
    /// Repositions rows and, when scrollable, maps scroleValue onto the track. With track y 100,
    /// height 500, ball 50, max 1000 and scroleValue 500, the ball lands at 100 + 0.5 × 450 = 325.
    /// </summary>
    private void AlwaysRectSet()
    {
        ChildRectSetter();
        if (ScroleValueMax() > 0)
        {
            scroleBallRect = RectSetKai(scroleLineRect, ScroleBallRect);
            // The ball is square, so its width is also the length it takes up on the track.
            scroleBallRect.height = scroleBallRect.width;

            // Above the top, the ball stays at the start of the track.
            if (scroleValue < 0)
            {
                scroleBallRect.y = scroleLineRect.y;
            }
            else if (scroleValue > ScroleValueMax())
            {
                // Past the end the ball stops at the bottom of the track.
                scroleBallRect.y = scroleLineRect.yMax - scroleBallRect.width;
            }
            else
            {
                scroleBallRect.y =scroleLineRect.y + scroleValue / ScroleValueMax() *
                                    (scroleLineRect.height - scroleBallRect.width);
            }
        }
    }
    /// <summary>
    /// Rebuilds the row rect on each call so y offsets never accumulate. Rows take the width left
    /// between the menu and the track, start just right of the menu, and stack downward one row
    /// height apart.
    /// </summary>
    private void ChildRectSetter()
    {
        childBaseRect = new Rect(0, 0, (Screen.width - menuBaseRect.width - scroleLineRect.width),
                                       Screen.height);
        
        childBaseRect = MedicalGameManager.SetAspectRect(childBaseRect, ScroleChildAspect);
        childBaseRect.x = backBaseRect.x + menuBaseRect.width;

        for (int i = 0; i < childrenObj.Count; i++)
        {
            if (i == 0)
            {
                // starti is the row the offset points into, and the remainder is how far into it
                // the view has scrolled. Height 100 and scroleValue 250 put the first row at -50;
                // if startIndex still lags at 1, that instance is drawn one row higher, at -150.
                // C# % keeps the dividend's sign, so an overscroll of -30 places it at +30.
                int starti = (int)(scroleValue / childBaseRect.height);
                childBaseRect.y = 
                    -scroleValue % childBaseRect.height - (starti - startIndex) * childBaseRect.height;
            }
            else
            {
                childBaseRect.y += childBaseRect.height;
            }

            childrenObj[i].GetComponent<GuidBookChild>().ChildUpdate(childBaseRect);
        }
    }
    /// <summary>
    /// Eases an overscroll back each frame. Above the top, or when the list fits, the offset halves
    /// toward 0; past the end it moves halfway back, so with max 1000, 1200 becomes 1100, then
    /// 1050.
    /// </summary>
    private void ScroleValueInterPorate()
    {
        if (scroleValue < 0 || ScroleValueMax() < 0)
        {
            scroleValue *= 0.5f;
        }
        else if (scroleValue > ScroleValueMax())
        {
            scroleValue = (ScroleValueMax() + scroleValue) * 0.5f;
        }
    }
    /// <summary>
    /// Total height of all rows minus the screen height: 20 rows of 100 on an 800-pixel screen give
    /// 1200. It is zero or negative when everything fits.
    /// </summary>
    private float ScroleValueMax()
    {
        return gbDataList.Count * childBaseRect.height - backBaseRect.height;
    }

    /// <summary>
    /// Uses the whole screen as the base rather than the aspect-fitted rect TitleBase builds;
    /// baseSize and baseHSize are 1% of its width and height.
    /// </summary>
    protected override void BaseRectIni()
    {
        backBaseRect = new Rect(0, 0, Screen.width, Screen.height);

        baseSize = backBaseRect.width / 100;
        baseHSize = backBaseRect.height / 100;
    }
}
