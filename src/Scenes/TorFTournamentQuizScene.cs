using UnityEngine;

public static partial class Scenes
{
	/// <summary>The true/false tournament: the players answer in turn, a wrong answer drops a player.</summary>
	static void TorFTournamentQuiz()
	{
		TorFTournamentQuizBase quiz = Quiz<TorFTournamentQuizBase>("TorFTournamentQuiz_Base", QUIZ_TYPE.TRUE_OR_FALSE);
		quiz.MySkin = Skin(7);
		quiz.TrueRectNP = new Rect(20, 45, 30, 30);
		quiz.FalseRectNP = new Rect(-20, 45, 30, 30);
		quiz.QuestionLength = 3;
		quiz.PointTabRect = new Rect(42, 40, 8, 8);
		quiz.PlayersAnsDispRect = new Rect(30, 35, 12, 20);
		quiz.PlayerNameDispRect = new Rect(0, 30, 12, 5);
		quiz.AnsDispBackRect = new Rect(0, 25, 90, 60);
	}
}
