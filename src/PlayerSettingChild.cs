/*
 * Draws and handles one player card on the initial-settings screen: character portrait, PC/CPU
 * badge, editable name and an optional delete button. A parent GameInitialSetting places the card
 * with SetBaseRect and RectAnimation, hides it with ChildOff, and calls StartMustDo to copy its
 * name and CPU flag into MedicalGameManager for slot playerIndex. Character changes and deletion
 * write to MedicalGameManager.CharaType at once. Layout rects are percentages of baseRect,
 * recomputed in RectAnimation and on every OnGUI call.
 */
using UnityEngine;

public class PlayerSettingChild : MonoBehaviour 
{
    public Texture BackTex;
    public Texture[] CharaTex;
    public Texture DeleteTex;
    public Texture[] PCorNPCTex;

    public GUISkin MySkin;

    /// <summary>
    /// Maximum name length, passed to GUI.TextField and shown in the empty-name hint.
    /// </summary>
    public int NameMax = 4;

    /// <summary>
    /// Percent coordinates inside baseRect, converted by RectSetKai.
    /// </summary>
    public Rect NameRect;
    public Rect CharaRect;
    public Rect DeleteRect;
    public Rect PCorNPCRect;

    private Rect nameRect;
    private Rect charaRect;
    private Rect deleteRect;
    private Rect pcornpcRect;

    private GUIStyle NameStyle;
    protected float baseSize;
    protected float baseHSize;

    private string playerName = string.Empty;

    private bool canDelete;

    private Rect baseRect;

    private int playerIndex;

    private bool isCPU;

    /// <summary>
    /// Card alpha set by RectAnimation; at 0 or below, OnGUI draws nothing.
    /// </summary>
    private float colorAnim;

    private bool isPushDel;

    public bool CanDelete
    {
        set { canDelete = value; }
        get { return canDelete; }
    }
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Touches are ignored while a global event runs.
        if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)
        {
            return;
        }
        TouchAction();
        // A card can be a CPU only while the global flag allows CPUs.
        isCPU = MedicalGameManager.IsUseCPU && isCPU;
	}
    void OnGUI()
    {
        if (colorAnim <= 0)
        {
            return;
        }
        GUI.depth = -1;
        RectInitialize();
        Debug.Log("+ t+temprect");
        GUI.color = new Color(1, 1, 1, colorAnim);
        // CharaTex is indexed by this slot's CharaType value.
        GUI.DrawTexture(charaRect, CharaTex[(int)MedicalGameManager.CharaType[playerIndex]]);

        GUI.DrawTexture(baseRect, BackTex);

        // PCorNPCTex[4] is the CPU badge, and humans use the entry at their slot index, so the
        // array needs at least five textures.
        if (isCPU)
        {
            GUI.DrawTexture(pcornpcRect, PCorNPCTex[4]);
        }
        else
        {
            GUI.DrawTexture(pcornpcRect, PCorNPCTex[playerIndex]);
        }

        // The name can be edited only when no event is running; otherwise it is drawn read-only.
        if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE)
        {
            playerName = GUI.TextField(nameRect, playerName, NameMax, NameStyle);
        }
        else
        {
            GUI.Label(nameRect, playerName, NameStyle);
        }

        // An empty name shows a half-transparent hint that includes NameMax.
        if (playerName == string.Empty)
        {
            GUI.color = new Color(1, 1, 1, colorAnim * 0.5f);

            GUI.Label(nameRect, "名前(" + NameMax + "字以内)",NameStyle);

            GUI.color = new Color(1, 1, 1, colorAnim);
        }


        if (canDelete)
        {
            Rect deltex = deleteRect;

            // While pressed, the delete button is drawn scaled by 0.8 through RectTimes.
            if (isPushDel)
            {
                deltex = MedicalGameManager.RectTimes(deleteRect, 0.8f);
            }

            GUI.DrawTexture(deltex, DeleteTex);
        }
    }
    /// <summary>
    /// Reacts only in TITLE_INITIALSETTING and checks every touch. The delete hit area is
    /// deleteRect scaled by 1.2: a touch arms it on Began and fires it on Ended only if armed, and
    /// any touch outside the area disarms it.
    /// </summary>
    private void TouchAction()
    {
        if (MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING)
        {return;}

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            Vector2 nowTouchPos = touch.position;
            nowTouchPos.y = Screen.height - nowTouchPos.y;

            if (MedicalGameManager.IsInRectangle(nowTouchPos, charaRect))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    CharaChangeButtonAction();
                }
            }
            else if (MedicalGameManager.IsInRectangle(nowTouchPos, pcornpcRect) && touch.phase == TouchPhase.Began)
            {
                CPUChangeButtonAction();
            }
            if (MedicalGameManager.IsInRectangle(nowTouchPos, MedicalGameManager.RectTimes(deleteRect, 1.2f)) 
                && canDelete)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    isPushDel = true;
                }
                else if (isPushDel && touch.phase == TouchPhase.Ended)
                {
                    isPushDel = false;
                    DelButtonAcion();
                }
            }
            else
            {
                isPushDel = false;
            }
        }
    }
    private void CharaChangeButtonAction()
    {
        if (SingletonMonoBehaviour<SEManager>.Instance)
        {
            SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
        }

        // The new type comes from GetIdentialType given the current one, and goes straight into
        // the shared array.
        MedicalGameManager.CharaType[playerIndex] = 
            MedicalGameManager.GetIdentialType(MedicalGameManager.CharaType[playerIndex]);
	}
    private void CPUChangeButtonAction()
    {
        if (SingletonMonoBehaviour<SEManager>.Instance && MedicalGameManager.IsUseCPU)
        {
            SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK); 
        }
        // Only the sound depends on IsUseCPU; the toggle always happens, and Update clears it
        // again when CPUs are off.
        isCPU = !isCPU;
	}
    private void DelButtonAcion()
    {
        if (SingletonMonoBehaviour<SEManager>.Instance)
        {
            SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL); 
        }
        // Frees the slot's character and asks the parent's GameInitialSetting to remove this card,
        // so the parent must carry that component.
        MedicalGameManager.CharaType[playerIndex] = MedicalGameManager.CHARATYPE.NONE;
        transform.parent.GetComponent<GameInitialSetting>().DeletePlayerChild(playerIndex);
	}
    /// <summary>
    /// Prepares a fresh card for slot rectindex: human, with the given delete permission, a
    /// character from GetIdentialType(), shown at full alpha at rect.
    /// </summary>
    public void SetBaseRect(Rect rect, bool candel, int rectindex)
    {
        isCPU = false;
        canDelete = candel;
        playerIndex = rectindex;
        Debug.Log("playerIndex" + playerIndex);
        Debug.Log("CharaType." + MedicalGameManager.CharaType.Length);
        MedicalGameManager.CharaType[playerIndex] = MedicalGameManager.GetIdentialType();
        RectAnimation(rect, 1);
    }
    
    /// <summary>
    /// Moves the card to rect with alpha anim, then recomputes the percent scale, name style and
    /// child rects.
    /// </summary>
    public void RectAnimation(Rect rect, float anim)
    {
        colorAnim = anim;

        baseRect.x = rect.x;
        baseRect.y = rect.y;
        baseRect.width = rect.width;
        baseRect.height = rect.height;

        BaseRectIni();
        RectInitialize();
	}
    public void ChildOff()
    {
        colorAnim = 0;
    }
    private void RectInitialize()
    {
        nameRect = RectSetKai(NameRect);
        charaRect = RectSetKai(CharaRect);
        deleteRect = RectSetKai(DeleteRect);
        pcornpcRect = RectSetKai(PCorNPCRect);
    }
    protected void BaseRectIni()
    {
        baseSize = baseRect.width / 100;
        baseHSize = baseRect.height / 100;

        // MySkin must define at least two custom styles.
        NameStyle = MedicalGameManager.SetStyle(MySkin.customStyles[1]);
    }
    /// <summary>
    /// For example, baseRect (200, 50, 400, 300) with NameRect (10, 20, 50, 10) gives (240, 110,
    /// 200, 30).
    /// </summary>
    protected Rect RectSetKai(Rect rect)
    {
        Rect temprect = new Rect(baseRect.x + rect.x * baseSize, 
                                 baseRect.y + rect.y * baseHSize,
                                 rect.width * baseSize, rect.height * baseHSize);
        return temprect;
	}
    /// <summary>
    /// Commits this card at game start. An empty name leaves the slot's PlayerName untouched, and
    /// each call increments CPUNum or PlayerNum, so it must run once per card.
    /// </summary>
    public void StartMustDo()
    {
        if (playerName != string.Empty)
        {
            MedicalGameManager.PlayerName[playerIndex] = playerName;
        }
        MedicalGameManager.IsCPU[playerIndex] = isCPU;

        if(isCPU)
        {
            MedicalGameManager.CPUNum++;
        }
        else
        {
            MedicalGameManager.PlayerNum++;
        }
    }
}
