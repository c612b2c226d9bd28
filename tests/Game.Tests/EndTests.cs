/*
 * Plays a three-player game of one turn through to its closing ceremony and checks the stars
 * awarded, the final ranking and the return to the title. Each player plays a plain turn and
 * everyone fails the round's quiz. The test then overwrites money, stars, happening ranks and quiz
 * ranks so the ceremony's outcome is fixed. Next reads the messages and taps past a pause; Expect
 * presses A until the awaited label is on screen, or fails after 150 tries.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests
{
	/// <summary>Reads the messages, then taps once the ceremony waits for it.</summary>
	static void Next()
	{
		Board.ReadMessages();
		Host.Run(5);
		Play.Tap(640, 300, 5);
	}

	/// <summary>Pages the messages (A) until the given one is on the screen.</summary>
	static void Expect(string message)
	{
		string item = "label \"" + message + "\"";
		for(int i = 0; i < 150 && !Host.Screen().Contains(item); i++)
		{
			Host.Key(KeyCode.A);
			Host.Run(2);
		}
		Assert.Contains(item, Host.Screen());
	}

	[Fact]
	public void TheCeremonyAwardsStarsRanksThePlayersAndReturnsToTheTitle()
	{
		// Seed 1, three players and one turn: after three EndTurn calls the round ends with its
		// quiz.
		Board.Start(1, 3, 1);
		Board.EndTurn();
		Board.EndTurn();
		Board.EndTurn();
		Board.FastestFingerAllWrong(3);
		Board.StepTheRanking();
		Board.Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.LAST_RANKING);
		// Money of 30, 50 and 50 gives 2P and 3P a tie for most coins. Happening rank 2 puts 1P
		// highest, and a quiz rank of 0 for everyone leaves the quiz star unawarded.
		int[] money = { 30, 50, 50 }, stars = { 1, 0, 2 }, happenings = { 2, 0, 1 };
		for(int i = 0; i < 3; i++)
		{
			Board.Player(i).NumOfMoney = money[i];
			Board.Player(i).NumOfStar = stars[i];
			Board.Player(i).HappeningRank = happenings[i];
			Board.Player(i).QuizRank = 0;
		}

		Next();
		Expect("3Pさんと2Pさんに\\nコインスターをプレゼント！");
		Next();
		Expect("1Pさんに\\nハプニングスターをプレゼント！");
		Next();
		Expect("今回はクイズスターの\\n該当者はなしです.");
		// The starting stars 1, 0 and 2, plus one coin star each for 2P and 3P and one happening
		// star for 1P, give 2, 1 and 3.
		Assert.Equal(new[] { 2, 1, 3 }, Enumerable.Range(0, 3).Select(i => Board.Player(i).NumOfStar));

		Expect("3Pさんに決定！！！");
		Board.ReadMessages();
		Host.Run(60);
		// Sorting the labels by screen y lists 3P with 3 stars first, then 1P with 2, then 2P with
		// 1.
		string[] rows = new[] { "1P", "2P", "3P" }.OrderBy(name => Play.Center("label \"" + name + "\"").y).ToArray();
		Assert.Equal(new[] { "3P", "1P", "2P" }, rows);
		Assert.Contains("label \"3\"", Host.Screen());

		Play.Tap(640, 300, 40);
		Expect("Thank you for playing!");
		Board.ReadMessages();
		Host.Run(5);
		Assert.Single(Object.FindObjectsOfType<BlackOut>());
		Board.Until(() => Application.loadedLevelName == "Title", 200);
		Host.Run(45);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);
		// After the return to the title, the tap at (640, 367) opens the initial settings, and
		// their OK button is shown.
		Play.Tap(640, 367, 40);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING, MedicalGameManager.TurnState);
		Assert.Contains("tex OKTex", Host.Screen());
		Play.NoErrors();
	}
}
