/*
 * An OnGUI panel showing one player's name, money, stars and provisional rank, plus a row of mini
 * frames for the other players. Each Update picks a GUI state from the turn state and Aninum, and
 * fades Aninum in or out. In the ON state, a touch on a mini frame retargets displayIndex to that
 * player. GetInfo caches the chosen player's CharaBase values and finds the rank in
 * GameSceneManager's TempRankOrder. OnGUI draws with alpha Aninum, and the text only appears once
 * Aninum reaches 1. The parent object must carry GameSceneManager.
 */
using UnityEngine;

/// <summary>
/// プレイヤー情報(現在地点よりキャラクターごとに)
/// </summary>
public class CharaInfo : BaseButton
{
	
	/* 変数定義 */

	//各プレイヤー間の間隔
	public float Blank;

	//背景テクスチャ
	public Texture BaseTex;

	//ランキングテクスチャたち
	public Texture[] RankTexs;

	//情報フレーム
	//桃太郎色
	public Texture[] InfoFrames;
	//miniフレーム
	public Texture[] miniFrames;

	//GUI文章的スキン
	public GUISkin MySkin;

	//自分の名前
	private string charaName;
	/// <summary>
	/// Cached copies compared in GetInfo, so the rank lookup only reruns when a shown value or the
	/// shown player changes.
	/// </summary>
	private int charaMoney;
	private int charaStar;
	private int charaRank;	//順位

	/* rectたち */
	public Rect NameRect = new Rect();
	public Rect MoneyRect = new Rect();
	public Rect StarRect = new Rect();
	public Rect BaseRect = new Rect();
	public Rect MiniBaseRect = new Rect();
	private Rect[] miniRect;
	private Rect nameRect = new Rect();
	private Rect moneyRect = new Rect();
	private Rect starRect = new Rect();

	private GUIStyle myNameStyle;
	private GUIStyle myMoneyStyle;
	private GUIStyle myStarStyle;

	private int displayIndex;
	private int nowDispIndex;
	
	private void Start ()
	{
		// Placeholder values; nowDispIndex = -1 below guarantees that the first GetInfo with a
		// valid index refreshes them.
		charaMoney = -100;
		charaStar = -100;
		charaName = "dkdkdkdkd";	//de fo

		Initialize();

		guiState = GUI_STATE.OUT;
		
		nowDispIndex = -1;
	}

	private void Update ()
	{
		// The panel is forced out in the listed turn states, counts as ON only once fully faded
		// in, and is fading in otherwise.
		if(MedicalGameManager.CheckTurnState(NotWorkTurnState))
		{
			guiState = GUI_STATE.OUT;
		}
		else if(Aninum >= 1)
		{
			guiState = GUI_STATE.ON;
		}
		else
		{
			guiState = GUI_STATE.IN;
		}

		// Reset to the current turn player every frame, so a touch on a mini frame only switches
		// the view for the frames it is held.
		displayIndex = MedicalGameManager.TurnInTurn;

		switch(guiState)
		{
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if(Aninum > 1)
			{
				Aninum = 1;
			}
			GetInfo(displayIndex);
			break;

		case GUI_STATE.ON:
			// During the listed events, touch handling and info refresh are skipped for that
			// frame.
			if(MedicalGameManager.CheckEvent(NotWorkEvent))
			{
				return;
			}
			TouchAction();
			GetInfo(displayIndex);
			break;

		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if(Aninum < 0)
			{
				Aninum = 0;
			}
			break;
		}
	}
	

	//描画
	private void OnGUI()
	{
		// Nothing is drawn once the panel is fully faded out.
		if(guiState == GUI_STATE.OUT && Aninum <= 0)
		{
			return;
		}

		InOnGUI();
	}

	//初期化
	private void Initialize()
	{
		RectIni();
		
		myNameStyle =  MedicalGameManager.SetStyle(MySkin.customStyles[1]);
		myMoneyStyle =  MedicalGameManager.SetStyle(MySkin.customStyles[2]);
		myStarStyle =  MedicalGameManager.SetStyle(MySkin.customStyles[3]);
	}

	//画面タッチの処理
	private void TouchAction()
	{
		for(int i=0; i<Input.touchCount; i++)
		{
			Touch nowTouch = Input.GetTouch(i);
			Vector2 tempPos = nowTouch.position;
			// Touch y counts up from the bottom of the screen, while GUI rects count down from the
			// top.
			tempPos.y = Screen.height - tempPos.y;

			for(int j=0; j<miniRect.Length; j++)
			{
				if(isInRectangle(tempPos, miniRect[j]))
				{
					// Mini frame j stands for the j+1-th player after the current one. For
					// example, with 4 players and TurnInTurn 2, j = 1 selects player 0.
					displayIndex = (MedicalGameManager.TurnInTurn + j + 1)%MedicalGameManager.PlayerMaxNum;
				}
			}
		}
	}

	//演出に合わせた描画
	private void InOnGUI()
	{
		// Rects and styles are rebuilt on every OnGUI call, so screen size changes take effect
		// immediately.
		Initialize();

		GUI.color = new Color(1,1,1,Aninum);
		Rect tempRect;
		
		tempRect = RectAnimator(buttonRect,BUTTON_ANIMATION.DOWN);
		GUI.DrawTexture(tempRect, BaseTex);
		
		// The coloured frame is drawn only when displayIndex names an existing player.
		if(displayIndex >= 0 && transform.parent.GetComponent<GameSceneManager>().PlayerList.Count > displayIndex)
		{
			GUI.DrawTexture(tempRect, InfoFrames[(int)MedicalGameManager.CharaType[displayIndex]]);
		}

		// charaRank is the player's position in TempRankOrder, set by GetInfo.
		GUI.DrawTexture(tempRect, RankTexs[charaRank]);
		
		for(int i=1; i<=miniRect.Length; i++)
		{
			tempRect = RectAnimator(miniRect[i-1],BUTTON_ANIMATION.DOWN);

			// Uses the same mapping as TouchAction, with i = j + 1.
			GUI.DrawTexture(tempRect, miniFrames[(int)MedicalGameManager.CharaType[(MedicalGameManager.TurnInTurn + i)%MedicalGameManager.PlayerMaxNum]]);
		}

		// Frames fade with Aninum, but the text appears only at full opacity.
		if(Aninum < 1)
		{
			return;
		}

		tempRect = RectAnimator(nameRect,BUTTON_ANIMATION.DOWN);
		GUI.Label(tempRect,charaName,myNameStyle);
		
		tempRect = RectAnimator(moneyRect,BUTTON_ANIMATION.DOWN);
		GUI.Label(tempRect,string.Empty + charaMoney,myMoneyStyle);
		
		tempRect = RectAnimator(starRect,BUTTON_ANIMATION.DOWN);
		GUI.Label(tempRect,string.Empty + charaStar,myStarStyle);

	}

	//画面描画用のパラメータのセット
	private void GetInfo(int index)
	{
		if(transform.parent.GetComponent<GameSceneManager>().PlayerList.Count <= 0)
		{
			return;
		}
		
		if(index < 0 || transform.parent.GetComponent<GameSceneManager>().PlayerList.Count <= index)
		{
			return;
		}
		
		// A refresh happens when any cached value differs or the shown player changed.
		if(charaMoney != transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().NumOfMoney ||
		   charaStar != transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().NumOfStar ||
		   charaName != transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().Name ||
		   nowDispIndex != index)
		{
			nowDispIndex = index;
			
			charaName = transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().Name;
			charaMoney = transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().NumOfMoney;
			charaStar = transform.parent.GetComponent<GameSceneManager>().PlayerList[index].GetComponent<CharaBase>().NumOfStar;
			
			//親にGameSceneManager がついてることが前提
			
			System.Collections.Generic.List<int> TempRank = SingletonMonoBehaviour<GameSceneManager>.Instance.TempRankOrder();
			
			charaRank = -1;
			
			// The rank is the position of the player's index in the list; it stays -1 if the index
			// is absent.
			for(int i=0; i<TempRank.Count; i++)
			{
				if(TempRank[i] == index)
				{
					charaRank = i;
				}
			}
		}
	}
	
	//各パネル作る
	private void RectIni()
	{
		buttonRect = MedicalGameManager.SetRect(BaseRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_LEFT);

		// One mini frame for each player other than the current one.
		miniRect = new Rect[MedicalGameManager.PlayerMaxNum - 1];

		for(int i=0; i<miniRect.Length; i++)
		{
			// Every mini rect starts from the same base, then shifts right by i × Blank × baseSize
			// so the frames line up in a row.
			miniRect[i] = MedicalGameManager.SetRect(MiniBaseRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_LEFT);

			//少し離す
			miniRect[i].x += i * Blank * MedicalGameManager.baseSize;
		}

		nameRect = MedicalGameManager.SetRect(NameRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_LEFT);	
		moneyRect = MedicalGameManager.SetRect(MoneyRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_LEFT);
		starRect = MedicalGameManager.SetRect(StarRect, MedicalGameManager.RECTMODE.ASPECT_UPPER_LEFT);
	}
}
