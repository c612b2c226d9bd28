/*
 * Runs one quiz popup as an IMGUI component. It has a question phase where answers are taken, an
 * effect phase, an explanation phase, and an end that opens the ranking and destroys the object.
 * Two state values drive it: guiState fades the popup in, keeps it on and fades it out through t,
 * while quizState picks the per-frame logic in QuizUpdate and the drawing in InONGUI. TouchAction
 * is a press/release button machine whose DECIDE step toggles the enlarged-picture overlay, and
 * while the overlay is up Extend_Pinch and SetRect_Extend pan and zoom the picture. Virtual hooks
 * such as ANSEDUpdate and ExplainEnable are where answer handling plugs in, and DataUpdating
 * records results into QuizManager and player ranks.
 */
using UnityEngine;

public class QuizBase : TextManager {
	//クイズ画像などの情報まとめ
	public Texture QuizPicture;				//クイズの拡大画像
	public Texture ClosebuttonPicture;		//クイズ拡大画像の閉じるボタンの画像

	public Rect QPRect;						//クイズ画像の座標指定
	protected Rect qpRect;					//座標を変換して格納するための変数
	protected Rect exqpRect;				//拡大、移動される画像の座標
	public Rect ClosebuttonRect;			//閉じるボタンの座標を行った時は二倍の画像で扱う
	protected Rect closebuttonRect;			//相対座標を変換して格納する閉じるボタンの座標
	
	public Rect QPRectExplain;				//クイズ解説文に表示される比較的大きい画像の座標
	protected Rect qpRectExplain;			//座標を変換して格納するための変数

	protected enum BUTTON_ANIMATION {//ボタンの動き方
		UP,
		DOWN,
		RIGHT,
		LEFT,
	}

	protected Rect answerRect;				//正解を表示するのに使う誤解を招くので修正
	public Rect AnswerRect;				//正解を表示する文字の比較的大きい方の座標
	public Rect AnswerNPRect;			//相対座標を変換して格納する正解の文字の比較的大きい座標

	protected Rect answerLabelRect;
	public Rect AnswerLabelRect;		//正解、正解！、などのラベルの比較的大きい方の座標
	public Rect AnswerLabelNPRect;		//相対座標を変換して格納する正解などのラベルの比較的大きい方の座標

	public Rect AnsIsRect;				//答えは、の座標
	public Rect AnsIsNPRect;			//相対座標を変換して格納する答えはの比較的大きい方のラベルの座標
	protected Rect ansIsRect;

	public Rect ExplainEndRect;			//解説文が終わった後に出てくるボタンの座標
	protected Rect explainEndRect;		//相対座標を変換して格納する解説文が終わったら出てくるボタンの座標

	public Rect QuizTextBackRect;		//解説文に表示される、タップすると表示されるボタンの座標
	protected Rect quizTextBackRect;	//相対座標を変換して格納するタップで表示されるボタンの座標
	
	public string QuestionText;		//クイズ文
	public GUIStyle QTStyle;			//クイズ文の文字の大きさ

	public string ExplainText;		//クイズ解説文
	public GUIStyle ETStyle;			//クイズ解説文の文字の大きさ


	public bool isUsePicture;			//現在のクイズで写真を使うかどうか

	//拡大処理
	protected enum PINCH_STATUS {//クイズ画像が指の操作によって拡大されているかどうか
		NONE=-1,
		UP,
		PINCH,
	}
	/// <summary>
	/// NONE means no transition is pending; Extend_Pinch writes a requested state here and commits
	/// it later in the same call.
	/// </summary>
	protected PINCH_STATUS pinchStatusNext=PINCH_STATUS.NONE;//画像の拡大状況の確認に使用
	
	protected PINCH_STATUS pinchStatus;//画像が拡大しているかどうか
	protected Vector2 quizPictureExtendPos;//拡大した時の画像の座標
	protected Vector2 quizPicturePos;//動かした時の画像の座標
	protected Vector2 extendCenter;//拡大、移動などの処理の開始地点
	protected Vector2 extendCenterHistory;//拡大、移動などを行ったときのスタートの地点を記憶しておきます
	protected Vector2 center;//画像の現在位置
	protected float pinchLength;//画像の大きさ
	/// <summary>
	/// Drawn picture size is texture size times this factor; a pinch keeps it between 0.5 and 3.
	/// </summary>
	protected float extendScale=1.0f;//拡大や縮小された大きさの比率
	/// <summary>
	/// Scale from the previous SetRect_Extend call, so extendScale divided by this is the zoom
	/// change since then.
	/// </summary>
	protected float extendScaleHistory=1.0f;//拡大や縮小をした時の以前の大きさの比率

	protected GUIStyle ansIsThatStyle;

	protected bool isDispQuizText;			//クイズ解説文が表示されているか
	protected bool isPushQTButton;			//クイズ解説文が表示されるボタンが、押されているかどうか
	protected bool isPushEndButton;		//クイズ解説文の終了する、ボタンが押されているかどうか

	public Rect BackExplainRect;			//クイズ解説文の背景の座標
	public Rect ExplainTextRect;			//クイズ解説文の座標

	public Texture2D BGExplainTex;			//クイズ解説文の背景
	public Texture TrueAnsTex;				//答えが◯の時に出す文字の画像
	public Texture FalseAnsTex;				//答えが✕の時に出す文字の画像
	public Texture PictureBackTex;			//クイズ画像を拡大した時に出る背景の画像
	public Texture ExplainEndTex;				//クイズ解説文が終わったときに、出る画像
	public Texture QuizTextBackTex;			//クイズ文を表示するボタンの画像
	public Texture QuizTextBackOffTex;		//クイズ文を表示するボタンが押されている時の画像


	public enum BUTTON_STATUS {//ボタンの状況
		NONE = -1,
		UP,
		TAP,
		DOWN,
		DECIDE,
		CANCEL,
	}
	
	/// <summary>
	/// PICTURE and PICTURE_EXPLAIN are overlays entered from ANS_WAIT and EXPLAIN by ChangeFlag,
	/// and leaving them returns to the same base state.
	/// </summary>
	protected enum QUIZ_STATE {//クイズの状況が入っています
		ANS_WAIT,
		ANS_CHECK,
		ANSED,
		ANS_EFFECT,
		EXPLAIN,
		END,

		PICTURE,
		PICTURE_EXPLAIN,
	}
	protected QUIZ_STATE quizState;//解説文の状況チェックです

	public GameObject TrueEffectPrefab;			//正解画像のエフェクト
	public GameObject FalseEffectPrefab;		//不正解のエフェクト
	protected GameObject effectObj;				//正解時のエフェクト

	
	protected BUTTON_STATUS status_next=BUTTON_STATUS.NONE;//ボタンの状況確認に使う
	
	protected BUTTON_STATUS status;//ボタンの状況
	
	public float FlickSpeed=1.0f;//画像を動かした時のスピード何タッチで動くかはInput_flickの方で書いている
	
	public float ButtonPush=0.8f;//ボタンをタップで押したときにどれだけ縮むか
	
	public int[] FixTextLength=new int[1]{10};//文章が改行される場所を指定します。1区画しか指定できません
	
	public float[] FixSize=new float[1]{2.0f};//指定した改行する場所のサイズ何行目の改行場所をいくつ大きくするかのリスト
	//FixTextLengthが0、FixSizeが1.2f、second文、FixTextLengthが1、FixSizeが1.5fのときに、
	//「一つ目の
	//２つ目の文」、と表示され
	//二行目は全体の文の大きさの1.5倍になる

	void Start () {
		
	}

	void Update () {
		
	}

	void FixedUpdate(){
		// In debug mode Backspace forces END; ENDUpdate starts the fade-out and InUpdate then
		// calls OnDeath once t reaches 0.
		if(MedicalGameManager.DebugMode && Input.GetKeyDown(KeyCode.Backspace)){
			quizState = QUIZ_STATE.END;
			ENDUpdate();
		}
	}

	/// <summary>
	/// Resets typing counters and starts the fade-in. TextEnable runs before quizState is set, so
	/// it loads QuestionText only if quizState is already ANS_WAIT, the enum's first value. When
	/// QuizDataManager reports IsChangeQuizState, the popup jumps straight to EXPLAIN with the full
	/// explanation shown at once, because length is set to its length.
	/// </summary>
	protected virtual void QuizInitialize(){//クイズの最初の状態に関するものです（触るな
		Initialize();
		
		t = 0;
		index = 0;
		array = null;
		
		guiState = GUI_STATE.IN;
		TextEnable();
		
		if(SingletonMonoBehaviour<QuizDataManager>.Instance){
			if(SingletonMonoBehaviour<QuizDataManager>.Instance.IsChangeQuizState){
				quizState = QUIZ_STATE.EXPLAIN;
				mText=ExplainText;
				index=0;
				length=mText.Length;
			}
			else{
				quizState = QUIZ_STATE.ANS_WAIT;
			}
		}
		else{
			quizState = QUIZ_STATE.ANS_WAIT;
		}
	}

	/// <summary>
	/// ExplainEnable switches to the explanation only when quizState is ANS_EFFECT.
	/// </summary>
	protected virtual void ExplainInitialize(){//解説文の表示処理
		ExInitialize();

		t = 0;
		index = 0;
		array = null;
		
		guiState = GUI_STATE.IN;
		ExplainEnable();
	}

	//初期化時に呼ばれる、クイズに含まれるテキスト、背景、閉じるボタンの座標設定
	protected override void Initialize() {
		// Converts inspector Rects to screen Rects; the close button uses the ASPECT_UPPER_RIGHT
		// mode. It is also called from the drawing methods every frame, so layouts follow the
		// current screen.
		textRect = MedicalGameManager.SetRect(this.TextRect,mode);
		backRect = MedicalGameManager.SetRect(this.BackRect,mode);
		
		closebuttonRect = MedicalGameManager.SetRect(ClosebuttonRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_RIGHT);
	}

	protected virtual void ExInitialize() {
		textRect = MedicalGameManager.SetRect(this.ExplainTextRect,mode);
		backRect = MedicalGameManager.SetRect(this.BackExplainRect,mode);
	}

	/// <summary>
	/// IN raises t toward 1 at PopUpSpeed per second, so a speed of 2 fades in over half a second,
	/// and it replays the looping text sound each frame. ON types text and runs quiz logic. OUT
	/// lowers t; at 0, END calls OnDeath and ANS_WAIT fades back in, while other states stay hidden
	/// until something restarts them.
	/// </summary>
	protected override void InUpdate() {
		Debug.Log(guiState);
		Debug.Log(quizState);
		switch (guiState) {
		case GUI_STATE.IN:
			t += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if (t > 1) {
				t = 1;
				// TextEnable again at full opacity resets length to 0 in ANS_WAIT, so question
				// typing starts only once the popup is fully shown.
				TextEnable();
				guiState = GUI_STATE.ON;
			}
			if(SingletonMonoBehaviour<SEManager>.Instance){
				SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.TEXT);
				SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,true);
			}
			break;
		case GUI_STATE.ON:
			TextUpdate();
			
			QuizUpdate();
			break;
		case GUI_STATE.OUT:
			//退場		
			t -= Time.deltaTime * MedicalGameManager.PopUpSpeed;//→2　←0
			if(SingletonMonoBehaviour<SEManager>.Instance){
				SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,false);
			}
			if (t < 0) {
				t = 0;

				if(quizState==QUIZ_STATE.END){
					OnDeath();
				}
				else if(quizState==QUIZ_STATE.ANS_WAIT){
					guiState=GUI_STATE.IN;
				}
			}
			break;
		}
	}

	protected virtual void QuizUpdate(){
		switch(quizState){
		case QUIZ_STATE.ANS_WAIT:
			// Answers are taken only after the whole question has been typed out, when the integer
			// part of length reaches the text length.
			if ((int)length == mText.Length){
				ANS_WAITUpdate();
			} 
			break;
		case QUIZ_STATE.ANS_CHECK:
			break;
		case QUIZ_STATE.ANSED:
			ANSEDUpdate();
			break;
		case QUIZ_STATE.ANS_EFFECT:
			ANS_EFFECTUpdate();
			break;
		case QUIZ_STATE.EXPLAIN:
			EXPLAINUpdate();
			break;
		case QUIZ_STATE.END:
			ENDUpdate();
			break;
		case QUIZ_STATE.PICTURE:
		case QUIZ_STATE.PICTURE_EXPLAIN:
			PICTUREUpdate();
			break;
		}
	}

	protected virtual void ANS_WAITUpdate(){//クイズを選択肢が出て、ユーザーが選ぶ時間
		
		TouchAction();
		
		//回答 
		
		if(isUsePicture){
			// Each frame resets the enlarged view to fit the screen at the picture's aspect ratio;
			// a 1024-wide texture fitted to 2048 pixels gives extendScale 2.0.
			extendScaleHistory=1f;
			exqpRect = MedicalGameManager.SetAspectRect(new Rect(0f,0f,Screen.width,Screen.height),(float)QuizPicture.width/QuizPicture.height);
			extendScale = exqpRect.width/QuizPicture.width;
		}
	}

	protected virtual void ANS_CHECKUpdate(){
	}

	protected virtual void ANSEDUpdate(){//回答が終わった時の処理　
		// OUT with ANS_EFFECT matches neither branch in InUpdate, so the popup stays hidden until
		// ExplainEnable is called.
		quizState=QUIZ_STATE.ANS_EFFECT;
		guiState = GUI_STATE.OUT;
	}

	protected virtual void ANS_EFFECTUpdate(){//回答が終わって、エフェクトを表示するときの処理
	}

	protected virtual void EXPLAINUpdate(){//説明文がはじまって、解説画像を押して終わるまで//「解説文」を表示する
		
		TouchAction();
		
	}

	protected virtual void ENDUpdate(){//クイズの終了処理
		// quizState is END here, so once the fade-out reaches 0 InUpdate calls OnDeath.
		guiState=GUI_STATE.OUT;
	}

	protected virtual void PICTUREUpdate(){
		// TouchAction comes first so a tap on the close button can leave the overlay; Extend_Pinch
		// updates the scale that SetRect_Extend uses when drawing.
		TouchAction();
		Extend_Pinch();
	}

	protected override void InONGUI() {
		// The popup's alpha follows the fade value t.
		GUI.color = new Color(1f,1f,1f,t);
		GUI.depth=0;
		
		switch(quizState){
		case QUIZ_STATE.ANS_WAIT:
		case QUIZ_STATE.ANS_CHECK:
		case QUIZ_STATE.ANSED:
		case QUIZ_STATE.ANS_EFFECT:
			QuizInONGUI();
			break;
		case QUIZ_STATE.EXPLAIN:
			ExplainInONGUI();
			break;
		case QUIZ_STATE.END:
			ExplainInONGUI();
			break;
		case QUIZ_STATE.PICTURE:
			QuizInONGUI();
			PictureInONGUI();
			break;
		case QUIZ_STATE.PICTURE_EXPLAIN:
			ExplainInONGUI();
			PictureInONGUI();
			break;
		}
	}

	protected virtual void QuizInONGUI() {
		Rect rect=new Rect();
		Initialize();
		
		// 背景
		rect = MedicalGameManager.RectTimes( backRect, t * (1f+0.02f*Aninum),TextAnchor.MiddleCenter );
		GUI.DrawTexture( rect, BGTex );
		
		switch (guiState) {
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			// テキスト
			GUI.Label( textRect, mText.Substring(0,(int)length), QTStyle );
			
			break;
		case GUI_STATE.OUT:
			break;
		}
	}

	protected virtual void ExplainInONGUI() {
		Rect rect=new Rect();

		// Swaps textRect and backRect to the explanation layout each frame.
		ExInitialize();
		// 背景
		rect = MedicalGameManager.RectTimes( backRect, t * (1f+0.02f*Aninum),TextAnchor.MiddleCenter );
		GUI.DrawTexture( rect, BGExplainTex );

		if(isUsePicture){
			//クイズの画像
			rect = RectAnimator(qpRectExplain,BUTTON_ANIMATION.DOWN);
			GUI.DrawTexture(rect,QuizPicture);
		}

		// 答えは
		rect=RectAnimator(ansIsRect,BUTTON_ANIMATION.DOWN);
		GUI.Label(rect,"答えは",ansIsThatStyle);
		
		switch (guiState) {
		case GUI_STATE.IN:
			break;
		case GUI_STATE.ON:
			// テキスト
			GUI.Label( textRect, mText.Substring(0,(int)length), ETStyle );

			break;
		case GUI_STATE.OUT:
			break;
		}
	}

	/// <summary>
	/// exqpRect is passed back into SetRect_Extend each frame, so panning and zoom build up across
	/// frames.
	/// </summary>
	protected virtual void PictureInONGUI() {
		Initialize();
		GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),PictureBackTex);
		
		
		exqpRect = SetRect_Extend(exqpRect);
		GUI.DrawTexture(exqpRect,QuizPicture);
		GUI.DrawTexture(closebuttonRect,ClosebuttonPicture);
	}
	
	/// <summary>
	/// If two or more characters are still hidden it stops the typing sound and shows the rest at
	/// once; for example length 3 of 10 jumps to 10.
	/// </summary>
	protected override void InTextUpdate() {
		if(length<mText.Length-1){
			if(SingletonMonoBehaviour<SEManager>.Instance){
				SingletonMonoBehaviour<SEManager>.Instance.Loop(SEID.TEXT,false);
			}
			length = mText.Length;
		}
	}
	
	/// <summary>
	/// Acts only in ANS_WAIT, where it restarts typing of the question from zero.
	/// </summary>
	protected override void   TextEnable() {
		if(quizState==QUIZ_STATE.ANS_WAIT){
			index=0;
			length=0;
			mText=QuestionText;
		}
	}

	/// <summary>
	/// Only from ANS_EFFECT: switches the layout and text to the explanation, shows it fully at
	/// once, and fades the popup back in.
	/// </summary>
	public virtual void ExplainEnable(){
		if(quizState==QUIZ_STATE.ANS_EFFECT){
			ExInitialize();
			quizState=QUIZ_STATE.EXPLAIN;
			
			guiState=GUI_STATE.IN;
			mText=ExplainText;
			index=0;
			length=mText.Length;
		}
	}

	protected virtual void OnDeath() {
		// Sets the turn to quiz ranking, wakes the ranking display, saves quiz data, shows the
		// menu, and destroys this object, which is why it runs last.
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.QUIZ_RANKING;
		if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance){
			SingletonMonoBehaviour<QuizSelectAwaker>.Instance.AwakeRanking();
		}
		if(SingletonMonoBehaviour<QuizDataManager>.Instance){
			SingletonMonoBehaviour<QuizDataManager>.Instance.SaveData();
		}
		Debug_selectGamemode.IsMenuShown = true;
		Destroy(this.gameObject);
	}

	protected virtual void BeforeDeath(){
		// With t at 1 and quizState END, the next ON frame calls ENDUpdate, and the popup fades
		// out from full opacity.
		t=1;
		quizState=QUIZ_STATE.END;
		if(effectObj){
			effectObj.GetComponent<TFEffect>().Aninum=1;
		}
	}
	
	/// <summary>
	/// Offsets a copy of the Rect by (1 - t) of its own size. With height 100 and t 0.25, DOWN
	/// moves it 75 up, and at t 1 it sits in place.
	/// </summary>
	protected Rect RectAnimator (Rect rec,BUTTON_ANIMATION mode) {
		Rect rect = new Rect(rec.x,rec.y,rec.width,rec.height);
		
		switch(mode){
		case BUTTON_ANIMATION.UP:
			rect.y += rect.height * (1-t);
			break;
		case BUTTON_ANIMATION.DOWN:
			rect.y -= rect.height * (1-t);	
			break;
		case BUTTON_ANIMATION.RIGHT:
			rect.x += rect.width * (1-t);
			break;
		case BUTTON_ANIMATION.LEFT:
			rect.x -= rect.width * (1-t);	
			break;
		}
		
		return rect;
	}
	
	/// <summary>
	/// Counts the question for entry quiznum. On a correct result it also counts a correct answer
	/// and raises QuizRank for every player whose TempAnswerRanks entry is neither NOT_JOIN nor
	/// FALSE.
	/// </summary>
	protected virtual void DataUpdating(bool result,int quiznum){
		GetComponentInChildren<QuizManager>().QuizDatas[quiznum].NumOfQuestions++;
		if(result){
			GetComponentInChildren<QuizManager>().QuizDatas[quiznum].NumOfCollects++;
			if(SingletonMonoBehaviour<GameSceneManager>.Instance){
				for(int i=0;i<MedicalGameManager.PlayerMaxNum;i++){
					if(SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[i]!=ANSWER_TYPE.NOT_JOIN&&
					   SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[i]!=ANSWER_TYPE.FALSE
					   ){
						if(result){
							SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[i].GetComponent<CharaBase>().QuizRank++;
						}
					}
				}
			}
		}
	}

	protected virtual void DataUpdating(bool result){
		// Uses QuizManager's firstId as the entry index.
		DataUpdating(result,GetComponentInChildren<QuizManager>().firstId);
	}
	
	/// <summary>
	/// Single-player form: a correct result raises QuizRank for player playernum only.
	/// </summary>
	protected virtual void DataUpdating(bool result,int quiznum,int playernum){
		GetComponentInChildren<QuizManager>().QuizDatas[quiznum].NumOfQuestions++;
		if(result){
			GetComponentInChildren<QuizManager>().QuizDatas[quiznum].NumOfCollects++;
			if(SingletonMonoBehaviour<GameSceneManager>.Instance){
				SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[playernum].GetComponent<CharaBase>().QuizRank++;		
			}
		}
	}
	//写真の拡大処理
	protected Rect SetRect_Extend(Rect quizpicrect){
		// One touch pans through Input_flick. Two touches zoom about extendCenter by the scale
		// change since the last call. The size is always recomputed from the texture size times
		// extendScale.
		Rect resultRect = quizpicrect;
		Vector2 pos = new Vector2(quizpicrect.x,quizpicrect.y);
		
		if (isUsePicture) {
			float scale_r = extendScale / extendScaleHistory ;
			
			
			if(Input.touchCount==1){
				pos = Input_flick(pos);
				quizPicturePos=pos;
			}
			else if(Input.touchCount==2){
				pos = MovePoint_Extend(pos, extendCenter,scale_r); 
				quizPictureExtendPos=pos;
			}
			
			extendScaleHistory=extendScale;
			
			resultRect = new Rect(pos.x,pos.y,QuizPicture.width*extendScale,QuizPicture.height*extendScale);
		}
		return resultRect;
	}

	/// <summary>
	/// Scales point p about q by s so q stays fixed on screen. For p.x 100, q.x 300 and s 2 the
	/// result is -100, and the old 300 point, 400 away at double size, lands on 300 again. It
	/// returns zero unless exactly two touches are down.
	/// </summary>
	protected Vector2 MovePoint_Extend(Vector2 p, Vector2 q, float s){
		Vector2 rp = new Vector2(0f,0f);
		if(Input.touchCount==2){
			rp.x = p.x - (q.x - p.x) * (s-1.0f);
			rp.y = p.y - (q.y - p.y) * (s-1.0f);
		}
		
		return rp;
	}
	
	/// <summary>
	/// lw and lh are the screen size minus the picture size; a negative value means the picture is
	/// larger than the screen on that axis.
	/// </summary>
	protected Vector2 MoveLimits(Vector2 quizpicpos){
		float lw = Screen.width - QuizPicture.width*extendScale;
		float lh = Screen.height - QuizPicture.height*extendScale;
		
		quizpicpos.x=MoveLimitsLine(lw,quizpicpos.x,true);
		quizpicpos.y=MoveLimitsLine(lh,quizpicpos.y,false);

		return quizpicpos;
	}

	/// <summary>
	/// A larger picture is kept in [max, 0] so no gap shows, and a smaller one in [0, max] so it
	/// stays on screen. With a 1000 screen and a 1500 picture, x stays in [-500, 0]. Nothing is
	/// clamped during a two-finger gesture.
	/// </summary>
	protected float MoveLimitsLine(float max,float p,bool a){
		float rp = p;
		if(Input.touchCount!=2){
			if(max<0.0f){
				if(p>0.0f){
					rp = 0.0f;
				}
				else if(p<max){
					rp = max;
				}
			}
			else{
				if(p<0.0f){
					rp = 0.0f;
				}
				else if(p>max){
					rp = max;
				}
			}
		}
		return rp;

	}
	protected Vector2 Input_flick(Vector2 p){
		// Drag distance is multiplied by zoom, and y is subtracted because touch y grows upward
		// while GUI y grows downward.
		float realFixScale = FlickSpeed*extendScale;
		
		
		if(Input.touchCount==1){
			Touch touches = Input.touches[0];
			
			if(touches.phase == TouchPhase.Moved){
				p.x = p.x + touches.deltaPosition.x*realFixScale;
				p.y = p.y - touches.deltaPosition.y*realFixScale;
			}
		}
		
		p = MoveLimits(p);
		return p;
	}

	/// <summary>
	/// pinchStatus starts at UP, the enum's zero value. Two or more touches record the starting
	/// finger distance and midpoint and switch to PINCH; fewer than two switch back to UP.
	/// </summary>
	protected void Extend_Pinch(){//画像を拡大する動作
		
		switch(pinchStatus){
		case PINCH_STATUS.UP:
			if(Input.touchCount > 1){//二タッチ以上したら状態をpinchに変更する
				
				Touch t1 = Input.touches[0];
				Touch t2 = Input.touches[1];
				
				pinchLength = Vector2.Distance(t1.position, t2.position);
				
				center = (t1.position + t2.position ) * 0.5f;
				
				pinchStatusNext = PINCH_STATUS.PINCH;
			} 
			break;
		case PINCH_STATUS.PINCH:
			if(Input.touchCount < 2){
				pinchStatusNext = PINCH_STATUS.UP;
			}		
			break;
		}
		
		// Commits the pending state once, so a pinch that starts this frame runs the PINCH branch
		// below at once with a ratio of 1.
		while(pinchStatusNext != PINCH_STATUS.NONE){
			pinchStatus = pinchStatusNext;
			pinchStatusNext = PINCH_STATUS.NONE;
		}
		
		switch(pinchStatus){
		case PINCH_STATUS.PINCH:
			float length;
			
			Touch t1 = Input.touches[0];
			Touch t2 = Input.touches[1];
			
			length = Vector2.Distance(t1.position, t2.position);
			
			// pinchLength is updated every frame, so the ratio is incremental: a distance of 200
			// growing to 220 takes an extendScale of 2 to 2.2.
			float scale = length / pinchLength;
			
			float target = this.extendScale * scale;
			
			//拡大し過ぎたら止める
			if( target < 0.5 ){
				this.extendScale = 0.5f;
			}else if( target > 3){
				this.extendScale = 3f;
			}else{
				this.extendScale = target;
			}
			
			//とらえた領域の中心からの出力
			extendCenter = center;
			// The midpoint from the start of the pinch is flipped into GUI y-down coordinates.
			extendCenter.y=Screen.height - center.y;
			
			pinchLength = length;
			break;
		}
	}

	/// <summary>
	/// Press/release machine for finger 0. UP goes to TAP if the press lands in RectSelect,
	/// otherwise DOWN. TAP becomes DECIDE on release or CANCEL if the finger slides off. DOWN and
	/// CANCEL wait for release. DECIDE returns to UP on the next call.
	/// </summary>
	protected void TouchAction() {
		
		switch (status) {
		case BUTTON_STATUS.UP:
			if( Input.touchCount > 0 ){
				Touch t = Input.GetTouch(0);
				
				Vector2 tPos = t.position;
				tPos.y = Screen.height - tPos.y;
				// Only finger id 0 starts a press, so other fingers, such as the second finger of
				// a pinch, do not.
				if(t.fingerId==0){
					Rect rec = RectSelect();
					if(rec.Contains(tPos)){
						status_next = BUTTON_STATUS.TAP;
					}
					else{
						status_next = BUTTON_STATUS.DOWN;
					}
				}
			}
			break;
		case BUTTON_STATUS.TAP:
			if( Input.touchCount == 0 || !foundFingerID() ){
				status_next = BUTTON_STATUS.DECIDE;
			}else{
				Touch t = Input.GetTouch(0);
				Vector2 tPos = t.position;
				tPos.y = Screen.height - tPos.y;
				
				Rect rec = RectSelect();
				if(!rec.Contains(tPos)){
					status_next = BUTTON_STATUS.CANCEL;
				}
			}
			break;
		case BUTTON_STATUS.DOWN:
		case BUTTON_STATUS.CANCEL:
			if( Input.touchCount == 0 || !foundFingerID() ){
				status_next = BUTTON_STATUS.UP;
			}
			break;
		case BUTTON_STATUS.DECIDE:
			status_next = BUTTON_STATUS.UP;
			break;
		}
		
		while (status_next != BUTTON_STATUS.NONE) {
			status = status_next;
			status_next = BUTTON_STATUS.NONE;
			switch (status) {
			case BUTTON_STATUS.TAP:
				break;
			case BUTTON_STATUS.DOWN:
				break;
			case BUTTON_STATUS.CANCEL:
				break;
			case BUTTON_STATUS.DECIDE:
				ChangeFlag();
				//クイズ画像の取り扱い
				break;
			case BUTTON_STATUS.UP:
				break;
			}
		}
	}

	/// <summary>
	/// True while any current touch has finger id 0.
	/// </summary>
	protected bool 	foundFingerID(){
		bool result = false;
		
		if( Input.touchCount > 0){
			foreach(Touch t in Input.touches){
				if(t.fingerId == 0) result = true;
			}
		}
		
		return result;
	}

	// 拡大するために使うもの
	protected Rect RectSelect(){
		// Other states get a zero-size Rect, so every press there goes to DOWN and never toggles
		// anything.
		switch(quizState){
		case QUIZ_STATE.ANS_WAIT:
			return qpRect;
		case QUIZ_STATE.EXPLAIN:
			return qpRectExplain;
		case QUIZ_STATE.PICTURE:
		case QUIZ_STATE.PICTURE_EXPLAIN:
			return closebuttonRect;
		default:
			return new Rect(0f,0f,0f,0f);
		}
	}
	
	//拡大縮小ボタンの切り替え
	private void ChangeFlag() {
		
		//クイズ画像の拡大状態にもよる
		switch(quizState){
		case QUIZ_STATE.ANS_WAIT:
			quizState = QUIZ_STATE.PICTURE;
			break;
		case QUIZ_STATE.PICTURE:
			quizState = QUIZ_STATE.ANS_WAIT;
			break;
		case QUIZ_STATE.EXPLAIN:
			quizState = QUIZ_STATE.PICTURE_EXPLAIN;
			break;
		case QUIZ_STATE.PICTURE_EXPLAIN:
			quizState = QUIZ_STATE.EXPLAIN;
			break;
		}
	}
	
	/// <summary>
	/// Centres the Rect on a moving single finger, converting touch y to GUI y.
	/// </summary>
	protected Rect SetRect_Move(Rect rec){
		Rect rect = rec;
		Vector2 pos = new Vector2(rec.x,rec.y);
		
		if( Input.touchCount == 1 ){
			Touch t = Input.touches[0];
			if( t.phase == TouchPhase.Moved ){		
				Vector2 touchPos = t.position;
				pos.x = touchPos.x - rect.width/2f;
				pos.y = Screen.height-t.position.y - rect.height/2f;
			}
		}
		
		rect = new Rect(pos.x,pos.y,rec.width,rec.height);
		
		return rect;
	}
	
	/// <summary>
	/// The question button slides up with t. When it is on, the question background and text are
	/// redrawn at their inspector layout. The end button shrinks to ButtonPush (0.8) about its
	/// centre while pressed.
	/// </summary>
	protected virtual void DrawTexturesEXPLAIN(){
		Rect rect=new Rect();
		
		//クイズ文を表示するボタンを表示する
		rect = RectAnimator(quizTextBackRect,BUTTON_ANIMATION.UP);
		if(isDispQuizText){
			GUI.DrawTexture(rect,QuizTextBackTex);
			
			rect = MedicalGameManager.SetRect( BackRect, mode );
			GUI.DrawTexture( rect, BGTex );
			
			//ここに最初に表示されるテキストを表示
			rect = MedicalGameManager.SetRect( TextRect, mode );
			GUI.Label( rect, QuestionText, QTStyle );
		}
		
		//クイズ解説文が表示されていない状況ならオフの画像を表示する
		else {
			GUI.DrawTexture(rect,QuizTextBackOffTex);
		}
		
		
		rect = RectAnimator(explainEndRect,BUTTON_ANIMATION.UP);
		
		//解説文終了ボタンが押された時に押された感じを再現
		if(isPushEndButton){
			rect = MedicalGameManager.RectTimes( rect, ButtonPush, TextAnchor.MiddleCenter );
		}
		//解説文が表示された時に表示される解説文終了ボタンの画像を動かす
		GUI.DrawTexture(rect,ExplainEndTex);
		
	}
	
	/// <summary>
	/// Works only in EXPLAIN. A button acts only when a touch begins and ends inside it.
	/// </summary>
	protected void TouchActionExplain(){
		//クイズ解説文が出ているときに
		if(quizState==QUIZ_STATE.EXPLAIN){
			for( int i=0; i<Input.touchCount; i++){
				
				//タッチの状況入れ（位置とか　もろもろ）
				Touch t = Input.GetTouch(i);
				Vector2 pos = t.position;
				pos.y = Screen.height-pos.y;
				//解説文の終わりを選ぶボタンに触れている時
				if(explainEndRect.Contains(pos)){
					//指を触れさせた時（念のため）
					if(t.phase == TouchPhase.Began){
						//クイズ解説文終了ボタンをタップしています
						isPushEndButton = true;
					}
					//タップを離した時
					else if(t.phase == TouchPhase.Ended && isPushEndButton){
						//とりあえずタップを離せば処理する
						isPushEndButton = false;
						// Ending the explanation goes through BeforeDeath, which leads to OnDeath
						// after the fade-out.
						BeforeDeath();
						if(SingletonMonoBehaviour<SEManager>.Instance){
							SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
						}
						//終了処理
					}
				}
				//解説文の終わってボタンを押していない
				else{
					// Any touch outside the end button, including another finger, cancels a
					// pending press.
					isPushEndButton = false;
				}
				//解説文を表示/非表示とするボタンの座標範囲内である
				if(quizTextBackRect.Contains(pos)){
					
					//指が触れた瞬間
					if( t.phase == TouchPhase.Began ){
						isPushQTButton = true;
					}
					//タップしたらどうするかを記述する(フラグ処理)
					else if(t.phase == TouchPhase.Ended && isPushQTButton){
						isPushQTButton=false;
						// Each completed tap flips whether the question is shown over the
						// explanation.
						if(isDispQuizText){
							isDispQuizText=false;
						}
						else{
							isDispQuizText=true;
						}
					}
				}
			}
			
			//タッチ数が0
			if(Input.touchCount<=0){
				isPushEndButton = false;
			}
		}
	}
}
