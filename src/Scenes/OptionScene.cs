/*
 * Builds the options screen under one Option root: an OptionManager with a slider for each option
 * item up to PlayerSpeed, a Back button, the tutorial toggle and the BlackOut fade that the end
 * ranking also uses.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The options, loaded over the title or the board: sliders, the tutorial toggle, Back and return to title.</summary>
	static void Option()
	{
		GameObject root = Make("Option");
		OptionManager option = root.AddComponent<OptionManager>();
		option.TitleTexture = Tex("TitleTexture");
		option.BackgroundTexture = Tex("BackgroundTexture");
		Placeholders(option);
		option.TitleRect = new Rect(0, 2, 40, 8);
		option.ItemBaseRect = new Rect(0, 0, 60, 6);
		option.ItemMarginRatio = 120;
		option.BackButtonRect = new Rect(2, 2, 15, 6);
		option.BackTitleRect = new Rect(2, 2, 20, 6);
		// Back and the toggle take depth -3, one below the manager's -2, so Unity's GUI draws them
		// over it.
		option.GUIDepth = -2;

		// i runs from 0 through PlayerSpeed, so each OPTIONITEM value up to it gets a slider named
		// and textured after it.
		for(int i = 0; i <= (int)MedicalGameManager.OPTIONITEM.PlayerSpeed; i++)
		{
			MedicalGameManager.OPTIONITEM item = (MedicalGameManager.OPTIONITEM)i;
			SliderManager slider = Placeholders(Make("Slider" + item, root.transform).AddComponent<SliderManager>());
			slider.OptionItem = item;
			slider.SliderName = item.ToString();
			slider.SliderNameTexture = Tex(item.ToString());
			slider.NameRectWidthRatio = 0.3f;
			slider.SlidePointerRatio = 0.8f;
			slider.style = new GUIStyle();
			option.SliderList.Add(slider.gameObject);
		}

		ButtonManager back = Placeholders(Make("BackButton", root.transform).AddComponent<ButtonManager>());
		back.ButtonTexture = Tex("BackButton");
		back.ButtonName = "Back";
		back.style = new GUIStyle();
		back.GUIDepth = option.GUIDepth - 1;
		option.BackButton = back.gameObject;

		OptionToggle toggle = Make("TutorialOnOffObj", root.transform).AddComponent<OptionToggle>();
		toggle.LogoRect = new Rect(0, 0, 30, 100);
		toggle.ButtonRect = new Rect(60, 0, 20, 100);
		toggle.GUIDepth = option.GUIDepth - 1;
		toggle.LogoTex = Tex("TutorialLogo");
		Placeholders(toggle);
		option.TutorialOnOffObj = toggle.gameObject;

		option.BlackOutPrefab = BlackOutPrefab();
	}

	/// <summary>A fade to white that loads its SceneName after LoadDelayTime.</summary>
	static GameObject BlackOutPrefab()
	{
		GameObject prefab = Prefab("BlackOut");
		BlackOut black = Placeholders(prefab.AddComponent<BlackOut>());
		// The fade colour is white at 0.8 alpha.
		black.GUIColor = new Color(1, 1, 1, 0.8f);
		return prefab;
	}
}
