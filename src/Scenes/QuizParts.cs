using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>What the quiz scenes share: the quiz data, the quiz screen's common rects and its effects.</summary>
public static partial class Scenes
{
	/// <summary>
	/// The quiz data, kept across loads (a second one, as the board brings, removes itself): one
	/// QuizData a file of src/Data, by the file's type prefix.
	/// </summary>
	static QuizDataManager QuizData()
	{
		QuizDataManager manager = Make("QuizDataManager").AddComponent<QuizDataManager>();
		string dir = Path.Combine(AppContext.BaseDirectory, "Data");
		foreach(string file in Directory.GetFiles(dir, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
		{
			string name = Path.GetFileNameWithoutExtension(file);
			QuizData data = Prefab("Quiz" + name).AddComponent<QuizData>();
			data.TextData = new TextAsset(File.ReadAllText(file)) { name = name };
			if(name.StartsWith("TF"))
			{
				manager.TFDataPrefabs.Add(data);
			}
			else if(name.StartsWith("Four"))
			{
				manager.FourDataPrefabs.Add(data);
			}
			else if(name.StartsWith("Sort"))
			{
				manager.SortDataPrefabs.Add(data);
			}
			else
			{
				manager.InputDataPrefabs.Add(data);
			}
		}
		return manager;
	}

	/// <summary>
	/// A quiz scene's root with its quiz component, the child QuizManager of the given type, and
	/// what every quiz screen reads: rects (percent of the screen), skins, textures, effects.
	/// </summary>
	static T Quiz<T>(string name, QUIZ_TYPE type) where T : QuizBase
	{
		T quiz = Make(name).AddComponent<T>();
		quiz.mode = MedicalGameManager.RECTMODE.POSITION_UPPER_CENTER;
		quiz.MySkin = Skin(3);
		quiz.BGTex = Tex("QuizBGTex");
		quiz.BGExplainTex = Tex("BGExplainTex");
		Placeholders(quiz);
		quiz.TextRect = new Rect(0, 8, 80, 26);
		quiz.BackRect = new Rect(0, 5, 86, 32);
		quiz.ExplainTextRect = new Rect(0, 45, 80, 30);
		quiz.BackExplainRect = new Rect(0, 40, 86, 40);
		quiz.AnsIsNPRect = new Rect(30, 8, 20, 10);
		quiz.AnswerNPRect = new Rect(-10, 6, 40, 14);
		quiz.AnswerLabelNPRect = new Rect(25, 6, 10, 14);
		quiz.ExplainEndRect = new Rect(2, 2, 15, 7);
		quiz.QuizTextBackRect = new Rect(2, 2, 15, 7);
		quiz.ClosebuttonRect = new Rect(2, 2, 6, 6);
		quiz.TrueEffectPrefab = Effect("TrueEffect", true);
		quiz.FalseEffectPrefab = Effect("FalseEffect", false);

		QuizManager manager = Make("QuizManager", quiz.transform).AddComponent<QuizManager>();
		manager.DebugQT = type;
		manager.BaseSkin = Skin(3);
		manager.QuestionStyleID = 0;
		manager.ExplainStyleID = 1;
		manager.OtherStyleID = 2;
		return quiz;
	}

	/// <summary>The right or wrong mark over the quiz; after its time it moves the quiz on to the explanation.</summary>
	static GameObject Effect(string name, bool right)
	{
		GameObject prefab = Prefab(name);
		TFEffect effect = prefab.AddComponent<TFEffect>();
		effect.GUIColor = Color.white;
		effect.Color1 = Color.white;
		effect.DrawTexe1 = Tex(right ? "TrueMark" : "FalseMark");
		effect.DrawRect1 = new Rect(0, 0, 30, 30);
		effect.mode1 = MedicalGameManager.RECTMODE.ASPECT_CENTER_CENTER;
		return prefab;
	}
}

public static partial class Scenes
{
	static readonly string[][] singleQuizzes = {
		new[] { "○×クイズ", "TorFQuiz" },
		new[] { "4択クイズ", "FourSelectionQuiz" },
		new[] { "並び替えクイズ", "SortQuiz" },
		new[] { "入力クイズ", "InputQuiz" },
	};

	/// <summary>
	/// QuizSelectAwaker with its roulettes, indexed by QUIZ_SELECT_TYPE (0-3 for a quiz square),
	/// and the ranking shown after a quiz.
	/// </summary>
	static QuizSelectAwaker QuizAwaker()
	{
		QuizSelectAwaker awaker = Make("QuizSelectAwaker").AddComponent<QuizSelectAwaker>();
		awaker.QuizSelectors = new GameObject[(int)QUIZ_SELECT_TYPE.FOUR_4 + 1];
		for(int i = 0; i <= (int)QUIZ_SELECT_TYPE.ONE_4; i++)
		{
			GameObject[] scenes = new GameObject[singleQuizzes.Length];
			for(int k = 0; k < scenes.Length; k++)
			{
				string[] quiz = singleQuizzes[(i + k) % singleQuizzes.Length];
				scenes[k] = QuizScene(quiz[0], quiz[1], 6);
			}
			awaker.QuizSelectors[i] = Roulette((QUIZ_SELECT_TYPE)i, scenes);
		}

		for(int i = (int)QUIZ_SELECT_TYPE.FOUR; i <= (int)QUIZ_SELECT_TYPE.FOUR_4; i++)
		{
			int k = i - (int)QUIZ_SELECT_TYPE.FOUR;
			string[] first = singleQuizzes[k], second = singleQuizzes[(k + 1) % singleQuizzes.Length];
			awaker.QuizSelectors[i] = Roulette((QUIZ_SELECT_TYPE)i, new[] {
				QuizScene("<color=yellow>○×トーナメント</color>", "TorFTournamentQuiz", 10),
				QuizScene("<color=yellow>早押しクイズ</color>", "FastestFingerQuiz", 10),
				QuizScene(first[0], first[1], 4),
				QuizScene(second[0], second[1], 4),
			});
		}

		awaker.RankingPrefab = RankingBoard<QuizRanking, RankingChild>();
		return awaker;
	}

	/// <summary>
	/// A ranking board: a rank picture for every ANSWER_TYPE, and rows of rank picture, name,
	/// coins and what is added.
	/// </summary>
	static GameObject RankingBoard<TBoard, TRow>() where TBoard : QuizRanking where TRow : RankingChild
	{
		TBoard board = Prefab(typeof(TBoard).Name).AddComponent<TBoard>();
		board.RankTex = Texs("RankTex", (int)ANSWER_TYPE.FALSE + 1);
		for(int i = 0; i < board.RankTex.Length; i++)
		{
			board.RankTex[i].name = "Rank" + (ANSWER_TYPE)i;
		}
		board.MainRect = new Rect(10, 10, 80, 80);
		board.MySkin = Skin(3);
		TRow row = Placeholders(Prefab(typeof(TRow).Name).AddComponent<TRow>());
		row.RankRect = new Rect(2, 10, 20, 80);
		row.NameRect = new Rect(25, 10, 35, 80);
		row.CoinRect = new Rect(62, 10, 18, 80);
		row.PlusCoinRect = new Rect(82, 10, 16, 80);
		board.RankChildPrefab = row.gameObject;
		return board.gameObject;
	}

	static GameObject QuizScene(string name, string scene, int prize)
	{
		QuizSceneData data = Prefab("QuizScene" + scene).AddComponent<QuizSceneData>();
		data.QuizName = name;
		data.SceneName = scene;
		data.QuizPrize = prize;
		return data.gameObject;
	}

	/// <summary>
	/// The roulette, with what its controller asset held: FLOAT 1 spins ("roolet", SelectingNum
	/// going round twice a second), 0.8 slows it to a stop 1.3 turns on ("rooletend", 1 s), 0.6 flashes the
	/// pick ("deci1", 0.6 s), 0.4 waits ("waitend", 0.4 s).
	/// </summary>
	static GameObject Roulette(QUIZ_SELECT_TYPE type, GameObject[] scenes)
	{
		GameObject prefab = Prefab("QuizSelector" + type);
		QuizSelector selector = Placeholders(prefab.AddComponent<QuizSelector>());
		selector.BaseRect = new Rect(0, 18, 40, 6);
		selector.SelectColor = new Color(1, 1, 0, 0.6f);
		selector.MySkin = Skin(1);
		selector.MySkin.customStyles[0].richText = true;
		selector.QuizScenePrefabs = scenes;
		Animator animator = prefab.AddComponent<Animator>();
		animator.Controller = a =>
		{
			QuizSelector roulette = a.GetComponent<QuizSelector>();
			float value = a.GetFloat("FLOAT");
			string state = value > 0.9f ? "roolet" : value > 0.7f ? "rooletend" : value > 0.5f ? "deci1" : value > 0.3f ? "waitend" : value > 0 ? "load" : "wait";
			if(a.State != state)
			{
				a.Goto(state, state == "deci1" ? 0.6f : state == "waitend" ? 0.4f : 1);
			}
			if(state == "roolet" || (state == "rooletend" && a.StateTime < a.StateLength))
			{
				float speed = state == "roolet" ? 2 : 2.6f * (1 - a.StateTime / a.StateLength);
				roulette.SelectingNum = Mathf.Repeat(roulette.SelectingNum + speed * Time.deltaTime, 1);
			}
		};
		return prefab;
	}
}
