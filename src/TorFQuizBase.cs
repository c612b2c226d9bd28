/*
 * A true/false quiz on QuizBase that draws True and False buttons, with an optional quiz picture,
 * above a question box. In the answer-wait state it turns a tap on a button into the player's
 * answer and moves to ANSED, where the answer is compared with Question_Answer, a right or wrong
 * effect is spawned, and the result goes to QuizSelectAwaker, when present, and to DataUpdating.
 * The explanation then shows the texture of the correct answer. Initialize chooses between the
 * picture and no-picture layouts.
 */
using UnityEngine;

public class TorFQuizBase : QuizBase {
	public bool Question_Answer;
	private bool PlayersAnswer;
	
	public Rect TrueRect;
	public Rect TrueRectNP;
	protected Rect trueRect;
	public Texture TrueTex;
	
	public Rect FalseRect;
	public Rect FalseRectNP;
	protected Rect falseRect;
	public Texture FalseTex;
	
	public Texture ButtonBlackTex;
	protected bool isTruePush;
	protected bool isFalsePush;
	protected bool isInit;
	// Use this for initialization
	void Start () {
		QuizInitialize();
	}
	
	// Update is called once per frame
	void Update () {
	  	InUpdate();
	}
	
	void OnGUI()
	{
		InONGUI();
	}
	
	/// <summary>
	/// Width-to-height ratio forced on the True, False and answer rects; 2 keeps each twice as wide
	/// as it is tall.
	/// </summary>
	public float Wperh = 2;
	
	protected override void Initialize(){
		base.Initialize();
		OnceInit();
		
		if(isUsePicture){
			trueRect = MedicalGameManager.SetRect(TrueRect,mode);
			falseRect = MedicalGameManager.SetRect(FalseRect,mode);
			answerRect = MedicalGameManager.SetRect(AnswerRect,mode);
			ansIsRect = MedicalGameManager.SetRect(AnsIsRect,mode);
			qpRect = MedicalGameManager.SetRect(QPRect,mode);
			// The picture rects keep QuizPicture's own ratio, e.g. a 640 by 480 picture gives
			// 1.333.
			qpRect = MedicalGameManager.SetAspectRect(qpRect,(float)QuizPicture.width/(float)QuizPicture.height);
			qpRectExplain = MedicalGameManager.SetRect(QPRectExplain,mode);
			qpRectExplain = MedicalGameManager.SetAspectRect(qpRectExplain,(float)QuizPicture.width/(float)QuizPicture.height);
			trueRect = MedicalGameManager.SetAspectRect(trueRect,Wperh);
			falseRect = MedicalGameManager.SetAspectRect(falseRect,Wperh);
			answerRect = MedicalGameManager.SetAspectRect(answerRect,Wperh);
		}else{
			trueRect = MedicalGameManager.SetRect(TrueRectNP,mode);
			falseRect = MedicalGameManager.SetRect(FalseRectNP,mode);
			answerRect = MedicalGameManager.SetRect(AnswerNPRect,mode);
			ansIsRect = MedicalGameManager.SetRect(AnsIsNPRect,mode);
			trueRect = MedicalGameManager.SetAspectRect(trueRect,Wperh);
			falseRect = MedicalGameManager.SetAspectRect(falseRect,Wperh);
			answerRect = MedicalGameManager.SetAspectRect(answerRect,Wperh);
		}
		// These two rects use fixed anchors whatever the mode is.
		explainEndRect = MedicalGameManager.SetRect(ExplainEndRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_LEFT);
		
		quizTextBackRect = MedicalGameManager.SetRect(QuizTextBackRect,MedicalGameManager.RECTMODE.ASPECT_BOTTOM_RIGHT);
		
	}
	
	//overrided ANS_WAIT, processes set
	protected override void ANS_WAITUpdate(){
		// Each button arms on a Began touch inside it and answers on an Ended touch inside it
		// while armed. Touches are checked in order, so a later touch outside a button clears a
		// flag that an earlier touch set.
		for(int i = 0; i < Input.touchCount; i++){
			Touch touch = Input.GetTouch(i);
			Vector2 touchPos = touch.position;
			// The y value is flipped to GUI's top-left origin before it is tested against the GUI
			// rects.
			touchPos.y = Screen.height - touchPos.y;
			if(isInRectangle(touchPos,trueRect)){
				if(touch.phase == TouchPhase.Began){
					isTruePush = true;
				}else if(isTruePush && touch.phase == TouchPhase.Ended){
					isTruePush = false;
					ButtonAction(true);
				}
			}else{
				isTruePush = false;
			}
			
			if(isInRectangle(touchPos,falseRect)){
				if(touch.phase == TouchPhase.Began){
					isFalsePush = true;
				}else if(isFalsePush && touch.phase == TouchPhase.Ended){
					isFalsePush = false;
					ButtonAction(false);
				}
			}else{
				isFalsePush = false;
			}
		}
		
		base.ANS_WAITUpdate();
	}
	
	//Button PUSHED
	protected virtual void ButtonAction(bool torf){
		PlayersAnswer = torf;
		// ANSED makes the next Update judge the answer, and clearing both flags redraws the
		// buttons at normal size.
		quizState = QUIZ_STATE.ANSED;
		isFalsePush = false;
		isTruePush = false;
	}
	
	//QuizStatus Updates
	//QUIZ_STATE.ANSED update
	protected override void ANSEDUpdate(){
		if(PlayersAnswer == Question_Answer){
			effectObj = Instantiate(TrueEffectPrefab) as GameObject;
			if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance){
				SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(true);
			}
			DataUpdating(true);
		}else{
			effectObj = Instantiate(FalseEffectPrefab) as GameObject;
			if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance){
				SingletonMonoBehaviour<QuizSelectAwaker>.Instance.OneAnswer(false);
			}
			DataUpdating(false);
		}
		// Parenting ties the effect to the quiz object's transform.
		effectObj.transform.parent = this.transform;
		
		base.ANSEDUpdate();
	}
	
	
	//ANS_EFFECT updates
	protected override void ANS_EFFECTUpdate()
	{
	}
	
	protected override void EXPLAINUpdate()
	{
		TouchAction();
		
		if(isUsePicture){
			// In picture mode the explanation picture is fitted by SetAspectRect to the full
			// screen, and extendScale is the fitted width over the picture width, e.g. a 1024-wide
			// picture fitted to 2048 pixels gives 2.
			extendScaleHistory = 1;
			exqpRect = MedicalGameManager.SetAspectRect(new Rect(0.0f,0.0f,Screen.width,Screen.height),(float)QuizPicture.width/(float)QuizPicture.height);
			extendScale = exqpRect.width / (float)QuizPicture.width;
		}
		TouchActionExplain();
	}
	
	//QuizStatus Draws
	//QUIZ_STATE.QUIZ draw
	protected override void QuizInONGUI(){
		Rect anyRect = new Rect();
		// In DebugMode the layout is rebuilt on every draw, so inspector edits show up live.
		if(MedicalGameManager.DebugMode){
			Initialize();
		}
		
		anyRect = MedicalGameManager.RectTimes(backRect,t * (1 + 0.02f * Aninum),TextAnchor.MiddleCenter);
		GUI.DrawTexture(anyRect,BGTex);
		
		anyRect = RectAnimator(falseRect,BUTTON_ANIMATION.RIGHT);
		if(isFalsePush){
			// A pressed button is drawn scaled by ButtonPush about its centre.
			anyRect = MedicalGameManager.RectTimes(anyRect,ButtonPush,TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(anyRect,FalseTex);
		
		anyRect = RectAnimator(trueRect,BUTTON_ANIMATION.RIGHT);
		if(isTruePush){
			anyRect = MedicalGameManager.RectTimes(anyRect,ButtonPush,TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(anyRect,TrueTex);
		
		if(isUsePicture){
			anyRect = RectAnimator(qpRect,BUTTON_ANIMATION.LEFT);
			GUI.DrawTexture(anyRect,QuizPicture);
		}
		
		switch(guiState){
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			GUI.Label(textRect,mText.Substring(0,(int)length),QTStyle);
			break;
		case GUI_STATE.OUT:
			break;
		}
	}
	
	protected override void ExplainInONGUI(){
		base.ExplainInONGUI();
		Rect anyRect = new Rect();
		
		anyRect = RectAnimator(answerRect,BUTTON_ANIMATION.DOWN);
		// Shows the correct answer, not the player's choice.
		if(Question_Answer){
			GUI.DrawTexture(anyRect,TrueTex);
		}else{
			GUI.DrawTexture(anyRect,FalseTex);
		}
		
		
		DrawTexturesEXPLAIN();
		
	}
	
	protected void OnceInit(){
		
		// isInit limits the style setup to one run, even when Initialize runs on every draw.
		if(!isInit){
			ansIsThatStyle = MySkin.customStyles[0];
			ansIsThatStyle = MedicalGameManager.SetStyle(ansIsThatStyle);
			isInit = true;
		}
	}
	
}
