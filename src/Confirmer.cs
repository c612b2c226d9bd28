/*
 * Yes/no confirmation popup built on TextManager. A caller passes a message to TextEnable, which
 * resets ConfirmState to NONE, starts the IN animation and sets the CONFIRM event. While that
 * event holds, Update runs InUpdate: Aninum grows to 1, input is handled in the ON state, then
 * Aninum shrinks to 0 and the event is cleared. A yes or no answer, by key or touch, writes
 * ConfirmState and closes the box, so callers read ConfirmState after the event returns to NONE.
 * OnGUI draws a dark full-screen backdrop, the panel, both buttons and, once fully open, the
 * message.
 */
using UnityEngine;

public class Confirmer : TextManager
{
	/// <summary>
	/// Layout rects set in the inspector. The lowercase copies are these converted by SetRect with
	/// the current mode, and drawing and hit tests use those copies.
	/// </summary>
	public Rect YesRect=new Rect(),NoRect=new Rect();
	Rect yesRect=new Rect(),noRect=new Rect();

	public Texture YesTex;
	public Texture YesOffTex;
	public Texture NoTex;
	public Texture NoOffTex;

	public Texture BackBlack;


	/// <summary>
	/// Set when a touch begins inside a button, so a release counts only if the press also started
	/// there. While set, the button is drawn with its Off texture.
	/// </summary>
	bool isYesPush=false;
	bool isNoPush=false;
	// Use this for initialization

	new void Start()
	{
		this.Initialize ();
		index = 0;
		array = null;
        guiState = GUI_STATE.OUT;
	}

	// Update is called once per frame
	new void Update()
	{

		if (MedicalGameManager.EventState==MedicalGameManager.EVENTSTATE.CONFIRM) {
			InUpdate ();
		}

	}
	void OnGUI ()
	{
		// Nothing is drawn once the popup is fully closed. During the OUT animation it keeps
		// drawing until Aninum reaches 0.
		if (guiState == GUI_STATE.OUT && Aninum <= 0) {
			return;
		}
		
		InONGUI ();
	}
    protected override void Initialize()
    {
        base.Initialize();
        yesRect = MedicalGameManager.SetRect(YesRect, mode);
        noRect = MedicalGameManager.SetRect(NoRect, mode);
    }
    protected override void InUpdate()
    {
        switch (guiState)
        {
            case GUI_STATE.IN:
                // Example: with PopUpSpeed 2, Aninum rises by 2 per second, so opening takes about
                // half a second.
                Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (Aninum > 1)
                {
                    Aninum = 1;
                    guiState = GUI_STATE.ON;
                }
                break;
            case GUI_STATE.ON:
                TextUpdate();
                break;
            case GUI_STATE.OUT:
                Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
                if (Aninum < 0)
                {
                    Aninum = 0;
                    // Clearing the event stops Update from calling InUpdate until TextEnable sets
                    // CONFIRM again.
                    MedicalGameManager.SetEvent(MedicalGameManager.EVENTSTATE.NONE);
                }
                break;
            default:
                break;
        }
    }
    protected override void InONGUI()
    {

        GUI.depth = -5;
        // Alpha follows Aninum, so the backdrop and buttons fade with the open and close
        // animation.
        GUI.color = new Color(1, 1, 1, Aninum);
        Rect rec = new Rect(0, 0, Screen.width, Screen.height);
        GUI.DrawTexture(rec, BackBlack);//背景ブラック追加
        // Recomputes yesRect and noRect from YesRect and NoRect on every draw, before they are
        // used below.
        Initialize();
        Rect rect = MedicalGameManager.RectTimes(backRect, Aninum, TextAnchor.MiddleCenter);
        GUI.DrawTexture(rect, BGTex);
        rect = MedicalGameManager.RectTimes(yesRect, Aninum, TextAnchor.MiddleCenter);
        if (isYesPush)
        {
            GUI.DrawTexture(rect, YesOffTex);
        }
        else
        {
            GUI.DrawTexture(rect, YesTex);
        }
        rect = MedicalGameManager.RectTimes(noRect, Aninum, TextAnchor.MiddleCenter);
        if (isNoPush)
        {
            GUI.DrawTexture(rect, NoOffTex);
        }
        else
        {
            GUI.DrawTexture(rect, NoTex);
        }
        switch (guiState)
        {
            case GUI_STATE.IN:
                break;
            case GUI_STATE.ON:
                // The message appears only when fully open. TextUpdate sets length to the whole
                // string every ON frame, so the full text is shown.
                GUI.Label(textRect, mText.Substring(0, (int)length), myStyle);
                break;
            case GUI_STATE.OUT:
                break;
            default:
                break;
        }
    }
    protected override void TextUpdate()
    {

        // Keyboard shortcuts: A advances the message, F answers no and D answers yes.
        if (Input.GetKeyUp(KeyCode.A))
        {
            InTextUpdate();
        }
        if (Input.GetKeyUp(KeyCode.F))
        {
            NoButtonAction();
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            YesButtonAction();
        }

        // Once an answer has closed the box, later touches in the frame are ignored.
        for (int i = 0; i < Input.touchCount && guiState == GUI_STATE.ON; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 pos = touch.position;//Unity上の座標
            pos.y = Screen.height - pos.y;//ONGUI上の座標系に変更する
            if (touch.phase == TouchPhase.Began)
            {
                // タッチした時

                if (isInRectangle(pos, yesRect))
                {
                    isYesPush = true;
                }
                if (isInRectangle(pos, noRect))
                {
                    isNoPush = true;
                }
            }
            if (touch.phase == TouchPhase.Ended)
            {
                // タッチが終わった時
                if (isInRectangle(pos, yesRect) && isYesPush)
                {
                    YesButtonAction();
                }
                else if (isInRectangle(pos, noRect) && isNoPush)
                {
                    NoButtonAction();
                }
                else if (isInRectangle(pos, backRect))
                {
                    InTextUpdate();
                }
                // Both flags clear on every release, wherever it lands.
                isNoPush = false;
                isYesPush = false;
            }

        }
        length = mText.Length;

    }

    public override void TextOff()
    {
        guiState = GUI_STATE.OUT;
        array = null;
        index = 0;
    }
    void YesButtonAction()
    {
        // The answer is written before TextOff, so it is already set when the closing animation
        // starts.
        MedicalGameManager.ConfirmState = MedicalGameManager.CONFIRMSTATE.YES;
        TextOff();
    }
    void NoButtonAction()
    {
        MedicalGameManager.ConfirmState = MedicalGameManager.CONFIRMSTATE.NO;
        TextOff();
    }
    override protected void InTextUpdate()
    {
        // Cycles through array and wraps to 0 after the last entry. With the one-entry arrays that
        // TextEnable builds, index stays 0 and the same text is reassigned.
        if (index < array.Length)
        {
            if (index == array.Length - 1)
            {
                //最後の問題だった場合
                index = 0;
            }
            else
            {
                index++;
            }
        }
        else
        {
            index = 0;
        }
        mText = array[index];
    }
    /// <summary>
    /// Both public overloads wrap the message in a one-element array before the shared setup.
    /// </summary>
    public override void TextEnable(TextAsset taset)
    {
        array = new string[1];
        array[0] = taset.text;
        TextEnable();
    }
    public override void TextEnable(string stext)
    {
        array = new string[1];
        array[0] = stext;
        TextEnable();
    }
    protected override void TextEnable()
    {
        index = 0;
        // Cleared so that a YES or NO left from an earlier confirmation is not read as this one's
        // answer.
        MedicalGameManager.ConfirmState = MedicalGameManager.CONFIRMSTATE.NONE;
        // Only a closed popup restarts the opening animation; one already opening or open just
        // swaps its text.
        if (guiState == GUI_STATE.OUT)
        {
            guiState = GUI_STATE.IN;
        }
        mText = array[index];
        length = mText.Length;
        MedicalGameManager.SetEvent(MedicalGameManager.EVENTSTATE.CONFIRM);
    }
}
