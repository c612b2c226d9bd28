/*
 * Starts a true-or-false tournament quiz from the Debug scene's launcher and answers it four
 * times, right only the first time. It then checks that the first answer ranks FIRST, that the
 * launcher buttons return, and that the ranking's marks are gone by QUIZ_END.
 */
using UnityEngine;
using Xunit;

public class DebugTests
{
	[Fact]
	public void AQuizFromTheLauncherIsPlayedToItsEndAndTheMenuComesBack()
	{
		Play.Start("Debug");
		Assert.Contains("button \"FastestFingerQuiz\"", Host.Screen());
		Play.TapOn("button \"TwoSelectTournamentQuiz\"", 40);
		Assert.DoesNotContain("button \"FastestFingerQuiz\"", Host.Screen());
		TorFTournamentQuizBase quiz = Object.FindObjectOfType<TorFTournamentQuizBase>();

		// Each pass answers for one of four players. The tapped texture is chosen by comparing the
		// flag with the quiz's answer, so only the first pass is right.
		foreach(bool right in new[] { true, false, false, false })
		{
			// The trailing newline makes the whole position and size line match, so the wait lasts
			// until the True button is at its final place and size.
			Board.WaitForTheAnswer("tex TrueTex 192,336 384x192\n");
			Play.TapOn(quiz.Question_Answer == right ? "tex TrueTex" : "tex FalseTex", 5);
		}
		Board.ReadTheExplanation();
		Assert.Null(Object.FindObjectOfType<TorFTournamentQuizBase>());
		Assert.Equal(ANSWER_TYPE.FIRST, SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[0]);
		Assert.Contains("button \"FastestFingerQuiz\"", Host.Screen());
		Board.StepTheRanking();
		Board.Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ_END);
		Host.Run(40);
		Assert.DoesNotContain("RankFIRST", Host.Screen());
		Assert.Contains("button \"FastestFingerQuiz\"", Host.Screen());
		Play.NoErrors();
	}
}
