using UnityEngine;

public static partial class Scenes
{
	/// <summary>The title: logo, Start, Guidebook, Option and Credits.</summary>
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
	}
}
