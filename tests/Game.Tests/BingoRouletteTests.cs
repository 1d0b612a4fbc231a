// A bingo round in the game room's bingo tab, and the ticket roulette, from Splash against the server
// stand-in. The bingo tab opens from the Platinum class or VIP level 5 (RootView.LockGames): the bingo tests log in to
// such an account record.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BingoRouletteTests
{
	const string Bingo = "RootMain/FrameSubBingo";
	const string Roullet = "RootMain/FrameModalRoullet(Clone)";
	static readonly string[] Columns = { "B", "I", "N", "G", "O" };

	/// <summary>From Splash to the game room, logged in (as the device's stored guest) to this account record.</summary>
	static GameServer.Account ToGameRoom(GameHarness game, GameServer.Account account)
	{
		account.Day = game.Server.Now.Date;
		game.Store(account);
		game.OpenGameRoom();
		return account;
	}

	/// <summary>A Platinum account, the class from which bingo opens.</summary>
	static GameServer.Account Platinum()
	{
		return new GameServer.Account { Gold = 60000000, RoomClass = 3 };
	}

	/// <summary>Opens the bingo tab as its button does and waits for the ticket counter.</summary>
	static FrameSubBingo OpenBingo(GameHarness game)
	{
		Player.Run(2f); // the derby tab is sliding in: a tab click waits for it
		Player.Send("RootMain", "OnClickGame", "RootMain/CommonView/button_games/4_bingo");
		FrameSubBingo bingo = GameHarness.Find<FrameSubBingo>(Bingo);
		Assert.True(game.RunUntil(() => bingo.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName == "BuyTicket", 10f), "no ticket counter");
		Assert.False(bingo.transform.Find("panel_lock").gameObject.activeSelf);
		return bingo;
	}

	static Transform Cell(FrameSubBingo bingo, int row, int col)
	{
		return bingo.m_GamePlay.transform.Find("Ticket0/ticket/" + Columns[col] + "_" + row);
	}

	static int Number(FrameSubBingo bingo, int row, int col)
	{
		return int.Parse(Cell(bingo, row, col).Find("Number").GetComponent<UILabel>().text);
	}

	/// <summary>The numbers of the first ticket's cells, but the free centre and the cells stamped as a bonus.</summary>
	static List<int> OpenCells(FrameSubBingo bingo, IEnumerable<(int row, int col)> cells)
	{
		return cells.Where(c => !(c.row == 2 && c.col == 2) && !Cell(bingo, c.row, c.col).Find("Stamp").gameObject.activeSelf)
			.Select(c => Number(bingo, c.row, c.col)).ToList();
	}

	static IEnumerable<(int row, int col)> AllCells()
	{
		for (int row = 0; row < 5; row++)
			for (int col = 0; col < 5; col++)
				yield return (row, col);
	}

	/// <summary>True when the round's popup shows that part ("AddBall" offer or "Result").</summary>
	static bool Shows(FrameSubBingo bingo, string part)
	{
		return bingo.m_ResultPopup.activeSelf && bingo.m_ResultPopup.transform.Find(part).gameObject.activeSelf;
	}

	/// <summary>The round's balls as the test gives them: these first, the rest of 1..75 after in order.</summary>
	static void GiveDraw(FrameSubBingo bingo, List<int> first)
	{
		bingo.m_listBall.Clear();
		bingo.m_listBall.AddRange(first.Concat(Enumerable.Range(1, GameDefine.MAX_BINGO_NUM).Except(first)));
	}

	[Fact]
	public void BingoRoundWithABoughtTicketCreditsTheTableRewardForItsBallCount()
	{
		using (GameHarness game = new GameHarness())
		{
			ToGameRoom(game, Platinum());
			FrameSubBingo bingo = OpenBingo(game);
			long gold = UserData.instance.mMoney;
			long price = UserData.instance.MyClassTableData.bingoBet[0];

			Player.Send(Bingo, "OnClickTicket1");
			Assert.Equal(gold - price, UserData.instance.mMoney);
			// Five balls off the ticket, then its first row: the bingo comes with the row's last open cell.
			List<int> onTicket = AllCells().Where(c => !(c.row == 2 && c.col == 2)).Select(c => Number(bingo, c.row, c.col)).ToList();
			List<int> row = OpenCells(bingo, Enumerable.Range(0, 5).Select(col => (0, col)));
			GiveDraw(bingo, Enumerable.Range(1, GameDefine.MAX_BINGO_NUM).Except(onTicket).Take(5).Concat(row).ToList());
			Assert.True(game.RunUntil(() => Shows(bingo, "Result"), 60f), "no result");

			int ballCount = 5 + row.Count;
			Assert.Equal(ballCount + " Ball", bingo.m_GamePlay.transform.Find("Ticket0/ticket/Bingo/label_BallCount").GetComponent<UILabel>().text);
			float rate = MgrTable.GetList<BingoRewardRateTableData>().Last(r => r.uid <= ballCount).rate;
			long reward = (long)(price * rate);
			Assert.Equal(UtilString.CommaFormat(reward.ToString()), bingo.m_ResultPopup.transform.Find("Result/label_reward").GetComponent<UILabel>().text);
			Assert.Equal(gold - price + reward, UserData.instance.mMoney);
			Assert.True(game.RunUntil(() => GameHarness.Label("RootMain/CommonView/label_gold") == UtilString.CommaFormat(UserData.instance.mMoney.ToString()), 10f),
				"HUD gold " + GameHarness.Label("RootMain/CommonView/label_gold"));
			Assert.False(bingo.isPlaying);
		}
	}

	[Fact]
	public void BingoTicketWithTooLittleGoldIsRefusedWithTheNeedMoneyPrompt()
	{
		using (GameHarness game = new GameHarness())
		{
			// A Bronze account (tickets at 100) that VIP level 5 lets into bingo, with gold for two tickets but not three and
			// no refill left.
			ToGameRoom(game, new GameServer.Account { Gold = 250, VipLevel = 5, RefillCount = GameDefine.REFILL_MONEY_COUNT });
			FrameSubBingo bingo = OpenBingo(game);
			Player.Send("RootMain/FrameModalProductPackage(Clone)", "OnClickClose"); // the offer that opens with the game room

			Player.Send(Bingo, "OnClickTicket3");
			Assert.True(game.RunUntil(() => GameHarness.Label("RootMain/FrameModalAlert(Clone)/contents/label_message") == StringTable.ALERT_NOTENOUGH_MONEY_DECIDE, 30f),
				"no need-money prompt");
			Assert.Equal(250, UserData.instance.mMoney);
			Assert.False(bingo.isPlaying);
			Assert.True(bingo.m_BuyTicket.activeSelf);
		}
	}

	[Fact]
	public void BingoAddBallOfferDrawsThreeMoreBalls()
	{
		using (GameHarness game = new GameHarness())
		{
			ToGameRoom(game, Platinum());
			FrameSubBingo bingo = OpenBingo(game);
			long price = UserData.instance.MyClassTableData.bingoBet[0];
			Player.Send(Bingo, "OnClickTicket1");

			// The ticket's numbers come last, and last of all five cells that stand on every line (one a row and a column,
			// on both diagonals and a corner), none of them a bonus stamp: the others take every bingo first.
			int[][] blocks = { new[] { 0, 3, 1, 4, 2 }, new[] { 4, 1, 3, 0, 2 }, new[] { 2, 0, 3, 1, 4 }, new[] { 1, 2, 4, 3, 0 } };
			List<(int row, int col)> block = blocks.Select(b => Enumerable.Range(0, 5).Select(r => (r, b[r])).ToList())
				.First(b => OpenCells(bingo, b).Count == 5);
			List<int> late = OpenCells(bingo, block);
			List<int> onTicket = AllCells().Where(c => !(c.row == 2 && c.col == 2)).Select(c => Number(bingo, c.row, c.col)).ToList();
			GiveDraw(bingo, Enumerable.Range(1, GameDefine.MAX_BINGO_NUM).Except(onTicket).Concat(onTicket.Except(late)).Concat(late).ToList());
			Assert.True(game.RunUntil(() => Shows(bingo, "AddBall"), 200f), "no add-ball offer");
			Assert.Equal(0, bingo.m_iRemainBingoCount);
			int balls = bingo.m_iCurBallIndex;
			long gold = UserData.instance.mMoney;

			Player.Send(Bingo, "OnClickAddBall");
			Assert.Equal(gold - price, UserData.instance.mMoney);
			Assert.True(game.RunUntil(() => Shows(bingo, "Result"), 20f), "no result");
			Assert.Equal(balls + GameDefine.ADD_BINGO_BALL, bingo.m_iCurBallIndex);
			Assert.Equal((balls + GameDefine.ADD_BINGO_BALL).ToString(), bingo.m_GamePlay.transform.Find("label_ball_count").GetComponent<UILabel>().text);
		}
	}

	/// <summary>The cell the machine's wheel stopped on.</summary>
	static int StopCell(string machine)
	{
		Transform wheel = Player.FindPath(Roullet + "/" + machine).transform.Find("Wheel");
		return (int)System.Math.Round(wheel.localRotation.eulerAngles.z / RoulletDefine.CELL_ANGLE) % RoulletDefine.CELL_COUNT;
	}

	[Fact]
	public void TicketAndCashSpinsTakeTheirCostAndCreditTheCellAmount()
	{
		using (GameHarness game = new GameHarness())
		{
			GameServer.Account account = ToGameRoom(game, new GameServer.Account { Gold = 100000, Tickets = 5, Cash = 2 });
			Player.Send("RootMain", "OnRoulletShow");
			Player.Run(1f);
			long gold = UserData.instance.mMoney;

			Player.Send(Roullet, "OnClickCouponSpin");
			GameObject collect = Player.FindPath(Roullet).transform.Find("AnimationManager/button_collect").gameObject;
			Assert.True(game.RunUntil(() => collect.activeSelf, 30f), "no reward shown");

			Assert.Equal(0, account.Tickets);
			long reward = MgrTable.GetList<CouponRoulletTableData>()[StopCell("RoulletMachineFree")].amount * 5;
			Assert.Equal("$" + UtilString.CommaFormat(reward.ToString()), GameHarness.Label(Roullet + "/AnimationManager/label_win_reward"));
			Assert.Equal(gold + reward, UserData.instance.mMoney);

			Player.Send(Roullet, "CloseRewardPopup");
			Assert.Equal("0", GameHarness.Label("RootMain/CommonView/label_ticket"));
			Assert.True(game.RunUntil(() => GameHarness.Label("RootMain/CommonView/label_gold") == UtilString.CommaFormat((gold + reward).ToString()), 10f),
				"HUD gold " + GameHarness.Label("RootMain/CommonView/label_gold"));

			// The cash tab brings the cash machine and its spin button in front; a spin takes one gem.
			Player.Send(Roullet, "OnClickCashTab");
			Player.Run(1f);
			Assert.True(Player.FindPath(Roullet + "/PanelCashControl").activeSelf);
			Assert.False(Player.FindPath(Roullet + "/PanelCouponControl").activeSelf);
			Assert.Equal(-400f, Player.FindPath(Roullet + "/RoulletMachineCash").transform.localPosition.x);
			Player.Send(Roullet, "OnClickCashSpin");
			Assert.True(game.RunUntil(() => collect.activeSelf, 30f), "no cash reward shown");
			Assert.Equal(1, account.Cash);
			long cashReward = MgrTable.GetList<CashRoulletTableData>()[StopCell("RoulletMachineCash")].amount;
			Assert.Equal("$" + UtilString.CommaFormat(cashReward.ToString()), GameHarness.Label(Roullet + "/AnimationManager/label_win_reward"));
			Assert.Equal(gold + reward + cashReward, UserData.instance.mMoney);
		}
	}

	[Fact]
	public void TicketSpinWithoutTicketsShowsTheAlertAndTakesNothing()
	{
		using (GameHarness game = new GameHarness())
		{
			GameServer.Account account = ToGameRoom(game, new GameServer.Account { Gold = 100000 });
			Player.Send("RootMain", "OnRoulletShow");
			Player.Run(1f);
			long gold = UserData.instance.mMoney;

			Player.Send(Roullet, "OnClickCouponSpin");
			Player.Run(2f);

			Assert.Equal(StringTable.ALERT_NOTENOUGH_TICKET, GameHarness.Label("RootMain/FrameModalAlert(Clone)/contents/label_message"));
			Assert.Equal(0, account.Tickets);
			Assert.Equal(gold, UserData.instance.mMoney);
			Assert.False(Player.FindPath(Roullet).transform.Find("AnimationManager").gameObject.activeSelf);
		}
	}
}
