/*
 * Tests the title's option screen: settings left with the back button are saved and come back at
 * the next start, and the screen plays its own music track. OpenOption waits for the title and
 * taps its option button.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OptionTests
{
	static void OpenOption()
	{
		Host.Run(40);
		Play.Tap(640, 583, 1);
	}

	[Fact]
	public void OptionsSavedByBackComeBackAtTheNextStart()
	{
		Play.Start("Title");
		OpenOption();
		Assert.Equal(MedicalGameManager.TURNSTATE.SETTING, MedicalGameManager.TurnState);

		// The drag is expected to take the BGM volume to its minimum, the tap at (756, 507) turns
		// tutorial mode off, and the tap at (1158, 656) goes back.
		Host.Drag(908, 298, 400, 298);
		Play.Tap(756, 507);
		Play.Tap(1158, 656, 1);

		Assert.Null(Object.FindObjectOfType<OptionManager>());
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);
		Assert.True(File.Exists(Application.persistentDataPath + "Option"));

		// Restart reuses the data folder, so the saved option file sets the volume and tutorial
		// mode before the screen opens again.
		Play.Restart("Title");
		Assert.Equal(MedicalGameManager.BGMVolumeMin, MedicalGameManager.BGMVolume);
		Assert.False(MedicalGameManager.IsTutorialMode);
		OpenOption();
		Assert.Contains("tex SlidePointerTexture 523,274 47x47", Host.Screen());
		Assert.Contains("tex OffButtonTex", Host.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void TheOptionScreenHasItsOwnTrack()
	{
		Play.Start("Title");
		Host.Run(5);
		Assert.Contains("audio BGM_TITLE", Host.Screen());

		OpenOption();
		Host.Run(2);
		Assert.Contains("audio BGM_ENDING", Host.Screen());
		Assert.DoesNotContain("audio BGM_TITLE", Host.Screen());

		Play.Tap(1158, 656, 3);
		Assert.Contains("audio BGM_TITLE", Host.Screen());
	}
}
