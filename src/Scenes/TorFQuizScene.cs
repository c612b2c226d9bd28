/*
 * Builds the true/false quiz scene through the shared Quiz helper and places its two answer
 * buttons.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The true/false quiz: ○ or ✕.</summary>
	static void TorFQuiz()
	{
		TorFQuizBase quiz = Quiz<TorFQuizBase>("TorFQuiz", QUIZ_TYPE.TRUE_OR_FALSE);
		quiz.TrueRectNP = new Rect(20, 45, 30, 30);
		quiz.FalseRectNP = new Rect(-20, 45, 30, 30);
	}
}
