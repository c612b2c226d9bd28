/*
 * Plays each of the four quiz kinds as the guidebook opens them, once right and once wrong, and
 * checks the mark shown and the counters for questions played and answered right. Open loads a
 * quiz scene by number and type, pages out the question with A and returns that quiz's data, so
 * its counters can be checked later. Finish waits for the mark, checks that the explanation has
 * begun and ends the quiz. The last test reaches a quiz from a quiz square on the board instead,
 * lets the roulette pick the kind, and checks the prize and that the counters outlast a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests
{
	/// <summary>Opens a quiz as the guidebook does and shows its whole question (A).</summary>
	static QuizData Open(int number, QUIZ_TYPE type)
	{
		QuizDataManager data = SingletonMonoBehaviour<QuizDataManager>.Instance;
		data.LoadQuizScene(number, type, false);
		Host.Run(40);
		Host.Key(KeyCode.A);
		Host.Run(2);
		// The asserts after each Finish read their counts from the QuizData returned here.
		return data.GetQuizList(type).Single(q => q.QuizNumber == number);
	}

	/// <summary>Waits for the mark, reads the explanation (and checks it, where asked) and ends the quiz.</summary>
	static void Finish(string mark, System.Action explanation = null)
	{
		Host.Run(3);
		Assert.Contains("tex " + mark, Host.Screen());
		// 90 frames allow the mark to pass before the explanation's opening label is checked.
		Host.Run(90);
		Assert.Contains("label \"答えは\"", Host.Screen());
		if(explanation != null)
		{
			explanation();
		}
		Play.TapOn("tex ExplainEndTex", 60);
		Assert.Null(Object.FindObjectOfType<QuizBase>());
	}

	[Fact]
	public void TrueOrFalseIsJudgedAndCounted()
	{
		Play.Start("Title");
		QuizData quiz = Open(1, QUIZ_TYPE.TRUE_OR_FALSE);
		Assert.Contains("label \"心臓は4つの部屋に\\n分かれている.\"", Host.Screen());
		Play.TapOn("tex TrueTex");
		Finish("TrueMark");
		// A right answer adds one question and one right; the wrong answer that follows adds only
		// a question.
		Assert.Equal(1, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);

		Open(1, QUIZ_TYPE.TRUE_OR_FALSE);
		Play.TapOn("tex FalseTex");
		Finish("FalseMark");
		Assert.Equal(2, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);

		// An explanation that runs to the end of the file, with no closing marker, is read too.
		quiz.TextData = new TextAsset("q\n心臓は4つの部屋に\n分かれている.\nqe\na\nt\ne\n4つの部屋からなる.\n");
		Open(1, QUIZ_TYPE.TRUE_OR_FALSE);
		Play.TapOn("tex TrueTex");
		// The last explanation line keeps its trailing newline in the label.
		Finish("TrueMark", () => Assert.Contains("label \"4つの部屋からなる.\\n\"", Host.Screen()));
		Play.NoErrors();
	}

	[Fact]
	public void FourChoicesTakeTheTappedOne()
	{
		Play.Start("Title");
		QuizData quiz = Open(6, QUIZ_TYPE.FOURSELECT);
		Play.TapOn("label \"左心室\"");
		Finish("TrueMark");
		Open(6, QUIZ_TYPE.FOURSELECT);
		Play.TapOn("label \"右心房\"");
		Finish("FalseMark");
		Assert.Equal(2, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);
	}

	static void Drag(string from, string to)
	{
		Vector2 a = Play.Center(from), b = Play.Center(to);
		Host.Drag(a.x, a.y, b.x, b.y);
		Host.Run(2);
	}

	[Fact]
	public void SortingSwapsTheDraggedChoices()
	{
		Play.Start("Title");
		QuizData quiz = Open(7, QUIZ_TYPE.SORT);
		// Each drag swaps two choices. These two swaps give the top-to-bottom order checked below,
		// read by screen y.
		Drag("label \"右心室\"", "label \"右心房\"");
		Drag("label \"右心室\"", "label \"肺動脈\"");
		string[] order = new[] { "右心室", "肺動脈", "右心房", "肺" }.OrderBy(n => Play.Center("label \"" + n + "\"").y).ToArray();
		Assert.Equal(new[] { "右心房", "右心室", "肺動脈", "肺" }, order);
		Play.TapOn("tex DecideTex");
		Finish("TrueMark", () =>
		{
			// The answer rows stand in the middle of the answer rect.
			SortQuizBase sort = Object.FindObjectOfType<SortQuizBase>();
			Rect answer = MedicalGameManager.RectTimes(MedicalGameManager.SetRect(sort.AnswerNPRect, sort.mode), 0.8f, TextAnchor.LowerCenter);
			// The label's centre x must lie within one pixel of that rect's centre.
			Assert.InRange(Play.Center("label \"肺\"").x, answer.center.x - 1, answer.center.x + 1);
		});

		Open(7, QUIZ_TYPE.SORT);
		// Deciding without any drag keeps the starting order, which is judged wrong.
		Play.TapOn("tex DecideTex");
		Finish("FalseMark");
		Assert.Equal(2, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);
	}

	[Fact]
	public void InputAcceptsAListedSpellingOnly()
	{
		Play.Start("Title");
		QuizData quiz = Open(9, QUIZ_TYPE.INPUT);
		// Typing the listed spelling into the focused field is judged right, and deciding with the
		// field left empty is judged wrong.
		Play.TapOn("tex AnsFieldTex");
		Host.Type("肝臓");
		Host.Run(1);
		Assert.Contains("field \"肝臓\" (focus)", Host.Screen());
		Play.TapOn("tex DecideButtonTex");
		Finish("TrueMark");

		Open(9, QUIZ_TYPE.INPUT);
		Play.TapOn("tex DecideButtonTex");
		Finish("FalseMark");
		Assert.Equal(2, quiz.NumOfQuestions);
		Assert.Equal(1, quiz.NumOfCollects);
	}

	[Fact]
	public void AQuizSquareSpinsTheRoulettePaysThePrizeAndSavesTheCounters()
	{
		Board.Start(3, 2);
		// Seed 3 rolls 1 to square 2, a quiz square. The roulette is stopped after 24 frames.
		Assert.Equal(1, Board.Roll());
		Board.WalkTo(2);
		Host.Run(20);
		Assert.Equal(MedicalGameManager.TURNSTATE.QUIZ_SELECT, MedicalGameManager.TurnState);
		Board.Until(() => Host.Screen().Contains("tex SelectTex"));
		Host.Key(KeyCode.Space);
		Host.Run(24);
		Host.Key(KeyCode.Space);
		string last = null;
		// The loop keeps the last screen before the state leaves QUIZ_SELECT. On it, the label at
		// the same position as the SelectTex highlight is the kind that was picked.
		for(int i = 0; i < 200 && MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ_SELECT; i++)
		{
			last = Host.Screen();
			Host.Run(1);
		}
		string[] lines = last.Split('\n');
		string highlight = lines.Single(l => l.StartsWith("tex SelectTex")).Split(' ')[2];
		string picked = lines.Single(l => l.StartsWith("label ") && l.Contains("\" " + highlight + " ")).Split('"')[1];
		Host.Run(1);
		Assert.Equal("4択クイズ", picked);
		Assert.Equal("FourSelectionQuiz", Application.loadedLevelName);
		// The four-choice quiz pays a prize of 6. With a right answer 1P ends the turn with 26
		// coins, 20 plus 6, and quiz rank 1.
		Assert.Equal(6, SingletonMonoBehaviour<QuizSelectAwaker>.Instance.QuizPrize);

		Host.Run(40);
		Host.Key(KeyCode.A);
		Host.Run(2);
		Play.TapOn("label \"左心室\"");
		Finish("TrueMark");
		Assert.Equal(MedicalGameManager.TURNSTATE.QUIZ_RANKING, MedicalGameManager.TurnState);
		Board.StepTheRanking();
		Board.Until(() => MedicalGameManager.TurnInTurn == 1);
		Assert.Equal(26, Board.Player(0).NumOfMoney);
		Assert.Equal(1, Board.Player(0).QuizRank);
		Assert.True(File.Exists(Application.persistentDataPath + "QuizData"));

		// After a restart on the same data folder exactly one four-choice quiz has a count of
		// questions played, and its right count was saved.
		Play.Restart("Title");
		QuizData quiz = SingletonMonoBehaviour<QuizDataManager>.Instance.FourDataPrefabs.Single(q => q.NumOfQuestions > 0);
		Assert.Equal(1, quiz.NumOfCollects);
	}
}
