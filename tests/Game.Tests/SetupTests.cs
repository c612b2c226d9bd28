/*
 * Tests the setup screen that the title leads to by tapping fixed screen positions. OpenSetup
 * loads the Title scene, lets 40 frames pass, taps start and returns the setup component. The
 * tests then tap cards, name entry and buttons, and check the values written into
 * MedicalGameManager, the scene change or the textures drawn.
 */
using UnityEngine;
using Xunit;

public class SetupTests
{
	static GameInitialSetting OpenSetup()
	{
		Play.Start("Title");
		Host.Run(40);
		Play.Tap(640, 367, 40);
		return Object.FindObjectOfType<GameInitialSetting>();
	}

	[Fact]
	public void OKCommitsTheCardsAndLoadsTheBoard()
	{
		GameInitialSetting setting = OpenSetup();
		Play.Tap(544, 72);
		Play.Tap(544, 72);
		Play.Tap(736, 375);
		Play.Tap(700, 445);
		Host.Type("Annabel");
		Play.Tap(535, 347);
		Play.Tap(856, 619);

		// OK sets the INITIALIZE state at once, before the Main scene loads.
		Assert.Equal(MedicalGameManager.TURNSTATE.INITIALIZE, MedicalGameManager.TurnState);
		Assert.Equal(3, MedicalGameManager.PlayerMaxNum);
		Assert.Equal(17, MedicalGameManager.IniTurn);
		Assert.Equal(17, MedicalGameManager.NowTurn);
		Assert.Equal("1P", MedicalGameManager.PlayerName[0]);
		// The typed name Annabel is stored cut to its first four characters.
		Assert.Equal("Anna", MedicalGameManager.PlayerName[2]);
		Assert.Equal(MedicalGameManager.CHARATYPE.FOUR, MedicalGameManager.CharaType[1]);
		Assert.Equal(MedicalGameManager.CHARATYPE.THREE, MedicalGameManager.CharaType[2]);

		// After 100 frames the Main scene is loaded, the setup component is gone and the quiz data
		// manager exists.
		Host.Run(100);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType<GameInitialSetting>());
		Assert.NotNull(Object.FindObjectOfType<QuizDataManager>());
		Play.NoErrors();
	}

	[Fact]
	public void CardsStopAtFourAndTheNewestExtraCanBeDeleted()
	{
		OpenSetup();
		Play.Tap(736, 375);
		Play.Tap(938, 375);
		// With four cards shown, the plus button is no longer drawn.
		Assert.DoesNotContain("PlayerPlusTex", Host.Screen());
		// Deleting the newest extra card brings the plus button back and resets slot 3 to NONE.
		Play.Tap(1000, 265, 1);
		Assert.Contains("tex PlayerPlusTex 842,238", Host.Screen());
		Assert.Equal(MedicalGameManager.CHARATYPE.NONE, MedicalGameManager.CharaType[3]);
	}

	[Fact]
	public void BackReturnsToTheTitle()
	{
		OpenSetup();
		Play.Tap(424, 619, 40);

		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);
		Assert.DoesNotContain("OKTex", Host.Screen());
		Assert.Contains("tex StartTex 448,324 384x86", Host.Screen());
	}
}
