/*
 * Drives a three-player game through one full round with the Board, Play and Host helpers, then
 * checks the all-player quiz that follows. EndTheRound starts the board, ends three turns, checks
 * the state the roulette starts from and stops it after a given number of frames. Stopping after
 * 12 frames leads to a true-or-false tournament, and stopping after 10 leads to a fastest-finger
 * quiz. Each test finds the quiz component, picks its taps from that quiz's own correct answer,
 * and compares ranks and money before and after the ranking closes.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>Three players play their turns; the round ends in the all-player roulette, stopped after the given frames.</summary>
	static void EndTheRound(int spin)
	{
		Board.Start(1, 3);
		Board.EndTurn();
		Board.EndTurn();
		Board.EndTurn();
		// No player holds the turn once all three have ended, and every rank starts as JOIN before
		// the quiz.
		Assert.Equal(-1, MedicalGameManager.TurnInTurn);
		Assert.Equal(9, MedicalGameManager.NowTurn);
		Assert.Equal(new[] { ANSWER_TYPE.JOIN, ANSWER_TYPE.JOIN, ANSWER_TYPE.JOIN }, SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks);
		Board.Spin(spin);
	}

	/// <summary>The players still in answer one question in turn, right or wrong, then read the explanation.</summary>
	static void AnswerInTurn(TorFTournamentQuizBase quiz, params bool[] rights)
	{
		foreach(bool right in rights)
		{
			// Waits until the True button is drawn at its place, so that the tap lands on a live
			// answer.
			Board.WaitForTheAnswer("tex TrueTex 192,336 384x192\n");
			// Picks the button that gives the wanted result. For example, if Question_Answer is
			// false and right is true, the tap goes to FalseTex.
			Play.TapOn(quiz.Question_Answer == right ? "tex TrueTex" : "tex FalseTex", 5);
		}
		Board.ReadTheExplanation();
	}

	[Fact]
	public void TheTournamentDropsWrongAnswersAndRanksByPoints()
	{
		EndTheRound(12);
		int[] before = { Board.Player(0).NumOfMoney, Board.Player(1).NumOfMoney, Board.Player(2).NumOfMoney };
		TorFTournamentQuizBase quiz = Object.FindObjectOfType<TorFTournamentQuizBase>();
		Assert.NotNull(quiz);
		AnswerInTurn(quiz, true, false, true);
		Assert.Contains("tex DropOutTex 74,360", Host.Screen());

		// Only players 0 and 2 are still in. Player 0 answers right and ranks FIRST, player 2
		// answers wrong yet still ranks SECOND, and player 1 keeps FALSE from the first question.
		AnswerInTurn(quiz, true, false);
		Assert.Equal(new[] { ANSWER_TYPE.FIRST, ANSWER_TYPE.FALSE, ANSWER_TYPE.SECOND }, SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks);

		Board.CloseTheRanking();
		// FIRST earns 10 money, SECOND earns 5 and FALSE earns nothing.
		Assert.Equal(before[0] + 10, Board.Player(0).NumOfMoney);
		Assert.Equal(before[1], Board.Player(1).NumOfMoney);
		Assert.Equal(before[2] + 5, Board.Player(2).NumOfMoney);
		Assert.Equal(MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TurnState);
		Assert.Equal(9, MedicalGameManager.NowTurn);
		Play.NoErrors();
	}

	[Fact]
	public void FastestFingerRanksRightAnswersByTime()
	{
		EndTheRound(10);
		int[] before = { Board.Player(0).NumOfMoney, Board.Player(1).NumOfMoney, Board.Player(2).NumOfMoney };
		FastestFingerQuizBase quiz = Object.FindObjectOfType<FastestFingerQuizBase>();
		Assert.NotNull(quiz);
		string right = "label \"" + quiz.SelectsText[(int)quiz.Question_Answer] + "\"";
		// Takes the next choice, wrapping with modulo 4, so it differs from the right one. For
		// example, an answer of 3 gives choice 0.
		string wrong = "label \"" + quiz.SelectsText[((int)quiz.Question_Answer + 1) % 4] + "\"";
		// Player 0 waits 30 frames, player 1 answers at once but wrong, and player 2 waits 5
		// frames. Player 2 is therefore the fastest right answer and ranks FIRST.
		int[] waits = { 30, 0, 5 };
		string[] answers = { right, wrong, right };
		for(int player = 0; player < 3; player++)
		{
			Board.WaitForTheAnswer(right);
			Host.Run(waits[player]);
			Play.TapOn(answers[player], 5);
		}
		Board.ReadTheExplanation();
		Assert.Equal(new[] { ANSWER_TYPE.SECOND, ANSWER_TYPE.FALSE, ANSWER_TYPE.FIRST }, SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks);

		Board.CloseTheRanking();
		Assert.Equal(before[0] + 5, Board.Player(0).NumOfMoney);
		Assert.Equal(before[1], Board.Player(1).NumOfMoney);
		Assert.Equal(before[2] + 10, Board.Player(2).NumOfMoney);
		Play.NoErrors();
	}
}
