using UnityEngine;

public static partial class Scenes
{
	/// <summary>The sort quiz: drag a choice onto another to swap them, then Decide.</summary>
	static void SortQuiz()
	{
		SortQuizBase quiz = Quiz<SortQuizBase>("SortQuiz", QUIZ_TYPE.SORT);
		quiz.QuiztextNPRect = new Rect(0, 5, 86, 30);
		quiz.ButtonRect = new Rect(0, 40, 100, 48);
		quiz.DecideButtonRect = new Rect(-38, 88, 18, 10);
		quiz.AnswerNPRect = new Rect(10, 4, 60, 34);
	}
}
