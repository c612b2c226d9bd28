/*
 * Xunit tests that drive the main board through the Board helpers with seed 1 and check squares,
 * step counts and turn states. The first test rolls and walks across a fork and back; the second
 * opens the map in the middle of a roll and returns; the third reads the arrows at a fork and
 * checks each road's mesh; the fourth opens the option screen during the game and leaves it for
 * the title. Each test begins with Board.Start, which gives a new data folder and resets the
 * static game state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	[Fact]
	public void ATurnGoesFromTheRollToTheNextPlayer()
	{
		Board.Start(1);
		CharaBase first = Board.Player(0);
		Assert.Same(Board.Square(1).gameObject, first.NowPos);
		Assert.Equal(first.transform.position, Board.Square(1).transform.position);

		// With seed 1 the first roll is 2, and after two frames the head text over 1P shows the
		// same count.
		Assert.Equal(2, Board.Roll());
		Host.Run(2);
		Assert.Contains("text3d HeadText1P \"2\"", Host.Screen());
		// Stepping to 7 uses one of the two steps, and stepping back to 1 gives it back, so the
		// walk 1, 7, 1, 7, 8 still ends with both steps spent on square 8.
		Board.StepTo(7);
		Assert.Equal(1, first.CanMoveNum);
		Board.StepTo(1);
		Assert.Equal(2, first.CanMoveNum);
		Board.StepTo(7);
		Board.StepTo(8);

		Assert.Same(Board.Square(8).gameObject, first.NowPos);
		// With no steps left the turn goes to the player at index 1, whose menu is up once the
		// messages are read.
		Board.Until(() => MedicalGameManager.TurnInTurn == 1);
		Board.ReadMessages();
		Assert.Equal(MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TurnState);
		Assert.Contains("label \"2P\"", Host.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void TheMapTabTappedDuringTheRollComesBackToTheRoll()
	{
		Board.Start(1);
		// Press and Until stand in for Roll here because Roll would throw the dice at once, and
		// the test has to stop inside the DICE state.
		Board.Press(MenuItem.MOITEM.DICE, KeyCode.V);
		Board.Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.DICE);
		Host.Run(30);
		Play.TapOn("tex MAPOnTex", 40);
		Assert.Equal(MedicalGameManager.TURNSTATE.MAP, MedicalGameManager.TurnState);
		Play.TapOn("tex MAPBackTex", 40);

		// Coming back from the map must leave no event pending and restore DICE, and the dice must
		// still throw a normal 1 to 6.
		Assert.Equal(MedicalGameManager.EVENTSTATE.NONE, MedicalGameManager.EventState);
		Assert.Equal(MedicalGameManager.TURNSTATE.DICE, MedicalGameManager.TurnState);
		Assert.InRange(Board.Throw(), 1, 6);
		Play.NoErrors();
	}

	[Fact]
	public void AForkOffersEveryRoadFromEitherEnd()
	{
		Board.Start(1);
		Board.Roll();
		// Seed 1 rolls 2 from square 1, where three roads meet. The target names are sorted before
		// the comparison because FindObjectsOfType returns objects in no set order.
		Board.Until(() => Object.FindObjectsOfType<DistinationArrow>().Length == 3);
		string[] targets = Object.FindObjectsOfType<DistinationArrow>().Select(a => a.Array.Last().name).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Square0", "Square2", "Square7" }, targets);

		Board.StepTo(0);
		Assert.Same(Board.Square(0).gameObject, Board.Player(0).NowPos);
		Assert.Equal(1, Board.Player(0).CanMoveNum);
		// After one step to square 0, the two arrows lead back to square 1 and on to square 9.
		Board.Until(() => Object.FindObjectsOfType<DistinationArrow>().Length == 2);
		targets = Object.FindObjectsOfType<DistinationArrow>().Select(a => a.Array.Last().name).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Square1", "Square9" }, targets);

		// Each road's strip begins at its first square and ends at its second.
		foreach(RoadBase road in Object.FindObjectsOfType<RoadBase>())
		{
			// A tolerance of 0.51 allows vertices 0 and 3 to sit about half a unit from the square
			// centres.
			Vector3[] strip = road.GetComponent<MeshFilter>().sharedMesh.vertices;
			Assert.InRange((strip[0] - road.StartGrid.transform.position).magnitude, 0, 0.51f);
			Assert.InRange((strip[3] - road.EndGrid.transform.position).magnitude, 0, 0.51f);
		}
	}

	[Fact]
	public void TheOptionInTheGameReturnsToTheTitleOnlyOnYes()
	{
		Board.Start(1);
		// N opens the option screen during the game, which sets the turn state to SETTING.
		Host.Key(KeyCode.N);
		Host.Run(2);
		Assert.Equal(MedicalGameManager.TURNSTATE.SETTING, MedicalGameManager.TurnState);
		Assert.Contains("tex BackTitleButtonTex", Host.Screen());

		// The tap at (154, 656) is expected to raise the back-to-title confirmation. F answers no,
		// which closes the confirmation and leaves the OptionManager alive.
		Play.Tap(154, 656, 20);
		Assert.Equal(MedicalGameManager.EVENTSTATE.CONFIRM, MedicalGameManager.EventState);
		Host.Key(KeyCode.F);
		Host.Run(20);
		Assert.Equal(MedicalGameManager.EVENTSTATE.NONE, MedicalGameManager.EventState);
		Assert.NotNull(Object.FindObjectOfType<OptionManager>());

		Play.Tap(154, 656, 20);
		// D answers yes. 120 frames allow the Title scene to load, and by then the option file has
		// been written to the data folder.
		Host.Key(KeyCode.D);
		Host.Run(120);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType<GameSceneManager>());
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);
		Assert.True(File.Exists(Application.persistentDataPath + "Option"));
		Host.Run(40);
		Assert.Contains("tex StartTex 448,324 384x86", Host.Screen());
	}
}
