/*
 * Drives the title's guidebook, a list of quizzes with their counters. Played writes played and
 * right counts into chosen quizzes before the book opens. Open waits for the title and taps its
 * guidebook button, and Rows reads the quiz numbers of the rows on screen from top to bottom. The
 * first test checks the type filter, the sort buttons and drag scrolling. The second replays a
 * quiz and opens an explanation from its row, then checks that the counters are still there after
 * a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideBookTests
{
	/// <summary>Quiz counters as a game left them: number → (times played, times right).</summary>
	static void Played(params int[][] counters)
	{
		QuizDataManager data = SingletonMonoBehaviour<QuizDataManager>.Instance;
		foreach(int[] c in counters)
		{
			// Each number is looked up across all four quiz types, so it must belong to exactly
			// one quiz; Single throws otherwise.
			QuizData quiz = new[] { QUIZ_TYPE.TRUE_OR_FALSE, QUIZ_TYPE.FOURSELECT, QUIZ_TYPE.SORT, QUIZ_TYPE.INPUT }
				.SelectMany(data.GetQuizList).Single(q => q.QuizNumber == c[0]);
			quiz.NumOfQuestions = c[1];
			quiz.NumOfCollects = c[2];
		}
	}

	static void Open()
	{
		Host.Run(40);
		Play.Tap(640, 475, 40);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE_GB, MedicalGameManager.TurnState);
	}

	/// <summary>The numbers of the rows on the screen, top to bottom.</summary>
	static string[] Rows()
	{
		// Characters 10 to 12 of a "label \"No." line are the three-digit number. Rows centred at
		// y 720 or lower are left out.
		return Host.Screen().Split('\n').Where(l => l.StartsWith("label \"No."))
			.Select(l => l.Substring(10, 3)).Where(n => Play.Center("label \"No." + n + "\"").y < 720)
			.OrderBy(n => Play.Center("label \"No." + n + "\"").y).ToArray();
	}

	[Fact]
	public void TheListFiltersSortsAndScrolls()
	{
		Play.Start("Title");
		Played(new[] { 1, 2, 1 }, new[] { 5, 4, 4 }, new[] { 7, 1, 0 }, new[] { 9, 3, 2 });
		Open();
		// Quiz 1 has been played, so its question text is shown, and at least one row shows "???".
		Assert.Equal(new[] { "001", "002", "003" }, Rows());
		Assert.Contains("label \"心臓は4つの部屋に\\n分かれている.\"", Host.Screen());
		Assert.Contains("label \"???\"", Host.Screen());

		// TFTex changes the rows from 001 to 003 into 004 to 006, dropping quiz 1, a true-or-false
		// quiz.
		Play.TapOn("tex TFTex", 2);
		Assert.Equal(new[] { "004", "005", "006" }, Rows());
		Play.TapOn("tex SortByNumber", 2);
		// Quizzes 5, 9 and 7 were played 4, 3 and 1 times with 4, 2 and 0 right, and they now lead
		// the list in that order.
		Assert.Equal(new[] { "005", "009", "007" }, Rows());
		Play.TapOn("tex TFTex", 2);
		Play.TapOn("tex SortByTimes", 2);
		// With true-or-false back, quiz 1, played twice, follows 5 and 9.
		Assert.Equal(new[] { "005", "009", "001" }, Rows());

		Host.Drag(700, 600, 700, 100);
		Host.Run(30);
		// Dragging up 500 pixels scrolls to 001, 007 and 002, played 2, 1 and 0 times.
		Assert.Equal(new[] { "001", "007", "002" }, Rows());
		Play.TapOn("tex BackButtonTex", 40);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);
		Assert.Contains("tex StartTex 448,324 384x86", Host.Screen());
	}

	[Fact]
	public void APlayedQuizIsReplayedOrExplainedFromItsRow()
	{
		Play.Start("Title");
		Played(new[] { 1, 1, 1 });
		Open();
		// Replaying quiz 1 from its row and answering False, which is wrong, takes its counters
		// from one played and one right to two and one. The row then shows 50, and no QuizRanking
		// follows the replay.
		Play.TapOn("tex QuizButtonTex", 40);
		Assert.Equal(MedicalGameManager.TURNSTATE.QUIZ, MedicalGameManager.TurnState);
		Host.Key(KeyCode.A);
		Host.Run(2);
		Play.TapOn("tex FalseTex", 100);
		Play.TapOn("tex ExplainEndTex", 80);
		Assert.Null(Object.FindObjectOfType<QuizRanking>());
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE_GB, MedicalGameManager.TurnState);
		Assert.Contains("label \"No.001\"", Host.Screen());
		Assert.Contains("label \"50\"", Host.Screen());

		// ExplainButtonTex opens the explanation without playing the quiz.
		Play.TapOn("tex ExplainButtonTex", 40);
		Assert.Contains("label \"答えは\"", Host.Screen());
		Assert.Contains("label \"心臓は右心房,右心室,左心房,左心室の\\n4つの部屋からなる.\"", Host.Screen());
		Play.TapOn("tex ExplainEndTex", 80);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE_GB, MedicalGameManager.TurnState);

		// Restart keeps the data folder, so the counters from the replay are read back from it.
		Play.Restart("Title");
		QuizData quiz = SingletonMonoBehaviour<QuizDataManager>.Instance.TFDataPrefabs[0];
		Assert.Equal(2, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);
		Play.NoErrors();
	}
}
