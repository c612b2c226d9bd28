/*
 * Static global state for the game: player setup, turn counters, option values with their ranges,
 * and the current turn, title and confirm states, plus helpers shared across screens. Events use
 * two slots, and each slot can hold one pending event. SetEvent claims a slot or queues an event,
 * SetEvent(NONE) releases the slot and promotes the pending event, and CheckEvent tests a slot
 * against a list. GUI helpers turn percent-of-screen rectangles and font sizes into pixels through
 * baseSize and baseHSize, which SetRect refreshes. The character-type helpers give each unassigned
 * player a distinct type, with the player order chosen at random.
 */
using UnityEngine;

public static class MedicalGameManager  {

	public static bool DebugMode = false;
	public static bool IsUseCPU = false;

	public static int PlayerNum = 4;
	public static int CPUNum = 0;
	public static int PlayerMaxNum = 4;
	public static int CharaMaxNum = 4;
	public static int ItemMax = 5;
	/// <summary>
	/// Per-character flags, types and names, each with CharaMaxNum entries and created by
	/// Initialize, so a changed CharaMaxNum only takes effect once Initialize runs again.
	/// </summary>
	public static bool[] IsCPU;
	
	public static CHARATYPE[] CharaType = null;
	public static string [] PlayerName = null;

	public static int NowTurn = 1;
	public static int IniTurn = 1;
	public static int TurnInTurn = 0;

	public static STAGETYPE StageID = STAGETYPE.TUTORIAL;

	/// <summary>
	/// One percent of the screen width and height in pixels, taken when the class initializes and
	/// refreshed on every SetRect call.
	/// </summary>
	public static float baseSize = Screen.width / 100f;
	public static float baseHSize = Screen.height / 100f;
	public static GAMEMODE gamemode = GAMEMODE.EASY;
	public static float SEVolume = 1.0f;
	public static float SEVolumeMin = 0.0f;
	public static float SEVolumeMax = 1.0f;

	public static float BGMVolume = 1.0f;
	public static float BGMVolumeMin = 0.0f;
	public static float BGMVolumeMax = 1.0f;

	public static float TextSpeed = 35.0f;
	public static float TextSpeedMin = 10.0f;
	public static float TextSpeedMax = 60.0f;

	public static float CPUTurnSpeed = 0.60f;
	public static float CPUTurnSpeedMin = 0.2f;
	public static float CPUTurnSpeedMax = 1.0f;

	public static float PlayerSpeed = 1.0f;
	public static float PlayerSpeedMin = 0.5f;
	public static float PlayerSpeedMax = 1.5f;

	public enum CONFIRMSTATE{
		NONE,
		YES,
		NO
	}

	public static bool IsTutorialMode = true;
	public static int IniMoney = 20;
	public static float PopUpSpeed = 3;
	public static TextManager TextManagerInstance;
	public enum OPTIONITEM{
		SEVolume,
		BGMVolume,
		TextSpeed,
		CPUTurnSpeed,
		PlayerSpeed,
	}

	public static TURNSTATE TurnState = TURNSTATE.INITIALIZE;

	public enum TITLESTATE{
		TITLE,
		OPTION,
		STARTOPTION,
		DICTIONARY
	}
	public enum DICEMODE{
		NORMAL,
		DOUBLE,
		HALF,
		HALF_DOBLE,
	}

	public enum EVENTSTATE{
		NONE,
		SCENE_IN,
		SCENE_OUT,
		TEXT,
		INSERTION,
		CAM_MOVE,
		ALL,
		DICE_WAIT,
		CONFIRM
	}

	public static DICEMODE DiceMode = DICEMODE.NORMAL;
	/// <summary>
	/// Two independent event slots, index 0 or 1; the EventState property reads and writes slot 0.
	/// </summary>
	public static EVENTSTATE[] eventState = null;
	public static EVENTSTATE EventState{
		get{
			return eventState[0];
		}
		set{
			eventState[0] = value;
		}
	}
	/// <summary>
	/// Holds one pending event per slot until SetEvent(NONE) releases that slot.
	/// </summary>
	public static EVENTSTATE[] tempEventState = null;

	public static TITLESTATE TitleState = TITLESTATE.TITLE;

	public static CONFIRMSTATE ConfirmState = CONFIRMSTATE.NONE;

	static MedicalGameManager()
	{
		// Initialize runs first so the per-character arrays exist; the event arrays then start at
		// NONE, the enum's default value.
		Initialize();
		eventState = new EVENTSTATE[2];
		tempEventState = new EVENTSTATE[2];
	}

	public static int InitSystem()
	{
		Debug.Log("Initsystem");
		return (0);
	}

	public static void Initialize()
	{
		// Replaces the arrays rather than clearing them, so references held elsewhere keep the old
		// arrays; names come out as 1P, 2P and so on.
		IsCPU = new bool[CharaMaxNum];
		for(int i = 0; i < IsCPU.Length; i++)
		{
			IsCPU[i] = false;
		}
		
		CharaType = new CHARATYPE[CharaMaxNum];
		for(int i = 0; i < CharaType.Length; i++)
		{
			CharaType[i] = CHARATYPE.NONE;
		}
		
		PlayerName = new string[CharaMaxNum];
		for(int i = 0; i < PlayerName.Length; i++)
		{
			PlayerName[i] = string.Empty + (i + 1) + "P";
		}
	}

	public static int InitGame()
	{
		return InitGame (false);
	}
	
	public static int InitGame(bool isDemoPlay)
	{
		Debug.Log ("InitGame");
		return (0);
	}
	
	public static void AddTime(float addtime,bool InScoreBonusZone)
	{
	}
	
	public static void OnGetItemBig()
	{
	}
	
	public static void OnGetItemSmall()
	{
	}

	public static void OnGetItemRare()
	{
	}

	public static void OnGetItemBomb()
	{
	}
	
	public static void OnGetStatue()
	{
	}
	
	public static void AddCombo()
	{
	}

	public static void ResetCombo()
	{
	}

	public static bool CheckEvent(EVENTSTATE[] array)
	{
		return CheckEvent(array,0);
	}

	/// <summary>
	/// True when the slot's state is in the list, or when the list has ALL and the slot is not
	/// NONE; an empty list gives false. Example: slot TEXT with {ALL} is true, slot NONE with {ALL}
	/// is false.
	/// </summary>
	public static bool CheckEvent(EVENTSTATE[] array,int index)
	{
		for(int i = 0; i < array.Length;i++)
		{
			if(array[i] == eventState[index] || (array[i] == EVENTSTATE.ALL && eventState[index] !=EVENTSTATE.NONE))
			{
				return true;
			}
		}
		return false;
	}

	public static bool SetEvent(EVENTSTATE eve)
	{
		return SetEvent (eve, 0);
	}

	/// <summary>
	/// A free slot takes the event and returns true; a busy slot keeps its event, stores the new
	/// one as pending, replacing any earlier one, and returns false. Example: slot TEXT,
	/// SetEvent(CAM_MOVE) returns false; SetEvent(NONE) then makes the slot CAM_MOVE and clears the
	/// pending value.
	/// </summary>
	public static bool SetEvent(EVENTSTATE eve,int index)
	{
		if(eve == EVENTSTATE.NONE)
		{
			// Releasing promotes the pending event, or leaves NONE when nothing is pending.
			eventState[index] = tempEventState[index];
			if(tempEventState[index] != EVENTSTATE.NONE)tempEventState[index] = EVENTSTATE.NONE;
			return true;
		}else{
			if(eventState[index] == EVENTSTATE.NONE)
			{
				eventState[index] = eve;
				return true;
			}else{
				tempEventState[index] = eve;
				return false;
			}
		}
	}

	/// <summary>
	/// True when TurnState is among the listed states; an empty array gives false.
	/// </summary>
	public static bool CheckTurnState(TURNSTATE[] array)
	{
		for(int i = 0; i < array.Length;i++)
		{
			if(array[i] == TurnState)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts a rectangle in percent units to pixels. POSITION modes scale horizontal values by
	/// the width percent and vertical values by the height percent. ASPECT modes scale sizes, and
	/// offsets except plain ASPECT's y, by the width percent only, so shapes keep their
	/// proportions. The anchor word picks the edges that the offsets count from.
	/// </summary>
	public static Rect SetRect(Rect rect,RECTMODE mode)
	{
		baseSize = Screen.width/100f;
		baseHSize = Screen.height/100f;

		switch(mode)
		{
		// Example on 1920x1080 (baseSize 19.2, baseHSize 10.8): POSITION (10,10,20,10) gives
		// (192,108,384,108).
		case RECTMODE.ASPECT:
			return new Rect(rect.x*baseSize,rect.y*baseHSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_BOTTOM_RIGHT:
			// Right and bottom anchors subtract offset and size from the screen edge:
			// ASPECT_BOTTOM_RIGHT (5,5,10,10) on 1920x1080 gives x = 1920-96-192 = 1632, y =
			// 1080-96-192 = 792, size 192x192.
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,Screen.height- rect.y*baseSize- rect.height*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_BOTTOM_LEFT:
			return new Rect(rect.x*baseSize,Screen.height- rect.y*baseSize- rect.height*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_BOTTOM_CENTER:
			// Center anchors put the rectangle's middle at screen center minus the offset, so a
			// positive x moves it left and a positive y moves it up.
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),Screen.height- rect.y*baseSize- rect.height*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_UPPER_LEFT:
			return new Rect(rect.x*baseSize,rect.y*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_UPPER_RIGHT:
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,rect.y*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_UPPER_CENTER:
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),rect.y*baseSize,rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_CENTER_RIGHT:
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,Screen.height/2f-( rect.y*baseSize+ rect.height*baseSize/2),rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_CENTER_LEFT:
			return new Rect(rect.x*baseSize,Screen.height/2f-( rect.y*baseSize+ rect.height*baseSize/2),rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.ASPECT_CENTER_CENTER:
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),Screen.height/2f-( rect.y*baseSize+ rect.height*baseSize/2),rect.width*baseSize,rect.height*baseSize);
		case RECTMODE.POSITION:
			return new Rect(rect.x*baseSize,rect.y*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_BOTTOM_RIGHT:
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,Screen.height- rect.y*baseHSize- rect.height*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_BOTTOM_LEFT:
			return new Rect(rect.x*baseSize,Screen.height- rect.y*baseHSize- rect.height*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_BOTTOM_CENTER:
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),Screen.height- rect.y*baseHSize- rect.height*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_UPPER_RIGHT:
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,rect.y*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_UPPER_CENTER:
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),rect.y*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_CENTER_RIGHT:
			return new Rect(Screen.width- rect.x*baseSize- rect.width*baseSize,Screen.height/2f-( rect.y*baseHSize+ rect.height*baseHSize/2),rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_CENTER_LEFT:
			return new Rect(rect.x*baseSize,Screen.height/2f-( rect.y*baseHSize+ rect.height*baseHSize/2),rect.width*baseSize,rect.height*baseHSize);
		case RECTMODE.POSITION_CENTER_CENTER:
			return new Rect(Screen.width/2f-( rect.x*baseSize+ rect.width*baseSize/2),Screen.height/2f-( rect.y*baseHSize+ rect.height*baseHSize/2),rect.width*baseSize,rect.height*baseHSize);
		// The enum has no POSITION_UPPER_LEFT, and any value not listed falls back to the plain
		// POSITION conversion.
		default:
			return new Rect(rect.x*baseSize,rect.y*baseHSize,rect.width*baseSize,rect.height*baseHSize);
		}
	}

	public static Rect SetAspectRect(Rect rect, int width, int height)
	{
		return SetAspectRect (rect, (float)width / (float)height);
	}
	
	/// <summary>
	/// Returns the largest rectangle with width-to-height ratio wperh that fits inside rect,
	/// centered along the axis with room to spare. Example: rect (0,0,200,100) with wperh 1 has
	/// ratio 2 &gt;= 1, so the height stays 100, the width becomes 100 and x = 100 - 50 = 50.
	/// </summary>
	public static Rect SetAspectRect(Rect rect, float wperh)
	{
		Rect res = new Rect ();

		if (rect.width / rect.height >= wperh) {
			res.height = rect.height;
			res.width = res.height * wperh;
			res.y = rect.y;
			res.x = rect.center.x - (res.width/2);

		} else {
			// Rect is narrower than wperh, so the full width is kept and the shorter height is
			// centered vertically.
			res.width = rect.width;
			res.height = res.width / wperh;
			res.x = rect.x;
			res.y = rect.center.y - (res.height/2);
		}

		return res;
	}

	//中心を固定して倍率だけ変える処理。
	public static Rect RectTimes(Rect rec,float times,TextAnchor mode = TextAnchor.MiddleCenter)
	{
		// Keeps fixed whichever point mode names, not only the center. Example: (0,0,100,50) times
		// 2 with MiddleCenter gives (-50,-25,200,100); UpperLeft keeps the origin.
		Rect rect = new Rect (rec.x, rec.y, rec.width, rec.height);
		rect.width = rec.width * times;
		rect.height = rec.height * times;
		switch(mode)
		{
		case TextAnchor.UpperLeft:
			break;
		case TextAnchor.UpperCenter:
			rect.x += (rec.width - rect.width) / 2;
			break;
		case TextAnchor.UpperRight:
			rect.x += (rec.width - rect.width);
			break;
		case TextAnchor.MiddleCenter:
			rect.x += (rec.width - rect.width) / 2;
			rect.y += (rec.height - rect.height) / 2;
			break;
		case TextAnchor.MiddleLeft:
			rect.y += (rec.height - rect.height) / 2;
			break;
		case TextAnchor.MiddleRight:
			rect.x += rec.width - rect.width;
			rect.y += (rec.height - rect.height) / 2;
			break;
		case TextAnchor.LowerCenter:
			rect.x += (rec.width - rect.width) / 2;
			rect.y += rec.height - rect.height;
			break;
		case TextAnchor.LowerLeft:
			rect.y += rec.height - rect.height;
			break;
		case TextAnchor.LowerRight:
			rect.x += rec.width - rect.width;
			rect.y += rec.height - rect.height;
			break;
		}
		return rect;
	}

	/// <summary>
	/// Points on any of the four edges count as inside; a negative width or height leaves no point
	/// inside.
	/// </summary>
	public static bool IsInRectangle(Vector2 pos,Rect rectan)
	{
		if(rectan.x <= pos.x && pos.x <= (rectan.x+rectan.width))
		{
			if(rectan.y <= pos.y && pos.y <= (rectan.y+rectan.height))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses baseSize as last stored, either by class initialization or by the latest SetRect call.
	/// </summary>
	public static GUIStyle SetStyle(GUIStyle style,RECTMODE mode)
	{
		return SetStyle(style,mode,baseSize);
	}

    public static GUIStyle SetStyle(GUIStyle style)
    {
        return SetStyle(style, RECTMODE.POSITION);
    }
	
	public static GUIStyle SetStyle(GUIStyle style,float basex)
	{
		return SetStyle(style, RECTMODE.POSITION, basex);
	}
	
	/// <summary>
	/// Builds a new style and leaves the given one unchanged, copying only the listed properties;
	/// others, such as padding and hover colors, keep GUIStyle defaults. Font size scales by
	/// basex/10 and truncates: 30 with basex 19.2 gives 57.
	/// </summary>
	public static GUIStyle SetStyle(GUIStyle style,RECTMODE mode,float basex)
	{
		GUIStyle newStyle = new GUIStyle();
		newStyle.normal.textColor = style.normal.textColor;
		newStyle.normal.background = style.normal.background;
		newStyle.font = style.font;
		newStyle.fontStyle = style.fontStyle;
		newStyle.richText = style.richText;
		newStyle.alignment = style.alignment;
		newStyle.wordWrap = style.wordWrap;
		newStyle.fixedWidth = style.fixedWidth;
		newStyle.fixedHeight = style.fixedHeight;
		newStyle.stretchWidth = style.stretchWidth;
		newStyle.stretchHeight = style.stretchHeight;
		newStyle.fontSize = (int)(style.fontSize * basex / 10);
		// Every branch, including the default, multiplies both contentOffset components by basex.
		switch(mode){
		case RECTMODE.ASPECT:
		case RECTMODE.ASPECT_UPPER_LEFT:
		case RECTMODE.ASPECT_BOTTOM_RIGHT:
		case RECTMODE.ASPECT_UPPER_RIGHT:
		case RECTMODE.ASPECT_BOTTOM_LEFT:
		case RECTMODE.ASPECT_UPPER_CENTER:
		case RECTMODE.ASPECT_BOTTOM_CENTER:
		case RECTMODE.ASPECT_CENTER_RIGHT:
		case RECTMODE.ASPECT_CENTER_LEFT:
		case RECTMODE.ASPECT_CENTER_CENTER:
			newStyle.contentOffset = style.contentOffset*basex;
			break;
		case RECTMODE.POSITION:
		case RECTMODE.POSITION_BOTTOM_RIGHT:
		case RECTMODE.POSITION_UPPER_RIGHT:
		case RECTMODE.POSITION_BOTTOM_LEFT:
		case RECTMODE.POSITION_UPPER_CENTER:
		case RECTMODE.POSITION_BOTTOM_CENTER:
		case RECTMODE.POSITION_CENTER_RIGHT:
		case RECTMODE.POSITION_CENTER_LEFT:
		case RECTMODE.POSITION_CENTER_CENTER:
			newStyle.contentOffset = new Vector2(style.contentOffset.x*basex,style.contentOffset.y*basex);
			break;
		default:
			newStyle.contentOffset = new Vector2(style.contentOffset.x*basex,style.contentOffset.y*basex);
			break;
		}
		return newStyle;
	}

	//キャラのタイプをランダムで取得しなおす
	public static void RandomTypeApply()
	{
		// Gives every player still typed NONE a distinct unused type. Each such player index goes
		// into a random free slot of play, retrying on collisions. Walking the slots in order then
		// hands out the lowest unused types, so which player gets ONE, TWO and so on is random.
		// Needs PlayerMaxNum no larger than CharaType's length.
		int[] play = new int[PlayerMaxNum];
		for(int i = 0;i < play.Length;i++)
		{
			play[i] = -1;
		}
		for(int i = 0;i < PlayerMaxNum;i++)
		{
			if(CharaType[i] == CHARATYPE.NONE)
			{
				int randomNum = Random.Range (0, PlayerMaxNum);
				if(play[randomNum] < 0)
				{
					play[randomNum] = i;
				}else{
					// Retries this player with a new random slot; a free slot always remains,
					// because at most PlayerMaxNum players are placed.
					i--;
				}
			}
		}
		for(int i = 0; i < play.Length; i++)
		{
			if(play[i] >= 0)
			{
				// GetIdentialType rereads CharaType, so each assignment skips the types handed out
				// before it, and NONE is given once ONE to FOUR are all used.
				CharaType[play[i]] = GetIdentialType();
			}
		}
	}

	/// <summary>
	/// Steps upward from the type after the given one, wrapping from past NONE to ONE, and returns
	/// the first type no character holds; reaching NONE ends the search. Example: ONE, with TWO
	/// taken and THREE free, returns THREE; NONE starts at ONE.
	/// </summary>
	public static CHARATYPE GetIdentialType(CHARATYPE type)
	{
		int tn = (int)type+1;
		CHARATYPE tc = CHARATYPE.ONE;
		if(tn <= (int)CHARATYPE.NONE)
		{
			tc = (CHARATYPE)tn;
		}
		if(CheckCharaType (tc) || tc == CHARATYPE.NONE)
		{
			return tc;
		}else{
			return GetIdentialType (tc);
		}
	}

	/// <summary>
	/// Returns the lowest of ONE to FOUR that no CharaType entry holds, or NONE when all four are
	/// taken.
	/// </summary>
	public static CHARATYPE GetIdentialType()
	{
		if(CheckCharaType (CHARATYPE.ONE))
		{
			return CHARATYPE.ONE;
		}else if(CheckCharaType (CHARATYPE.TWO))
		{
			return CHARATYPE.TWO;
		}else if(CheckCharaType (CHARATYPE.THREE))
		{
			return CHARATYPE.THREE;
		}else if(CheckCharaType (CHARATYPE.FOUR))
		{
			return CHARATYPE.FOUR;
		}else
		{
			return CHARATYPE.NONE;
		}
	}

	/// <summary>
	/// True when no CharaType entry equals type, meaning the type is still free.
	/// </summary>
	private static bool CheckCharaType(CHARATYPE type)
	{
		for(int i = 0; i < CharaType.Length; i++)
		{
			if(CharaType[i] == type)
			{
				return false;
			}
		}
		return true;
	}

	public static void LoadGameStage(int inStageID, bool isDemo)
	{
	}

	public enum CHARATYPE
	{
		ONE,
		TWO,
		THREE,
		FOUR,
		NONE
	}
	
	public enum STAGETYPE{
		TUTORIAL,
		FIRST
	}
	public enum GAMEMODE
	{
		EASY,
		NORMAL,
		HARD
	}

	public enum RECTMODE
	{
		ASPECT,
		ASPECT_UPPER_LEFT,
		ASPECT_BOTTOM_RIGHT,
		ASPECT_UPPER_RIGHT,
		ASPECT_BOTTOM_LEFT,
		ASPECT_UPPER_CENTER,
		ASPECT_BOTTOM_CENTER,
		ASPECT_CENTER_RIGHT,
		ASPECT_CENTER_LEFT,
		ASPECT_CENTER_CENTER,
		POSITION,
		POSITION_BOTTOM_RIGHT,
		POSITION_UPPER_RIGHT,
		POSITION_BOTTOM_LEFT,
		POSITION_UPPER_CENTER,
		POSITION_BOTTOM_CENTER,
		POSITION_CENTER_RIGHT,
		POSITION_CENTER_LEFT,
		POSITION_CENTER_CENTER
	}

	public enum TURNSTATE
	{
		SELECTING,
		DICE_INI,
		DICE,
		ITEM_SELECT,
		ITEM_USE,
		SETTING,
		MOVE,
		MOVING,
		MOVED,
		QUIZ,
		MAP,
		NEXT,
		INITIALIZE,
		TUTORIAL_ON_OFF,
		ORDER_DECI_INI,
		ORDER_DECI,
		GAMESTART,
		QUIZ_END,
		QUIZ_SELECT,
		QUIZ_RANKING,
		TITLE,
		TITLE_GB,
		TITLE_INITIALSETTING,
		LAST_RANKING,
		MAP_BACK
	}
}
