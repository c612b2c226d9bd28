using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the board as a player does: pages messages, rolls and taps the arrows.</summary>
public static class Board
{
	/// <summary>The board with the given number of players, as the setup leaves it.</summary>
	public static void Start(int seed = 1, int players = 4, int turns = 10)
	{
		Play.Start("Main", seed, () =>
		{
			MedicalGameManager.PlayerMaxNum = players;
			MedicalGameManager.IniTurn = MedicalGameManager.NowTurn = turns;
		});
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING);
		ReadMessages();
	}

	public static void Until(System.Func<bool> done, int frames = 400)
	{
		for(int i = 0; i < frames && !done(); i++)
		{
			Host.Run(1);
		}
		Assert.True(done(), "still " + MedicalGameManager.TurnState + " / " + MedicalGameManager.EventState + " " + string.Join("\n", Host.Errors));
	}

	/// <summary>Pages the message box with A until no event but a question runs.</summary>
	public static void ReadMessages()
	{
		Host.Run(2);
		for(int i = 0; i < 60 && MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE && MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.CONFIRM; i++)
		{
			Host.Key(KeyCode.A);
			Host.Run(3);
		}
		Assert.Contains(MedicalGameManager.EventState, new[] { MedicalGameManager.EVENTSTATE.NONE, MedicalGameManager.EVENTSTATE.CONFIRM });
	}

	public static CharaBase Player(int index)
	{
		return SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[index].GetComponent<CharaBase>();
	}

	public static GridBase Square(int index)
	{
		return GameObject.Find("Square" + index).GetComponent<GridBase>();
	}

	/// <summary>Answers the Confirmer with D (yes) or F (no), then reads what follows.</summary>
	public static void Answer(bool yes)
	{
		Until(() => MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.CONFIRM);
		Host.Run(15);
		Host.Key(yes ? KeyCode.D : KeyCode.F);
		Host.Run(15);
		ReadMessages();
	}

	/// <summary>Opens the items (B), selects the player's first item of that kind and uses it (Space, then D).</summary>
	public static void UseItem(ITEMID item)
	{
		Press(MenuItem.MOITEM.ITEM, KeyCode.B);
		Until(() => Object.FindObjectsOfType<ItemIcon>().Length > 0);
		Host.Run(2);
		ItemIcon icon = Object.FindObjectsOfType<ItemIcon>().First(i => i.ItemType == item);
		Rect rect = icon.ItemRect;
		Play.Tap(rect.center.x, rect.center.y);
		Host.Key(KeyCode.Space);
		Answer(true);
	}

	/// <summary>Dice (V), a tap to spin, a tap to throw, then waits for the pawn's steps.</summary>
	public static int Roll()
	{
		Press(MenuItem.MOITEM.DICE, KeyCode.V);
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.DICE);
		return Throw();
	}

	/// <summary>Presses a side menu button's key once the button is shown.</summary>
	public static void Press(MenuItem.MOITEM item, KeyCode key)
	{
		Until(() => Object.FindObjectsOfType<MenuItem>().Single(m => m.MOItem == item).GUIState == GUI_STATE.ON);
		Host.Key(key);
		Host.Run(1);
	}

	/// <summary>A tap to spin the dice, a tap to throw them, then waits for the pawn's steps.</summary>
	public static int Throw()
	{
		Host.Run(2);
		Play.Tap(640, 300, 3);
		Play.Tap(640, 300);
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVE);
		return Player(MedicalGameManager.TurnInTurn).CanMoveNum;
	}

	static int Index(GameObject square)
	{
		return int.Parse(square.name.Substring(6));
	}

	static int[] Neighbours(int square)
	{
		return Square(square).Blanches.Select(r => r.GetComponent<RoadBase>().GetArray(Square(square).gameObject.GetInstanceID()).Last()).Select(Index).ToArray();
	}

	/// <summary>A walk of exactly steps squares from square to target that never turns straight back, or null.</summary>
	public static int[] Route(int square, int previous, int steps, int target)
	{
		if(steps == 0)
		{
			return square == target ? new int[0] : null;
		}
		foreach(int next in Neighbours(square).Where(n => n != previous))
		{
			int[] rest = Route(next, square, steps - 1, target);
			if(rest != null)
			{
				return new[] { next }.Concat(rest).ToArray();
			}
		}
		return null;
	}

	/// <summary>Walks the player whose turn it is, arrow by arrow, to the target with all its steps.</summary>
	public static void WalkTo(int target)
	{
		CharaBase player = Player(MedicalGameManager.TurnInTurn);
		int[] route = Route(Index(player.NowPos), -1, player.CanMoveNum, target);
		Assert.NotNull(route);
		foreach(int square in route)
		{
			StepTo(square);
		}
	}

	/// <summary>
	/// Plays the turn of the player whose turn it is: rolls, walks to a square that ends the turn
	/// plainly (an empty square, else an item square or a happening), reads the messages.
	/// </summary>
	public static void EndTurn()
	{
		int player = MedicalGameManager.TurnInTurn;
		int steps = Roll();
		int from = Index(Player(player).NowPos);
		int target = new[] { 1, 3, 7, 8, 9, 4 }.First(t => Route(from, -1, steps, t) != null);
		WalkTo(target);
		Until(() =>
		{
			ReadMessages();
			return MedicalGameManager.TurnInTurn != player;
		});
	}

	/// <summary>Spins the roulette (Space), stops it after the given frames (Space) and waits for the quiz.</summary>
	public static void Spin(int frames)
	{
		Until(() =>
		{
			ReadMessages();
			return MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ_SELECT && Host.Screen().Contains("tex SelectTex");
		});
		Host.Key(KeyCode.Space);
		Host.Run(frames);
		Host.Key(KeyCode.Space);
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ);
		Host.Run(1);
	}

	public static void WaitForTheAnswer(string item)
	{
		Until(() =>
		{
			ReadMessages();
			return Host.Screen().Contains(item);
		});
		Host.Run(10);
	}

	/// <summary>The answers page (any tap), then the explanation and its end button.</summary>
	public static void ReadTheExplanation()
	{
		Until(() => Host.Screen().Contains("label \"Players' Answer\""));
		Host.Run(30);
		Play.Tap(640, 100, 40);
		Play.TapOn("tex ExplainEndTex", 40);
	}

	/// <summary>Stops the round's roulette on fastest finger (10 frames); every player answers wrong, then reads the explanation.</summary>
	public static void FastestFingerAllWrong(int players)
	{
		Spin(10);
		FastestFingerQuizBase quiz = Object.FindObjectOfType<FastestFingerQuizBase>();
		string wrong = "label \"" + quiz.SelectsText[((int)quiz.Question_Answer + 1) % 4] + "\"";
		for(int player = 0; player < players; player++)
		{
			WaitForTheAnswer(wrong);
			Play.TapOn(wrong, 5);
		}
		ReadTheExplanation();
	}

	/// <summary>The ranking's three steps (Space).</summary>
	public static void StepTheRanking()
	{
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.QUIZ_RANKING);
		Host.Run(40);
		for(int i = 0; i < 3; i++)
		{
			Host.Key(KeyCode.Space);
			Host.Run(5);
		}
	}

	/// <summary>The ranking's three steps, then the next round.</summary>
	public static void CloseTheRanking()
	{
		StepTheRanking();
		Until(() => MedicalGameManager.TurnInTurn == 0);
		ReadMessages();
	}

	/// <summary>Taps, where the screen shows it, the arrow of the road to the given square, and waits for the walk.</summary>
	public static void StepTo(int square)
	{
		GameObject target = Square(square).gameObject;
		DistinationArrow arrow = null;
		Until(() => (arrow = Object.FindObjectsOfType<DistinationArrow>().FirstOrDefault(a => a.Array.Last() == target)) != null);
		Host.Run(2);
		Vector3 p = Camera.main.WorldToScreenPoint(arrow.collider.bounds.center);
		Assert.Contains("collider Arrow(Clone) " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(Screen.height - p.y), Host.Screen());
		Play.Tap(p.x, Screen.height - p.y);
		Until(() => MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.MOVING);
	}
}
