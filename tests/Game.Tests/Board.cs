using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the board as a player does: pages messages, rolls and taps the arrows.</summary>
public static class Board
{
	public static void Start(int seed = 1)
	{
		Play.Start("Main", seed);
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

	/// <summary>Pages the message box with A until no event runs.</summary>
	public static void ReadMessages()
	{
		Host.Run(2);
		for(int i = 0; i < 60 && MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE; i++)
		{
			Host.Key(KeyCode.A);
			Host.Run(3);
		}
		Assert.Equal(MedicalGameManager.EVENTSTATE.NONE, MedicalGameManager.EventState);
	}

	public static CharaBase Player(int index)
	{
		return SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[index].GetComponent<CharaBase>();
	}

	public static GridBase Square(int index)
	{
		return GameObject.Find("Square" + index).GetComponent<GridBase>();
	}

	/// <summary>Dice (V), a tap to spin, a tap to throw, then waits for the pawn's steps.</summary>
	public static int Roll()
	{
		Host.Key(KeyCode.V);
		Host.Run(3);
		Play.Tap(640, 300, 3);
		Play.Tap(640, 300);
		Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVE);
		return Player(MedicalGameManager.TurnInTurn).CanMoveNum;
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
