/*
 * Drives the title screen through a state machine in Update. The states are IN (fade in until
 * Aninum reaches 1), ON (handle touches) and OUT (fade out). Awake resets the shared
 * MedicalGameManager and sets the turn state to TITLE, and Start lays out the rects and plays the
 * title BGM. The start and guide-book buttons set a new turn state and switch to OUT. The screen
 * returns to IN once CheckTurnState accepts NotWorkTurnState. The option button only adds the
 * Option scene, and the credit button toggles an overlay.
 */
using UnityEngine;

public class TitleManager : TitleBase {

	/// <summary>
	/// 俺様ロゴ。
	/// </summary>
	public Texture	LogoTex;
	
	/// <summary>
	/// スタートボタン。
	/// </summary>
	public Texture	StartTex;
	
	/// <summary>
	/// ガイドブックボタン。
	/// </summary>
	public Texture	GuideBookTex;
	
	/// <summary>
	/// オプションボタン。
	/// </summary>
	public Texture	OptionTex;
	
	public Texture	StartOffTex;
	public Texture	GuideBookOffTex;
	public Texture	OptionOffTex;

	public Texture 	CreditButtonTex;
	public Texture 	CreditBackButtonTex;
	public Texture 	CreditBackTex;
	public Texture 	CreditTex;

	/// <summary>
	/// ロゴオブジェクトのRect。
	/// </summary>
	public Rect	LogoRect;
	
	/// <summary>
	/// スタートオブジェクトのRect。
	/// </summary>
	public Rect	StartRect;
	
	/// <summary>
	/// ガイドブックオブジェクトのRect。
	/// </summary>
	public Rect	GuideBookRect;
	
	/// <summary>
	/// オプションオブジェクトのRect。
	/// </summary>
	public Rect	OptionRect;

	/// <summary>
	/// クレジットオブジェクトのレクト。
	/// </summary>
	public Rect CreditRect;

	/// <summary>
	/// Working rects, rebuilt from the Inspector rects by RectInitialize and then passed through
	/// RectAnimator on each OnGUI call. Touch tests in Update use whatever the last OnGUI left
	/// here.
	/// </summary>
	private Rect	logoRect;
	private Rect	startRect;
	private Rect	guideBookRect;
	private Rect	optionRect;
	private Rect 	creditRect;
	
	/// <summary>
	/// Set by TouchPhase.Began inside a button and cleared on release or when a touch lands outside
	/// all three buttons. While set, the button is drawn through RectTimes with 0.9. isPushCredit
	/// instead toggles the credit overlay.
	/// </summary>
	private bool	isPushStart = false;
	private bool	isPushGB = false;
	private bool	isPushOption = false;
	private bool 	isPushCredit = false;

	/// <summary>
	/// Passed to RectAnimator for the background base rect. Start sets DOWN, the start button sets
	/// LEFT and the guide book sets RIGHT.
	/// </summary>
	private BaseButton.BUTTON_ANIMATION	buttonAnimation;
	
	protected override void Awake()
	{
		base.Awake();
		MedicalGameManager.Initialize();
		MedicalGameManager.TurnState	= MedicalGameManager.TURNSTATE.TITLE;
	}
	
	private void Start()
	{
		buttonAnimation	= BaseButton.BUTTON_ANIMATION.DOWN ;

		//背景関連
		RectInitialize(this.backBaseRect);
		
		guiState	= GUI_STATE.IN;

		if (SingletonMonoBehaviour<BGMManager>.Instance)
		{
			SingletonMonoBehaviour<BGMManager>.Instance.ChangeBGM(BGMID.TITLE);
		}
	}
	
	
	private void Update()
	{

		Debug.Log(this.guiState);
		
		// Checked before the switch, so a return to IN is handled in the same frame.
		if (this.guiState	== GUI_STATE.OUT)
		{
			if (MedicalGameManager.CheckTurnState(NotWorkTurnState))
			{
				//タイトル裏状態が出て行ったら復帰。
				this.guiState	= GUI_STATE.IN;

			}
		}
		switch (this.guiState)
		{
		case GUI_STATE.IN:
			// PLAY is set only while Aninum is exactly 0, at the start of the fade. Aninum is read
			// here, not advanced. Once it reaches 1 it is clamped and the state moves to ON.
			if (this.animator 
			 && this.Aninum	== 0.0f)
			{
				this.animator.SetBool("PLAY",true);
			}
			if (1.0f <= this.Aninum)
			{
				this.Aninum	= 1.0f;
				this.guiState	= GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			// Touch handling is skipped while any event runs, so buttons stay inert
			// during other events.
			if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)
			{
				return;
			}
			TouchAction();
			break;
		case GUI_STATE.OUT:
			//デバイスの向きによらずアニメータは正常に動いてくれず動かないので
			//これで動かして見る。
			if (this.animator 
			 && this.Aninum	== 1.0f)
			{
				this.animator.SetBool("PLAY",false);
			}
			// OUT never changes state by itself. Only the check above leads back to IN, and OnGUI
			// stops drawing once Aninum is 0.
			if (this.Aninum	<= 0.0f)
			{
				this.Aninum	= 0.0f;
			}
			break;
		}
	}

	private void OnGUI()
	{
		if (this.guiState	== GUI_STATE.OUT
		 && this.Aninum		<= 0.0f)
		{
			return;
		}
		
		// Aninum becomes the alpha of everything drawn afterwards.
		GUI.color	= new Color(1.0f,1.0f,1.0f,this.Aninum);
		InONGUI();
	}
	protected virtual void InONGUI()
	{
		GUI.depth	= 1;

		Rect adjustedBAckBaseRect = new Rect();

		// The base rect is animated and every button rect is rebuilt from it each frame, so the
		// RectAnimator calls below always start from a fresh layout.
		adjustedBAckBaseRect = RectAnimator(this.backBaseRect, this.buttonAnimation);

		RectInitialize(adjustedBAckBaseRect);
		
		//オブジェクトに対する動き即ち上下左右中心の割合を設定
		this.logoRect	= RectAnimator(this.logoRect,BaseButton.BUTTON_ANIMATION.DOWN);

		//ボタンの作成と、表示座標の設定
		//BOXの表示
		GUI.DrawTexture(logoRect, LogoTex);
		startRect	= RectAnimator(startRect,BaseButton.BUTTON_ANIMATION.UP);
			
		if (isPushStart)
		{
			startRect	= MedicalGameManager.RectTimes(startRect,0.9f,TextAnchor.MiddleCenter);
		}
		//BOXの表示
		GUI.DrawTexture(startRect, StartTex);
		
		guideBookRect	= RectAnimator(guideBookRect,BaseButton.BUTTON_ANIMATION.UP);

		if (isPushGB)
		{
			guideBookRect	= MedicalGameManager.RectTimes(guideBookRect,0.9f,TextAnchor.MiddleCenter);
		}		
		//BOXの表示
		GUI.DrawTexture(guideBookRect, GuideBookTex);

		optionRect	= RectAnimator(optionRect,BaseButton.BUTTON_ANIMATION.UP);
		
		if (isPushOption)
		{
			optionRect	= MedicalGameManager.RectTimes(optionRect,0.9f,TextAnchor.MiddleCenter);
		}		
		//BOXの表示
		GUI.DrawTexture(optionRect, OptionTex);

		creditRect = RectAnimator(creditRect, BaseButton.BUTTON_ANIMATION.UP);

		if (isPushCredit)
		{
			
			// Credit overlay: a full-screen backdrop, then the credit image at 0.95 of the screen
			// fitted to a 16:9 aspect, then the back button drawn where the credit button was.
			adjustedBAckBaseRect = new Rect(0f, 0f, Screen.width, Screen.height);
			GUI.DrawTexture(adjustedBAckBaseRect,CreditBackTex);
			adjustedBAckBaseRect = MedicalGameManager.RectTimes(adjustedBAckBaseRect,0.95f,TextAnchor.MiddleCenter);
			adjustedBAckBaseRect = MedicalGameManager.SetAspectRect(adjustedBAckBaseRect, 1.77777f);
			GUI.DrawTexture(adjustedBAckBaseRect, CreditTex);
			GUI.DrawTexture(creditRect, CreditBackButtonTex);

		}
		else
		{
			GUI.DrawTexture(creditRect, CreditButtonTex);
		}
	}

	private void TouchAction()
	{
		if (MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.TITLE)
		{
			return;
		}
		
		// This first pass only toggles credits, on a touch that ends inside creditRect. Y is
		// flipped because touch positions count from the bottom while GUI rects count from the
		// top: with a height of 1080, touch y 100 becomes 980.
		for (int i = 0;i < Input.touchCount;++i)
		{
			UnityEngine.Touch	tureTouch	= Input.GetTouch(i);

			UnityEngine.Vector2 vec2 = tureTouch.position;

			vec2.y = Screen.height - vec2.y;

			if (isInRectangle(vec2, creditRect))
			{
			
				if(tureTouch.phase == TouchPhase.Ended) 
				{

					this.isPushCredit = !this.isPushCredit;
	
				}


			}
		
		}


		// While credits are shown, no other button reacts.
		if (this.isPushCredit)
		{
			return;
		}
		
		for (int i = 0;i < Input.touchCount;++i)
		{
			UnityEngine.Touch	tureTouch	= Input.GetTouch(i);

			UnityEngine.Vector2 vec2 = tureTouch.position;

			vec2.y = Screen.height - vec2.y;

			// A press counts only when it begins inside the button and ends inside it while its
			// flag is still set.
			if (isInRectangle(vec2,startRect))
			{
				//スタートボタン
				if (tureTouch.phase == TouchPhase.Began)
				{
					//触れたらクリックにしてあげる。
					this.isPushStart	= true;
				}
				else if (this.isPushStart)
				{
					if(tureTouch.phase == TouchPhase.Ended) 
					{
						this.isPushStart	= false;
						StartButtonAction();
					}
				}
			}
			else if(isInRectangle(vec2,guideBookRect))
			{
				//ガイドブックボタン

				if (tureTouch.phase == TouchPhase.Began)
				{
					//触れたらクリックにしてあげる。
					this.isPushGB	= true;
				}
				else if (this.isPushGB)
				{
					if(tureTouch.phase == TouchPhase.Ended) 
					{
						this.isPushGB	= false;
						GBButtoonAction();
					}
				}
			}
			else if(isInRectangle(vec2,optionRect))
			{
				//オプションボタン
				if (tureTouch.phase == TouchPhase.Began)
				{
					//触れたらクリックにしてあげる。
					this.isPushOption	= true;
				}
				else if (this.isPushOption)
				{
					if(tureTouch.phase == TouchPhase.Ended) 
					{
						this.isPushOption	= false;
						OptionButtonAction();
					}
				}
			}
			else
			{
				// Any touch outside the three buttons clears all three flags, including a touch on
				// the credit button or a second finger.
				this.isPushStart	= false;
				this.isPushGB		= false;
				this.isPushOption	= false;
			}
			
		}
		
	}

	private void StartButtonAction()
	{
		if (SingletonMonoBehaviour<SEManager>.Instance)
		{
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		
		// The new turn state tells other code what to show, and OUT starts this screen's fade-out.
		MedicalGameManager.TurnState	= MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING;
		
		//消されます。
		this.guiState	= GUI_STATE.OUT;
		buttonAnimation	= BaseButton.BUTTON_ANIMATION.LEFT;
	}

	private void GBButtoonAction()
	{
		if (SingletonMonoBehaviour<SEManager>.Instance)
		{
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		
		MedicalGameManager.TurnState	= MedicalGameManager.TURNSTATE.TITLE_GB;
		
		this.guiState	= GUI_STATE.OUT;

		buttonAnimation	= BaseButton.BUTTON_ANIMATION.RIGHT;
	}

	private void OptionButtonAction()
	{
		if (SingletonMonoBehaviour<SEManager>.Instance)
		{
			SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
		}
		
		// Stays in ON. The option scene is added on top instead of leaving the title.
		Application.LoadLevelAdditive("Option");//レベルを追加。


	}

	private void RectInitialize(Rect baserect)
	{
		this.logoRect		= RectSetKai(baserect,this.LogoRect);
		this.startRect		= RectSetKai(baserect,this.StartRect);
		this.guideBookRect	= RectSetKai(baserect,this.GuideBookRect);
		this.optionRect		= RectSetKai(baserect,this.OptionRect);
		// Unlike the others, creditRect is built from the screen via ASPECT_BOTTOM_RIGHT rather
		// than from baserect.
		this.creditRect     = MedicalGameManager.SetRect(this.CreditRect, MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);

	}
	
	protected override void BaseRectIni()
	{
		this.backBaseRect	= new Rect(0.0f,0.0f,Screen.width,Screen.height);
		// Fits the full screen to 16:9. baseSize and baseHSize are one hundredth of the result, so
		// a 1920-wide rect gives a baseSize of 19.2.
		this.backBaseRect	= MedicalGameManager.SetAspectRect(this.backBaseRect,
				1.77777f);
		
		this.baseSize		= this.backBaseRect.width / 100.0f;
		this.baseHSize		= this.backBaseRect.height / 100.0f;
	}
}
