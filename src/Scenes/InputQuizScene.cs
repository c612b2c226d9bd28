using UnityEngine;

public static partial class Scenes
{
	/// <summary>The input quiz: type into the fields, then Decide.</summary>
	static void InputQuiz()
	{
		InputQuizBase quiz = Quiz<InputQuizBase>("InputQuiz", QUIZ_TYPE.INPUT);
		quiz.InputFieldNPRect = new Rect(0, 55, 50, 12);
		quiz.InputFieldLabelNPRect = new Rect(30, 55, 8, 12);
		quiz.DecideButtonRect = new Rect(-38, 85, 18, 10);
		quiz.BlankButton = 10;
		quiz.TextMax = 10;
	}
}
