/*
 * Draws one guide-book card for a quiz entry and turns taps on its quiz and explain buttons into
 * quiz scene loads. InstanceInitialize stores the entry data and extracts its question text.
 * ChildUpdate receives the card's screen rect each time it moves, rescales the fonts and
 * recomputes the inner rects as percentages of the card. Update handles touches only in TITLE_GB
 * with no event active and the card's left edge on screen. OnGUI stops drawing once the card lies
 * fully left of the screen.
 */
using UnityEngine;

public class GuidBookChild : MonoBehaviour {

	public GUISkin MySkin;
	public Texture MainBaseTex;
	public Texture OffTex;
	public Texture QuizButtonTex;
	public Texture ExplainButtonTex;
	
	private Texture typeTex;
	
	public Rect NumberRect;
	public Rect TypeRect;
	public Rect NoQRect;
	public Rect PoCRect;
	public Rect QuizTextRect;
	public Rect QuizButtonRect;
	public Rect ExplainButtonRect;
	
	private Rect numberRect;
	private Rect typeRect;
	private Rect noQRect;
	private Rect poCRect;
	private Rect quizTextRect;
	private Rect quizButtonRect;
	private Rect explainButtonRect;
	
	private GUIStyle numberStyle;
	private GUIStyle noqStyle;
	private GUIStyle pocStyle;
	private GUIStyle textStyle;

	/// <summary>
	/// Entry data set by InstanceInitialize; numOfQuestions 0 marks an entry that is shown dimmed
	/// and locked.
	/// </summary>
	private int number;
	private QUIZ_TYPE quizType;
	private int numOfQuestions;
	private float perOfCollect;
	
	private string quizText = string.Empty;
	public int TextLengthMax = 30;
	
	private Rect mainRect;
	
	private bool isPushQuiz;
	private bool isPushExp;
	
	/// <summary>
	/// One percent of the card's width and height; the public design rects are in these percent
	/// units.
	/// </summary>
	private float baseX;
	private float baseY;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.TITLE_GB){
			return;
		}
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE){
			return;
		}
		if(mainRect.x > 0){
			TouchAction();
		}
	}
	
	void OnGUI(){
		if(mainRect.xMax < 0){
			return;
		}
		
		GUI.depth = 0;
		// Entries with no questions are drawn greyed and semi-transparent, show "???" instead of
		// their text, and TouchAction ignores them.
		if(numOfQuestions == 0){
			GUI.color = new Color(0.8f,0.8f,0.8f,0.6f);
		}
		
		GUI.DrawTexture(mainRect,MainBaseTex);
		
		string str = string.Empty;
		
		// D3 pads to three digits, so 7 becomes "No.007".
		str = "No." + string.Format("{0,0:D3}",number);
		
		GUI.Label(numberRect,str,numberStyle);
		
		// The count display is capped at 999.
		if(numOfQuestions > 999){
			str = string.Format("{0,0:D}",999);
		}else{
			str = string.Format("{0,0:D}",numOfQuestions);
		}
		GUI.Label(noQRect,str,noqStyle);
		
		// perOfCollect is a fraction, truncated to a whole percentage: 0.756 shows as 75.
		str = string.Format("{0,0:D}",(int)(perOfCollect*100));
		GUI.Label(poCRect,str,pocStyle);
		
		if(numOfQuestions == 0){
			GUI.Label(quizTextRect,"???",textStyle);
		}else{
			GUI.Label(quizTextRect,quizText,textStyle);
		}
		
		Rect drawRect = new Rect();
		
		drawRect = quizButtonRect;
		if(isPushQuiz){
			drawRect = MedicalGameManager.RectTimes(quizButtonRect,0.8f,TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(drawRect,QuizButtonTex);
		
		drawRect = explainButtonRect;
		if(isPushExp){
			drawRect = MedicalGameManager.RectTimes(explainButtonRect,0.8f,TextAnchor.MiddleCenter);
		}
		GUI.DrawTexture(drawRect,ExplainButtonTex);
		
		GUI.DrawTexture(typeRect,typeTex);
	}
	
	public void InstanceInitialize(int num,QUIZ_TYPE type,int noq,float poc,TextAsset taset,Texture typetex){
		number = num;
		quizType = type;
		numOfQuestions = noq;
		perOfCollect = poc;
		SetQuizText(taset);
		typeTex = typetex;
	}
	
	private void TouchAction(){		
		if(numOfQuestions == 0){
			return;
		}
		
		for(int i=0;i<Input.touchCount; i++){
			
			Touch touch = Input.GetTouch(i);
			
			Vector2 touchPos = new Vector2();
			touchPos = touch.position;
			touchPos.y = Screen.height - touchPos.y;
			
			// The quiz and explain checks are separate, so each touch is tested against both
			// buttons. A touch outside a button clears that button's press.
			if(MedicalGameManager.IsInRectangle(touchPos,quizButtonRect)){
				if(touch.phase == TouchPhase.Began){
					isPushQuiz = true;
				}else if(isPushQuiz && touch.phase == TouchPhase.Ended){
					QuizButtonAction();
					isPushQuiz = false;
	            }
			}else{
				isPushQuiz = false;
			}
			if(MedicalGameManager.IsInRectangle(touchPos,explainButtonRect)){
				if(touch.phase == TouchPhase.Began){
					isPushExp = true;
				}
				if(isPushExp && touch.phase == TouchPhase.Ended){
					ExplainButtonAciton();
					isPushExp = false;
	            }
			}else{
				isPushExp = false;
			}
		}
	}
	
	private void QuizButtonAction(){
		// Both buttons load the same entry; the last argument is false for the quiz and true for
		// the explanation.
		SingletonMonoBehaviour<QuizDataManager>.Instance.LoadQuizScene(number,quizType,false);
	}
	private void ExplainButtonAciton(){
		SingletonMonoBehaviour<QuizDataManager>.Instance.LoadQuizScene(number,quizType,true);
	}
	
	public void ChildUpdate(Rect rectan){
		mainRect = rectan;
		
		baseX = mainRect.width/100;
		baseY = mainRect.height/100;
		
		// Styles are rebuilt on every call with baseX, so text size follows the card width.
		numberStyle = MedicalGameManager.SetStyle(MySkin.customStyles[0],baseX);
		noqStyle = MedicalGameManager.SetStyle(MySkin.customStyles[1],baseX);
		pocStyle = MedicalGameManager.SetStyle(MySkin.customStyles[2],baseX);
		textStyle = MedicalGameManager.SetStyle(MySkin.customStyles[3],baseX);
		
		RectSet();
	}
	
	private void RectSet(){
		numberRect = RectSetKai(NumberRect);
		typeRect = RectSetKai(TypeRect);
		noQRect = RectSetKai(NoQRect);
		poCRect = RectSetKai(PoCRect);
		quizTextRect = RectSetKai(QuizTextRect);
		quizButtonRect = RectSetKai(QuizButtonRect);
		explainButtonRect = RectSetKai(ExplainButtonRect);
	}
	
	private Rect RectSetKai(Rect rect){
		// Example: card (200,100,400,300) gives baseX 4 and baseY 3, so design rect (10,20,30,5)
		// maps to (240,160,120,15).
		Rect returnRect = new Rect(mainRect.x + rect.x*baseX,
									mainRect.y + rect.y*baseY,
									rect.width*baseX,
									rect.height*baseY);
		return returnRect;
	}
	
	private void SetQuizText(TextAsset asset){
		string ss = asset.text;
		
		char[] delimiter = {'\r', '\n'};
		string[] lines;
		
		// When CRLF is present, the text is split on both characters and empty entries are
		// dropped. Otherwise it is split on LF only, and blank lines stay.
		if (ss.IndexOf ("\r\n") >= 0) //Windows
		{
			lines = ss.Split (delimiter, System.StringSplitOptions.RemoveEmptyEntries);
		}
		else //Mac or Linux
		{
			lines = ss.Split ("\n"[0]);
		}
		
		// Collects the lines after a line equal to "q", up to the next "qe" or the end, matched
		// case-insensitively and joined with newlines. Several q blocks append to the same text.
		// Example: q, A, B, qe gives "A\nB".
		for(int i=0;i<lines.Length;i++){
			if(lines[i].Equals("q",System.StringComparison.CurrentCultureIgnoreCase)){
				i++;
				if(i < lines.Length){
					while(!lines[i].Equals("qe",System.StringComparison.CurrentCultureIgnoreCase)){
						quizText += lines[i];
						i++;
						if(i >= lines.Length){
							break;
						}
						if(!lines[i].Equals("qe",System.StringComparison.CurrentCultureIgnoreCase)){
							quizText += "\n";
						}
					}
				}
			}
		}
		// Long text is cut to TextLengthMax characters with "..." added; with 30, a 40-character
		// text keeps its first 30 characters.
		if(quizText.Length > (TextLengthMax-1)){
			quizText = quizText.Substring(0,TextLengthMax) + "...";
		}
	}
}
