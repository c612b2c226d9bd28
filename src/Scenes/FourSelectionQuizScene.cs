/*
 * Builds the four-choice quiz on the shared quiz parts and places its answer buttons and labels.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The four-choice quiz.</summary>
	static void FourSelectionQuiz()
	{
		FourSelectionQuizBase quiz = Quiz<FourSelectionQuizBase>("FourSelectionQuiz", QUIZ_TYPE.FOURSELECT);
		quiz.QuizbuttonNPRect = new Rect(-5, 40, 70, 56);
		quiz.QuizbuttonLabelNPRect = new Rect(37, 40, 8, 56);
	}
}
