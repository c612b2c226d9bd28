using UnityEngine;

public static partial class Scenes
{
	/// <summary>Fastest finger: each player in turn answers the same four-choice question against the timer.</summary>
	static void FastestFingerQuiz()
	{
		FastestFingerQuizBase quiz = Quiz<FastestFingerQuizBase>("FastestFingerQuiz", QUIZ_TYPE.FOURSELECT);
		quiz.MySkin = Skin(8);
		quiz.QuizbuttonNPRect = new Rect(-5, 40, 70, 56);
		quiz.QuizbuttonLabelNPRect = new Rect(37, 40, 8, 56);
		quiz.TimerRect = new Rect(-35, 0, 20, 7);
		quiz.PlayerNameRect = new Rect(30, 0, 30, 7);
		quiz.PlayersAnsDispRect = new Rect(30, 35, 12, 20);
		quiz.PlayerNameDispRect = new Rect(0, 30, 12, 5);
		quiz.AnsDispBackRect = new Rect(0, 25, 90, 60);
	}
}
