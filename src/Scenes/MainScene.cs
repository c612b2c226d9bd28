/*
 * Builds the board scene piece by piece: Board makes the camera with its map controls, the fade-in
 * and the GameSceneManager, then gives that manager the message box, Confirmer and end ranking
 * returned by the helpers below. It goes on to the squares and roads, the pawn and dice makers,
 * the player HUD, the items, the menu and the help. Squares must run before the CharaMaker is
 * filled, since the pawns' start squares are picked from the list it returns. Each helper either
 * returns a prefab for a manager field or adds its objects straight into the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The board ("Main"): a loop of ten squares with a road across its middle, the pawns, the
	/// dice, the side menu, the HUD, the map, the help, the message box and the Confirmer.
	/// </summary>
	static void Board()
	{
		// The camera sits over x 7.5, the middle of the squares, which span x 0 to 15 and z 0 to
		// 10, and is tilted 60 degrees down.
		GameObject cam = MainCamera(new Vector3(7.5f, 25, -12), new Vector3(60, 0, 0));
		cam.AddComponent<CameraPosition>().speed = 1;
		MapManager map = Placeholders(cam.AddComponent<MapManager>());
		// MapManager is set not to work only in the MAP turn state; its camera limits run from
		// MinCamPos (-5, -20) to MaxCamPos (20, 10) and its zoom from 0 to 10, next to the rects
		// of the on-screen move and zoom buttons.
		map.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.MAP };
		map.Aninum = 1;
		map.MinCamPos = new Vector2(-5, -20);
		map.MaxCamPos = new Vector2(20, 10);
		map.CamSpeed = 10;
		map.MinZoom = 0;
		map.MaxZoom = 10;
		map.PinchbBase = 10;
		map.UpRect = new Rect(0, 8, 6, 6);
		map.DownRect = new Rect(0, 2, 6, 6);
		map.LeftRect = new Rect(2, 0, 6, 6);
		map.RightRect = new Rect(12, 0, 6, 6);
		map.ZoomUpRect = new Rect(2, 2, 6, 6);
		map.ZoomDownRect = new Rect(10, 2, 6, 6);

		// The fade-in starts fully opaque black.
		Placeholders(Make("BlackIn").AddComponent<BlackIn>()).GUIColor = new Color(0, 0, 0, 1);

		GameSceneManager game = Make("GameSceneManager").AddComponent<GameSceneManager>();
		// Texts holds the one message for whose turn it is; the message box, Confirmer and end
		// ranking made below become the manager's references.
		game.Texts = new[] { "さんの番です." };
		game.TextManager = MessageBox();
		game.ConfirmManager = ConfirmBox();
		game.LastRankingPrefab = LastRanking();

		// Squares runs here so that CharaIniPos below can take squares out of the list it returns.
		List<GridBase> squares = Squares();

		CharaMaker maker = Make("CharaMaker", game.transform).AddComponent<CharaMaker>();
		maker.IniPos = Make("CharaIniPos").transform;
		maker.IniPos.position = new Vector3(7.5f, 0, -4);
		maker.PlayerBtwn = new Vector3(1.5f, 0, 0);
		maker.DebugState = MedicalGameManager.TURNSTATE.GAMESTART;
		maker.CamPos = Make("OverviewCamPos").transform;
		maker.CamPos.position = new Vector3(7.5f, 22, -10);
		maker.CamPos.eulerAngles = new Vector3(60, 0, 0);
		// Four start squares, 1, 3, 7 and 8, are listed for the four pawn prefabs added just
		// below.
		foreach(int start in new[] { 1, 3, 7, 8 })
		{
			maker.CharaIniPos.Add(squares[start].gameObject);
		}
		for(int i = 0; i < 4; i++)
		{
			maker.CharaPrefabs.Add(CharaPrefab(i));
		}

		DiceMaker dice = Make("DiceMaker", game.transform).AddComponent<DiceMaker>();
		dice.IniPos = Make("DiceIniPos").transform;
		// Dice are dropped 3 units above a floor placed at x 100, well apart from the board's
		// squares at x 0 to 15.
		dice.IniPos.position = new Vector3(100, 3, 0);
		GameObject floor = Make("DiceFloor");
		floor.AddComponent<Collider>();
		floor.transform.position = new Vector3(100, 0, 0);
		floor.transform.localScale = new Vector3(60, 1, 60);
		dice.DiceBtwn = new Vector3(1.5f, 0, 0);
		dice.DicePrefabs.Add(DicePrefab("Dice", 1));
		dice.DicePrefabs.Add(DicePrefab("SmallDice", 0.6f));

		CharaInfo info = Placeholders(Make("CharaInfo", game.transform).AddComponent<CharaInfo>());
		// Lists the turn states and events in which CharaInfo is set not to work.
		info.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.INITIALIZE, MedicalGameManager.TURNSTATE.GAMESTART, MedicalGameManager.TURNSTATE.MAP, MedicalGameManager.TURNSTATE.QUIZ, MedicalGameManager.TURNSTATE.QUIZ_SELECT, MedicalGameManager.TURNSTATE.QUIZ_RANKING, MedicalGameManager.TURNSTATE.LAST_RANKING, MedicalGameManager.TURNSTATE.SETTING };
		info.NotWorkEvent = new[] { MedicalGameManager.EVENTSTATE.INSERTION, MedicalGameManager.EVENTSTATE.CONFIRM };
		info.RankTexs = Texs("RankTex", 4);
		info.InfoFrames = Texs("InfoFrame", 5);
		info.miniFrames = Texs("miniFrame", 5);
		info.MySkin = Skin(4);
		info.BaseRect = new Rect(1, 1, 30, 10);
		info.NameRect = new Rect(3, 2, 15, 3);
		info.MoneyRect = new Rect(3, 6, 8, 3);
		info.StarRect = new Rect(13, 6, 8, 3);
		info.MiniBaseRect = new Rect(32, 1, 6, 6);
		info.Blank = 7;

		Items(game);
		Menu();
		Help();
		QuizAwaker();
		QuizData();
		Sound();
	}

	/// <summary>The award ceremony at the end of the game, its ranking board, and the fade back to the title.</summary>
	static GameObject LastRanking()
	{
		// Built from the same BlackOut fade that the options use and the shared ranking board,
		// here with the end-of-game board and row types.
		GameObject prefab = Prefab("LastRanking");
		LastRankingManager manager = prefab.AddComponent<LastRankingManager>();
		manager.BlackOutPrefab = BlackOutPrefab();
		manager.LastRankingPrefab = RankingBoard<LastRankingOrder, LastRankingChild>();
		return prefab;
	}

	/// <summary>The message box that types out the game's messages.</summary>
	static GameObject MessageBox()
	{
		TextManager text = Make("TextManager").AddComponent<TextManager>();
		// The same message box builder serves the debug launcher; the back rect is a little larger
		// than the text rect so it frames the text.
		text.NotWorkEvent = new[] { MedicalGameManager.EVENTSTATE.TEXT };
		text.MySkin = Skin(1);
		text.BGTex = Tex("TextBGTex");
		text.mode = MedicalGameManager.RECTMODE.POSITION_BOTTOM_CENTER;
		text.TextRect = new Rect(0, 5, 70, 20);
		text.BackRect = new Rect(0, 3, 75, 24);
		return text.gameObject;
	}

	/// <summary>The Yes/No box (D yes, F no).</summary>
	static GameObject ConfirmBox()
	{
		Confirmer confirm = Placeholders(Make("Confirmer").AddComponent<Confirmer>());
		confirm.MySkin = Skin(1);
		confirm.BGTex = Tex("ConfirmBGTex");
		confirm.mode = MedicalGameManager.RECTMODE.POSITION_CENTER_CENTER;
		confirm.BackRect = new Rect(0, 0, 50, 40);
		confirm.TextRect = new Rect(0, 8, 45, 15);
		// Yes and No mirror each other at x 10 and -10 on the same row.
		confirm.YesRect = new Rect(10, -10, 15, 12);
		confirm.NoRect = new Rect(-10, -10, 15, 12);
		return confirm.gameObject;
	}

	/// <summary>
	/// Types and positions are parallel arrays of ten, walking the loop from square 0 at (0,0,10)
	/// along z 10 to square 3, down x 15 to square 5, back along z 0 to square 8 and up x 0 to
	/// square 9, which joins square 0.
	/// </summary>
	static readonly GRID_TYPE[] squareTypes = { GRID_TYPE.GOAL, GRID_TYPE.NONE, GRID_TYPE.QUIZ, GRID_TYPE.NONE, GRID_TYPE.WARP, GRID_TYPE.GOAL, GRID_TYPE.QUIZ, GRID_TYPE.NONE, GRID_TYPE.NONE, GRID_TYPE.ITEM_GET };
	static readonly Vector3[] squarePositions = { new Vector3(0, 0, 10), new Vector3(5, 0, 10), new Vector3(10, 0, 10), new Vector3(15, 0, 10), new Vector3(15, 0, 5), new Vector3(15, 0, 0), new Vector3(10, 0, 0), new Vector3(5, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 5) };
	/// <summary>
	/// Only read at goal squares, which are 0 and 5 in squareTypes, so six entries reach both.
	/// </summary>
	static readonly string[] organs = { "心臓", "", "", "", "", "肺" };

	/// <summary>
	/// Squares 0-9 round the loop, joined in order, and a road from square 1 across the middle to
	/// square 7, so that squares 1 and 7 are forks.
	/// </summary>
	static List<GridBase> Squares()
	{
		GridManager grids = Make("GridManager").AddComponent<GridManager>();
		grids.WhenNotWorkString = "サイコロを振ってから進みましょう.";
		grids.WhenMapString = "マップを見ている間は進めません.";
		// One prefab per GRID_TYPE value from 0 through NONE, each named after its value, as is
		// its material.
		grids.MasuObjPrefab = new GameObject[(int)GRID_TYPE.NONE + 1];
		for(int i = 0; i < grids.MasuObjPrefab.Length; i++)
		{
			grids.MasuObjPrefab[i] = Prefab("Masu" + (GRID_TYPE)i);
			grids.MasuObjPrefab[i].AddComponent<MeshRenderer>().material = new Material { name = "Masu" + (GRID_TYPE)i };
		}

		grids.WarpEventPrefab = Prefab("Happening");
		GrEvHappening happening = grids.WarpEventPrefab.AddComponent<GrEvHappening>();
		happening.MovingCoin = 10;
		happening.WarpPrefab = Effect("WarpEffect");
		happening.PlusPrefab = Effect("PlusEffect");
		happening.MinusPrefab = Effect("MinusEffect");
		happening.StarPrefab = Effect("StarEffect");
		grids.ItemGetPrefab = Prefab("ItemGet");
		GrEvItemGet itemGet = grids.ItemGetPrefab.AddComponent<GrEvItemGet>();
		itemGet.ItemNames = itemNames;
		// One rate and one effect per item in itemNames order; effect i is named after (ITEMID)i.
		itemGet.ItemGeneRates = new[] { 10, 10, 10, 1, 0 };
		itemGet.ItempEffect = new GameObject[itemNames.Length];
		for(int i = 0; i < itemNames.Length; i++)
		{
			itemGet.ItempEffect[i] = Effect((ITEMID)i + "Effect");
		}
		grids.GoalPrefab = Prefab("Goal");
		grids.GoalPrefab.AddComponent<GrEvGoal>();

		// One arrow prefab and one thrombus prefab are shared by every square.
		GameObject arrow = Prefab("Arrow");
		arrow.transform.localScale = new Vector3(1.5f, 0.3f, 1.5f);
		arrow.AddComponent<Collider>();
		DistinationArrow arrowScript = arrow.AddComponent<DistinationArrow>();
		arrowScript.Distance = 2;
		arrowScript.CanTouchMat = new Material { name = "CanTouchMat" };
		arrowScript.CantTouchMat = new Material { name = "CantTouchMat" };
		arrowScript.arrowObj = Make("ArrowObj", arrow.transform);
		arrowScript.arrowObj.AddComponent<MeshRenderer>();
		GameObject thrombus = Prefab("Thrombus");
		thrombus.AddComponent<ThrombusObj>();

		List<GridBase> squares = new List<GridBase>();
		for(int i = 0; i < squareTypes.Length; i++)
		{
			GameObject go = Make("Square" + i);
			go.transform.position = squarePositions[i];
			GridBase square;
			// Goal squares get a GridGoal with a price of 10 and one owner material per CHARATYPE
			// up to NONE; every other square is a plain GridBase.
			if(squareTypes[i] == GRID_TYPE.GOAL)
			{
				GridGoal goal = go.AddComponent<GridGoal>();
				goal.GoalName = organs[i];
				goal.NeedMoney = 10;
				goal.MoneyTextObj = Make("MoneyText", go.transform).AddComponent<TextMesh>();
				goal.OwnerMaterial = new Material[(int)MedicalGameManager.CHARATYPE.NONE + 1];
				for(int m = 0; m < goal.OwnerMaterial.Length; m++)
				{
					goal.OwnerMaterial[m] = new Material { name = "Owner" + (MedicalGameManager.CHARATYPE)m };
				}
				square = goal;
			}
			else
			{
				square = go.AddComponent<GridBase>();
			}
			square.GridType = squareTypes[i];
			square.ArrowPrefab = arrow;
			square.ThrombusPrefab = thrombus;
			square.GridObj = Make("GridObj", go.transform);
			square.GridObj.AddComponent<MeshRenderer>();
			squares.Add(square);
		}

		Material roadMaterial = new Material { name = "Road" };
		OfsetChanger scroll = Make("Roads").AddComponent<OfsetChanger>();
		scroll.ObjMaterial = roadMaterial;
		scroll.Speed = new Vector2(0.002f, 0);
		// Joins each square to the next, with (i + 1) % 10 closing the loop as road 9-0, then adds
		// the road from 1 to 7, so squares 1 and 7 end up with three roads each and every other
		// square with two.
		for(int i = 0; i < squares.Count; i++)
		{
			Road(squares[i], squares[(i + 1) % squares.Count], roadMaterial);
		}
		Road(squares[1], squares[7], roadMaterial);
		return squares;
	}

	/// <summary>A road with one waypoint halfway, known to both of its squares.</summary>
	static void Road(GridBase from, GridBase to, Material material)
	{
		// With squares named "Square" plus their index, Substring(6) leaves the index, so the
		// middle road is named Road1-7.
		GameObject go = Make("Road" + from.name.Substring(6) + "-" + to.name.Substring(6));
		RoadBase road = go.AddComponent<RoadBase>();
		road.StartGrid = from.gameObject;
		road.EndGrid = to.gameObject;
		GameObject way = Make("WayPoint", go.transform);
		// The only waypoint is the midpoint, e.g. (5,0,5) for the road from square 1 at (5,0,10)
		// to square 7 at (5,0,0).
		way.transform.position = (from.transform.position + to.transform.position) / 2;
		road.WayPoints.Add(way);
		// Both squares list the road, so a pawn can set off along it from either end;
		// RoadBase.GetArray reverses the path when asked from EndGrid.
		from.Blanches.Add(go);
		to.Blanches.Add(go);

		// The road's mesh uses the shared scrolling material, and CurveMaker is given both end
		// squares and the waypoint.
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material = material;
		CurveMaker curve = go.AddComponent<CurveMaker>();
		curve.CurveList.Add(from.transform);
		curve.CurveList.Add(to.transform);
		curve.AspectList.Add(way.transform);
		curve.InnerRadList.Add(0.5f);
		curve.InnerRadList.Add(0.5f);
		curve.WidthRad = 1;
	}

	/// <summary>A pawn: the model with its Animator, the camera spots, the wait spot and the number over its head.</summary>
	static GameObject CharaPrefab(int type)
	{
		// type runs 0 to 3 from Board and names the prefab after its CHARATYPE.
		GameObject pawn = Prefab("Chara" + (MedicalGameManager.CHARATYPE)type);
		CharaBase chara = pawn.AddComponent<CharaBase>();
		chara.RotateSpeed = 5;
		chara.CharaObj = Make("CharaObj", pawn.transform);
		chara.CharaObj.AddComponent<Animator>();
		chara.CamPos = Make("CamPos", pawn.transform).transform;
		// CamPos sits behind and above the pawn looking 50 degrees down; CamUpPos sits 14 above
		// looking straight down.
		chara.CamPos.localPosition = new Vector3(0, 9, -7);
		chara.CamPos.localEulerAngles = new Vector3(50, 0, 0);
		chara.CamUpPos = Make("CamUpPos", pawn.transform).transform;
		chara.CamUpPos.localPosition = new Vector3(0, 14, 0);
		chara.CamUpPos.localEulerAngles = new Vector3(90, 0, 0);
		chara.WaitPos = Make("WaitPos", pawn.transform).transform;
		chara.WaitPos.localPosition = new Vector3(0.6f, 0, 0.6f);
		chara.WaitPos.localScale = Vector3.one * 0.6f;

		GameObject head = Make("HeadNumber", pawn.transform);
		head.transform.localPosition = new Vector3(0, 2.5f, 0);
		head.AddComponent<Animator>();
		// The head text's name carries the player number, 1P to 4P for types 0 to 3.
		chara.HeadText = Make("HeadText" + (type + 1) + "P", head.transform);
		chara.HeadText.AddComponent<TextMesh>();
		chara.HeadText.AddComponent<MeshRenderer>();
		chara.HeadText.AddComponent<CharaNumber>().Sub = new Material { name = "MinusNumber" };
		chara.HeadText.AddComponent<LookCam>();
		return pawn;
	}

	static GameObject DicePrefab(string name, float size)
	{
		// Both dice share mass 3, speed 10 and the spark prefab; only the scale differs, 1 for
		// Dice and 0.6 for SmallDice.
		GameObject die = Prefab(name);
		die.transform.localScale = Vector3.one * size;
		die.AddComponent<Rigidbody>().mass = 3;
		die.AddComponent<Collider>();
		die.AddComponent<Dice>().speed = 10;
		die.GetComponent<Dice>().perticle = Prefab("DiceSpark");
		return die;
	}

	/// <summary>An effect whose Animator, in a child, takes the "DEATH" bool.</summary>
	static GameObject Effect(string name)
	{
		// This one-name overload serves the square and item effects; the two-argument Effect
		// builds the quiz right and wrong marks.
		GameObject effect = Prefab(name);
		Make("Animation", effect.transform).AddComponent<Animator>();
		return effect;
	}

	/// <summary>
	/// itemNames and itemExplains are parallel, one entry per item, and their lengths size the item
	/// textures, rates and effects.
	/// </summary>
	static readonly string[] itemNames = { "サイコロ2倍", "ハーフサイコロ", "チェンジ", "血栓", "バトル" };
	static readonly string[] itemExplains = {
		"サイコロ2倍\nこのターン,サイコロを2つ振れる.",
		"ハーフサイコロ\nこのターン,サイコロの目が3以下になる.",
		"チェンジ\n選んだ相手と場所を交換する.",
		"血栓\n今いるマスに血栓を置く.\n通る駒は血栓の耐久度だけ歩数を失う.",
		"バトル",
	};

	/// <summary>The item bar (Item or B), its explanation box, and the item effects with the player picker.</summary>
	static void Items(GameSceneManager game)
	{
		ItemManager items = Placeholders(Make("ItemManager", game.transform).AddComponent<ItemManager>());
		items.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.ITEM_SELECT };
		items.NotWorkEvent = new[] { MedicalGameManager.EVENTSTATE.INSERTION };
		items.mode = MedicalGameManager.RECTMODE.POSITION_CENTER_CENTER;
		items.ItemRect = new Rect(0, 10, 80, 30);
		items.ItemSpaceRect = new Rect(8, 12, 60, 18);
		items.UseRect = new Rect(-30, 12, 12, 12);
		// Item textures and explanation assets are named after (ITEMID)i, index by index with
		// itemNames.
		items.ItemsTexs = Texs("ItemTex", itemNames.Length);
		items.ItemsExplainTexts = new TextAsset[itemNames.Length];
		for(int i = 0; i < itemNames.Length; i++)
		{
			items.ItemsTexs[i].name = "Item" + (ITEMID)i;
			items.ItemsExplainTexts[i] = new TextAsset(itemExplains[i]) { name = (ITEMID)i + "Explain" };
		}

		GameObject icon = Prefab("ItemIcon");
		icon.AddComponent<ItemIcon>().Blank = 0.9f;
		items.ItemIconObj = icon;

		ItemText text = Placeholders(Make("ItemText", items.transform).AddComponent<ItemText>());
		// ItemText gets the same array object as ItemManager, not a copy, so both are set not to
		// work in ITEM_SELECT.
		text.NotWorkTurnState = items.NotWorkTurnState;
		text.MySkin = Skin(1);
		text.mode = MedicalGameManager.RECTMODE.POSITION_BOTTOM_CENTER;
		text.TextRect = new Rect(0, 5, 60, 15);
		text.BackRect = new Rect(0, 3, 65, 20);
		items.ItemText = text.gameObject;

		// PersonSelect goes on the same object as ItemEvent because it hands its pick to
		// GetComponent<ItemEvent>() on its own object.
		GameObject eventer = Make("ItemEvent", items.transform);
		ItemEvent itemEvent = eventer.AddComponent<ItemEvent>();
		itemEvent.ExchangeEffectPrefab = Prefab("ExchangeEffect");
		itemEvent.Selector = eventer.AddComponent<PersonSelect>();
		items.ItemEventer = eventer;
	}

	/// <summary>The side menu: Dice (V), Item (B), Option (N), Map (M).</summary>
	static void Menu()
	{
		MenuManager menu = Placeholders(Make("MenuManager").AddComponent<MenuManager>());
		menu.BaseRect = new Rect(1, 0, 10, 60);
		menu.ItemRect = new Rect(0, 0, 10, 5);
		// One row per menu item in MenuItem.MOITEM order, as cast below; each row becomes that
		// item's NotWorkTurnState, and every item also gets the ALL event.
		MedicalGameManager.TURNSTATE[][] states = {
			new[] { MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TURNSTATE.DICE_INI, MedicalGameManager.TURNSTATE.DICE },
			new[] { MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TURNSTATE.ITEM_SELECT },
			new[] { MedicalGameManager.TURNSTATE.SELECTING },
			new[] { MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TURNSTATE.DICE, MedicalGameManager.TURNSTATE.MAP },
		};
		menu.Items = new GameObject[states.Length];
		for(int i = 0; i < states.Length; i++)
		{
			MenuItem.MOITEM kind = (MenuItem.MOITEM)i;
			MenuItem item = Make("MenuItem" + kind, menu.transform).AddComponent<MenuItem>();
			item.MOItem = kind;
			item.OnTex = Tex(kind + "OnTex");
			item.BackTex = Tex(kind + "BackTex");
			item.BaseTex = Tex("MenuBaseTex");
			item.NotWorkTurnState = states[i];
			item.NotWorkEvent = new[] { MedicalGameManager.EVENTSTATE.ALL };
			// Staggers the items' animation: 0, -0.2, -0.4 and -0.6.
			item.animOffset = -0.2f * i;
			menu.Items[i] = item.gameObject;
		}
	}

	/// <summary>The help tab at the left edge, with placeholder pages for the phases that have help.</summary>
	static void Help()
	{
		HelpManager help = Placeholders(Make("HelpManager").AddComponent<HelpManager>());
		help.BaseRect = new Rect(0, 0, 60, 80);
		help.TabRect = new Rect(0, 0, 4, 12);
		help.MiniBaseRect = new Rect(0, -35, 2, 3);
		help.PictAspect = 1.333f;
		// Sized so every TURNSTATE up to MAP_BACK can index it; only the five states listed get a
		// help prefab, with two textures each, and the other slots stay null.
		help.HelpDataPrefab = new GameObject[(int)MedicalGameManager.TURNSTATE.MAP_BACK + 1];
		foreach(MedicalGameManager.TURNSTATE state in new[] { MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TURNSTATE.DICE, MedicalGameManager.TURNSTATE.MOVE, MedicalGameManager.TURNSTATE.ITEM_SELECT, MedicalGameManager.TURNSTATE.MAP })
		{
			GameObject data = Prefab("Help" + state);
			data.AddComponent<HelpData>().HelpTexes = Texs("Help" + state, 2);
			help.HelpDataPrefab[(int)state] = data;
		}
	}
}
