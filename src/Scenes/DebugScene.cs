using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The debug quiz launcher: six buttons, each loading one quiz over this scene, with what the
	/// quizzes read: the quiz data, the message box, QuizSelectAwaker and its ranking, and the
	/// players (held by a GameSceneManager that runs no turns here).
	/// </summary>
	static void DebugLauncher()
	{
		MainCamera(new Vector3(0, 1, -10), Vector3.zero);
		Make("Debug_selectGamemode").AddComponent<Debug_selectGamemode>();
		MessageBox();
		QuizAwaker();
		QuizData();
		Sound();

		GameSceneManager game = Make("GameSceneManager").AddComponent<GameSceneManager>();
		game.enabled = false;
		for(int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
		{
			CharaBase player = Make("Player" + (i + 1), game.transform).AddComponent<CharaBase>();
			player.enabled = false;
			player.Name = MedicalGameManager.PlayerName[i];
			player.NumOfMoney = MedicalGameManager.IniMoney;
			game.PlayerList.Add(player.gameObject);
		}
	}
}
