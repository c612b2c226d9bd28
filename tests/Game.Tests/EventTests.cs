/*
 * Tests of what board squares and items do, each with a fixed seed so that rolls and routes are
 * known. FirstPlayerBuysTheHeart is shared setup: with seed 10 and two players, 1P rolls 3 to
 * square 0 and buys the plot with its coins. By 2P's turn the plot's price shows as 30. Three
 * tests continue from that state into 2P's turn. The rest start their own board, add items
 * straight to 1P's list and then use them through the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests
{
	/// <summary>
	/// The cast throws if square 0's GridBase is not a GridGoal.
	/// </summary>
	static GridGoal Heart { get { return (GridGoal)Board.Square(0); } }

	/// <summary>The first player rolls 3 from square 8 and buys the heart (square 0) for 10 coins.</summary>
	static void FirstPlayerBuysTheHeart()
	{
		Board.Start(10, 2);
		Assert.Equal(3, Board.Roll());
		Board.WalkTo(0);
		Board.ReadMessages();
		Host.Run(15);
		Assert.Contains("label \"この土地を購入しますか？\\n10コイン必要です.\"", Host.Screen());
		Play.TapOn("tex YesTex", 15);
		Board.ReadMessages();

		CharaBase buyer = Board.Player(0);
		// 20 starting coins minus the price of 10 leave 10. The plot adds a star and sets owner 0,
		// shown by the OwnerONE material.
		Assert.Equal(10, buyer.NumOfMoney);
		Assert.Equal(1, buyer.NumOfStar);
		Assert.Equal(0, Heart.OwnerID);
		Assert.Equal("OwnerONE", Heart.GridObj.renderer.material.name);
		Board.Until(() => MedicalGameManager.TurnInTurn == 1 && MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING);
		Host.Run(30);
		// Once the plot is bought, its price rises to 30, the sum the buy-back prompt later asks
		// for.
		Assert.Equal(30, Heart.NeedMoney);
		Assert.Contains("text3d MoneyText \"30\"", Host.Screen());
		Board.ReadMessages();
	}

	[Fact]
	public void APlotIsBoughtAndTooFewCoinsEndTheTurn()
	{
		FirstPlayerBuysTheHeart();
		// On the same seed 2P also rolls 3 to square 0, but 20 coins are fewer than 30. The turn
		// goes to NEXT with a text event, and the owner and the coins stay as they were.
		Assert.Equal(3, Board.Roll());
		Board.WalkTo(0);
		Host.Run(5);

		Assert.Equal(MedicalGameManager.TURNSTATE.NEXT, MedicalGameManager.TurnState);
		Assert.Equal(MedicalGameManager.EVENTSTATE.TEXT, MedicalGameManager.EventState);
		Assert.Equal(0, Heart.OwnerID);
		Assert.Equal(20, Board.Player(1).NumOfMoney);
	}

	[Fact]
	public void ThePlotPaysItsOwnerAtTheStartOfTheOwnersTurn()
	{
		FirstPlayerBuysTheHeart();
		Board.EndTurn();
		Board.FastestFingerAllWrong(2);
		Board.CloseTheRanking();
		// Every player fails the round's quiz. At the start of 1P's next turn the plot pays its
		// owner one coin, taking 10 to 11, and the loop keeps reading messages until that happens.
		Board.Until(() =>
		{
			Board.ReadMessages();
			return Board.Player(0).NumOfMoney == 11;
		});
		Assert.Equal(11, Board.Player(0).NumOfMoney);
		Play.NoErrors();
	}

	[Fact]
	public void AnotherPlayerBuysThePlotBack()
	{
		FirstPlayerBuysTheHeart();
		// 40 coins cover the buy-back of 30. After the yes answer 2P has 10 left, the star moves
		// from 1P to 2P, and the material becomes OwnerTWO.
		Board.Player(1).NumOfMoney = 40;
		Board.Roll();
		Board.WalkTo(0);
		Board.ReadMessages();
		Host.Run(15);
		Assert.Contains("label \"この土地を再購入しますか？\\n30コイン必要です.\"", Host.Screen());
		Assert.Contains("tex YesTex ", Host.Screen());
		Assert.Contains("tex NoTex ", Host.Screen());
		Board.Answer(true);

		Assert.Equal(1, Heart.OwnerID);
		Assert.Equal(0, Board.Player(0).NumOfStar);
		Assert.Equal(1, Board.Player(1).NumOfStar);
		Assert.Equal(10, Board.Player(1).NumOfMoney);
		Assert.Equal("OwnerTWO", Heart.GridObj.renderer.material.name);
		Play.NoErrors();
	}

	[Fact]
	public void AHappeningGivesItsResultAndEndsTheTurn()
	{
		Board.Start(3, 2);
		// Seed 3 rolls 1 to square 4. One press of A shows the result: 1P drops 9 of its 20 coins,
		// leaving 11, and its happening rank becomes 1.
		Assert.Equal(1, Board.Roll());
		Board.WalkTo(4);
		Host.Run(15);
		Host.Key(KeyCode.A);
		Host.Run(1);
		Assert.Equal(1, Board.Player(0).HappeningRank);
		Assert.Equal(11, Board.Player(0).NumOfMoney);
		Assert.Contains("label \"9コインを\\n落としてしまった\"", Host.Screen());
		Board.ReadMessages();
		Board.Until(() => MedicalGameManager.TurnInTurn == 1);
		Play.NoErrors();
	}

	[Fact]
	public void AnItemSquareGivesAnItem()
	{
		Board.Start(16, 2);
		// Seed 16 rolls 2 to square 9, which puts exactly one item in 1P's list.
		Assert.Equal(2, Board.Roll());
		Board.WalkTo(9);
		Host.Run(2);
		Assert.Single(Board.Player(0).ItemList);
		Board.ReadMessages();
		Board.Until(() => MedicalGameManager.TurnInTurn == 1);
		Play.NoErrors();
	}

	[Fact]
	public void DiceItemsSetTheModeForTheTurn()
	{
		Board.Start(1, 2);
		Board.Player(0).ItemList.Add(ITEMID.DICE_HALF);
		Board.Player(0).ItemList.Add(ITEMID.DICE_2);
		// DICE_2 sets DOUBLE without leaving SELECTING. DICE_HALF used on top of it gives
		// HALF_DOBLE, and both items leave the list.
		Board.UseItem(ITEMID.DICE_2);
		Assert.Equal(MedicalGameManager.DICEMODE.DOUBLE, MedicalGameManager.DiceMode);
		Assert.Equal(MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TurnState);
		Board.UseItem(ITEMID.DICE_HALF);
		Assert.Equal(MedicalGameManager.DICEMODE.HALF_DOBLE, MedicalGameManager.DiceMode);
		Assert.Empty(Board.Player(0).ItemList);

		Board.Press(MenuItem.MOITEM.DICE, KeyCode.V);
		Board.Until(() => MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.DICE);
		// The mode throws two SmallDice, and their total is checked to fall between 2 and 6.
		Assert.Equal(new[] { "SmallDice(Clone)", "SmallDice(Clone)" }, SingletonMonoBehaviour<GameSceneManager>.Instance.DiceList.Select(d => d.name));
		Assert.InRange(Board.Throw(), 2, 6);
	}

	[Fact]
	public void ExchangeSwapsSquaresWithThePickedPlayer()
	{
		Board.Start(1, 2);
		Board.Player(0).ItemList.Add(ITEMID.EXCHANGE);
		Board.UseItem(ITEMID.EXCHANGE);
		// The picker offers only the other player. The tap at (640, 252) is expected to pick 2P,
		// which swaps 1P on square 1 with 2P on square 3 and moves 1P's transform as well.
		Assert.Contains("button \"2P\"", Host.Screen());
		Assert.DoesNotContain("button \"1P\"", Host.Screen());

		Play.Tap(640, 252, 5);
		Board.ReadMessages();
		Assert.Same(Board.Square(3).gameObject, Board.Player(0).NowPos);
		Assert.Same(Board.Square(1).gameObject, Board.Player(1).NowPos);
		Assert.Equal(Board.Square(3).transform.position, Board.Player(0).transform.position);
		Assert.Equal(MedicalGameManager.TURNSTATE.SELECTING, MedicalGameManager.TurnState);
		Assert.DoesNotContain("button \"2P\"", Host.Screen());
	}

	[Fact]
	public void AClotEatsTheStepsOfAPawnWalkingIntoIt()
	{
		Board.Start(1, 2);
		Board.Player(0).ItemList.Add(ITEMID.DUST);
		Board.UseItem(ITEMID.DUST);
		// The clot lands on square 1, 1P's square, with 1 to 6 HP, matching the ThrombusObj.
		int hp = Board.Square(1).ThrombusNum;
		Assert.InRange(hp, 1, 6);
		Assert.Equal(hp, Object.FindObjectOfType<ThrombusObj>().HP);

		int steps = Board.Roll();
		// Stepping out to 2 and back gives the step back, as in the board tests, so the walk into
		// square 1 meets the clot with the full roll. The clot and the steps cancel out: a roll of
		// 2 against HP 5 leaves 0 steps and a clot of 3.
		Board.StepTo(2);
		Board.StepTo(1);
		Assert.Equal(System.Math.Max(steps - hp, 0), Board.Player(0).CanMoveNum);
		Assert.Equal(System.Math.Max(hp - steps, 0), Board.Square(1).ThrombusNum);
	}
}
