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

		Make("QuizDataManager").AddComponent<QuizDataManager>();
		Sound();
	}

	/// <summary>BGMManager and SEManager with one AudioSource a track, in BGMID and SEID order.</summary>
	static void Sound()
	{
		BGMManager bgm = Make("BGMManager").AddComponent<BGMManager>();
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
			se.SES[i].clip = new AudioClip { name = "SE_" + (SEID)i, length = 0.5f };
		}
	}
}
