/*
 * Builds the title scene in code: a camera, the title menu, and then, in the same scene, the game
 * setup, the guidebook, the quiz data and the sound managers. Each menu gets its screen rects, the
 * turn state listed in its NotWorkTurnState and an Animator from PlayAnimator. That animator's
 * "PLAY" bool moves the menu's Aninum between 0 and 1 at 2 per second by default, so a full slide
 * takes half a second. The row and card templates are made with Prefab, so they do nothing until a
 * menu instantiates them.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The title: logo, Start, Guidebook, Option and Credits, with the quiz data, music and sound.</summary>
	static void Title()
	{
		MainCamera(new Vector3(0, 1, -10), Vector3.zero);

		TitleManager title = Placeholders(Make("TitleManager").AddComponent<TitleManager>());
		title.LogoRect = new Rect(20, 5, 60, 35);
		title.StartRect = new Rect(35, 45, 30, 12);
		title.GuideBookRect = new Rect(35, 60, 30, 12);
		title.OptionRect = new Rect(35, 75, 30, 12);
		title.CreditRect = new Rect(2, 2, 12, 5);
		title.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.TITLE };
		PlayAnimator(title);

		Setup();
		GuideBook();
		QuizData();
		Sound();
	}

	/// <summary>The guidebook: the list of quizzes with the filters, the sort button, the scroll bar and Back.</summary>
	static void GuideBook()
	{
		GuidBookManager book = Make("GuidBookManager").AddComponent<GuidBookManager>();
		book.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.TITLE_GB };
		book.SortKindTex = new Texture[] { Tex("SortByNumber"), Tex("SortByTimes"), Tex("SortByRate") };
		book.QuizTypeTex = new Texture[] { Tex("FourIcon"), Tex("TFIcon"), Tex("SortIcon"), Tex("InputIcon") };
		// Placeholders fills only fields whose type is Texture or a subclass of it. A Texture[] is
		// neither, so SortKindTex and QuizTypeTex have to be set by hand just above. Any single
		// texture field that is still null gets a blank named after the field.
		Placeholders(book);
		book.SortKindRect = new Rect(10, 5, 80, 10);
		book.TFRect = new Rect(10, 20, 80, 10);
		book.FourRect = new Rect(10, 32, 80, 10);
		book.SortRect = new Rect(10, 44, 80, 10);
		book.InputRect = new Rect(10, 56, 80, 10);
		book.BackButtonRect = new Rect(10, 82, 80, 10);
		book.ScroleLineRect = new Rect(0, 0, 3, 90);
		book.ScroleBallRect = new Rect(0, 0, 100, 5);
		book.ScroleChildAspect = 4;
		PlayAnimator(book);

		GuidBookChild row = Placeholders(Prefab("GuidBookChild").AddComponent<GuidBookChild>());
		row.MySkin = Skin(4);
		row.NumberRect = new Rect(2, 5, 20, 20);
		row.TypeRect = new Rect(2, 30, 12, 40);
		row.NoQRect = new Rect(25, 5, 15, 20);
		row.PoCRect = new Rect(45, 5, 15, 20);
		row.QuizTextRect = new Rect(25, 30, 50, 60);
		row.QuizButtonRect = new Rect(80, 10, 18, 35);
		row.ExplainButtonRect = new Rect(80, 55, 18, 35);
		// The row was made with Prefab, so it gets no messages until it is instantiated and does
		// nothing by itself.
		book.ScroleChildPrefab = row.gameObject;
	}

	/// <summary>The game setup: turn count, player cards, OK (to the board) and Back.</summary>
	static void Setup()
	{
		GameInitialSetting setting = Placeholders(Make("GameInitialSetting").AddComponent<GameInitialSetting>());
		setting.NotWorkTurnState = new[] { MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING };
		setting.MySkin = Skin(2);
		setting.TurnBackRect = new Rect(5, 5, 40, 20);
		setting.TurnNumRect = new Rect(15, 8, 20, 14);
		setting.TurnUpRect = new Rect(37, 6, 6, 8);
		setting.TurnDownRect = new Rect(37, 15, 6, 8);
		setting.PlayerBackRect = new Rect(5, 30, 90, 45);
		setting.PlayerPlusRect = new Rect(8, 33, 20, 38);
		setting.PlusDiff = 21;
		setting.OKRect = new Rect(60, 80, 25, 12);
		setting.BackTitleRect = new Rect(15, 80, 25, 12);
		PlayAnimator(setting);

		GameObject card = Prefab("PlayerSettingChild");
		PlayerSettingChild child = Placeholders(card.AddComponent<PlayerSettingChild>());
		// These give five numbered blanks each: CharaTex0 to CharaTex4 and PCorNPCTex0 to
		// PCorNPCTex4.
		child.CharaTex = Texs("CharaTex", 5);
		child.PCorNPCTex = Texs("PCorNPCTex", 5);
		child.MySkin = Skin(2);
		child.CharaRect = new Rect(10, 15, 80, 50);
		child.NameRect = new Rect(5, 70, 90, 12);
		child.PCorNPCRect = new Rect(5, 2, 30, 12);
		child.DeleteRect = new Rect(75, 2, 20, 12);
		setting.PlusChildPrefabs = card;

		setting.BlackOutPrefabs = BlackOutPrefab();
		// "Main" is the name that Register binds to the Board builder.
		setting.BlackOutPrefabs.GetComponent<BlackOut>().SceneName = "Main";
	}

	/// <summary>BGMManager and SEManager with one AudioSource a track, in BGMID and SEID order.</summary>
	static void Sound()
	{
		BGMManager bgm = Make("BGMManager").AddComponent<BGMManager>();
		// The array is sized by the NONE member, so each BGMID value below NONE gets its own
		// source at index (int)value.
		bgm.BGMS = new AudioSource[(int)BGMID.NONE];
		for(int i = 0; i < bgm.BGMS.Length; i++)
		{
			bgm.BGMS[i] = Make("BGM_" + (BGMID)i, bgm.transform).AddComponent<AudioSource>();
			bgm.BGMS[i].clip = new AudioClip { name = "BGM_" + (BGMID)i };
			bgm.BGMS[i].loop = true;
		}
		SEManager se = Make("SEManager").AddComponent<SEManager>();
		se.SES = new AudioSource[(int)SEID.NONE];
		for(int i = 0; i < se.SES.Length; i++)
		{
			se.SES[i] = Make("SE_" + (SEID)i, se.transform).AddComponent<AudioSource>();
			// Loop stays false and the clip lasts 0.5 seconds, so the AudioSource stub's Tick ends
			// each effect half a second after Play.
			se.SES[i].clip = new AudioClip { name = "SE_" + (SEID)i, length = 0.5f };
		}
	}
}
