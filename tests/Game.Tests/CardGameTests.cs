// The slot with its high-low double-up, video poker with its double-up, and baccarat, played from the
// game tabs of Main as a user plays them, then the rules they rest on.
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class CardGameTests
{
	const string Slot = "RootMain/FrameSubSlot", Poker = "RootMain/FrameSubVideopoker", Table = "RootMain/FrameSubBaccarat/Table";

	/// <summary>
	/// From Splash to the game room on a stored account with that gold and the room class it reaches (its record holds
	/// that class, as the server keeps it), then the tab opened as its button does. The account's exp is far from the
	/// next level, so no level-up reward lands among the payouts a test checks.
	/// </summary>
	static void Enter(GameHarness game, string tab, long gold = 100000, int roomClass = 0)
	{
		game.Store(new GameServer.Account { Gold = gold, RoomClass = roomClass, Exp = 30000 });
		game.OpenGameRoom();
		game.RunUntil(() => false, 1f);
		Player.Send("RootMain", "OnClickGame", "RootMain/CommonView/button_games/" + tab);
		game.RunUntil(() => false, 1f);
		Transform frame = Player.FindPath("RootMain").transform.FindChild(tab == "3_baccarat" ? "FrameSubBaccarat" : tab == "2_slot" ? "FrameSubSlot" : "FrameSubVideopoker");
		Assert.True(frame.gameObject.activeInHierarchy, "the tab did not open");
		Assert.False(frame.FindChild("panel_lock").gameObject.activeSelf, "the tab is locked");
	}

	// ---- slot ----

	static int Symbol(int reel, int row)
	{
		string sprite = SlotMachine.m_lineList[reel].GetTile(SlotMachine.m_StartIndexY + row).transform.FindChild("sprite").GetComponent<UISprite>().spriteName;
		return int.Parse(sprite.Substring(sprite.LastIndexOf('_') + 1));
	}

	// The rows of each pay line on the three reels: middle, top, bottom and the two diagonals.
	static readonly int[][] PayLines = { new[] { 1, 1, 1 }, new[] { 0, 0, 0 }, new[] { 2, 2, 2 }, new[] { 0, 1, 2 }, new[] { 2, 1, 0 } };

	/// <summary>The class 0 pay of the symbols a line shows: the first row of the table they match (-1: any other
	/// symbol than the first reel's).</summary>
	static int Pay(int[] s)
	{
		foreach (SlotPayTableData row in MgrTable.GetList<SlotPayTableData>("category", "0"))
			if (Enumerable.Range(0, 3).All(i => row.wins[i] == s[i] || (row.wins[i] == -1 && s[i] != s[0])))
				return row.pay;
		return 0;
	}

	/// <summary>Spins at the bet shown until a spin wins; the stake is taken at each spin.</summary>
	static FrameSubSlot SpinToWin(GameHarness game)
	{
		FrameSubSlot slot = GameHarness.Find<FrameSubSlot>(Slot);
		long stake = long.Parse(GameHarness.Label(Slot + "/label_totalBet").Replace(",", ""));
		for (int spin = 0; spin < 40 && slot.m_state != SlotState.SLOT_WIN; spin++)
		{
			long before = UserData.instance.mMoney;
			Player.Send(Slot, "OnClickSpin");
			Assert.Equal(before - stake, UserData.instance.mMoney);
			Assert.True(game.RunUntil(() => slot.m_state != SlotState.SLOT_PLAYING, 20f), "the reels did not stop");
		}
		Assert.Equal(SlotState.SLOT_WIN, slot.m_state);
		return slot;
	}

	[Fact]
	public void SlotSpinOnAWinningLineCreditsThePayTablesAmount()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "2_slot");
			Assert.Equal("X 100", GameHarness.Label(Slot + "/PayTable/contents/label_pay_0"));
			FrameSubSlot slot = SpinToWin(game);
			long lineBet = SlotMachine.m_bet_money;
			Assert.Equal(UserData.instance.MyClassTableData.slotBet.Last(), lineBet);
			long won = PayLines.Sum(line => Pay(Enumerable.Range(0, 3).Select(reel => Symbol(reel, line[reel])).ToArray())) * lineBet;
			Assert.True(won > 0);
			game.RunUntil(() => false, 1f);
			Assert.Equal(UtilString.CommaFormat(won.ToString()), slot.transform.FindChild("label_winnerPaid").GetComponent<UILabel>().text);

			long before = UserData.instance.mMoney;
			Player.Send(Slot, "OnClickPayOut");
			Assert.Equal(before + won, UserData.instance.mMoney);
			Assert.Equal(SlotState.SLOT_READY, slot.m_state);
			game.RunUntil(() => false, 1f);
			Assert.Equal(UtilString.CommaFormat(UserData.instance.mMoney.ToString()), GameHarness.Label("RootMain/CommonView/label_gold"));
		}
	}

	[Fact]
	public void SlotLineButtonShowsTheLinesBetOn()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "2_slot");
			Player.Send(Slot, "OnClickLine");
			Player.Send(Slot, "OnClickLine");
			Assert.Equal("2", GameHarness.Label(Slot + "/label_lineCount"));
			for (int line = 0; line < 5; line++)
			{
				GameObject sprite = Player.FindPath(Slot + "/AnimationManager/item_" + line + "/sprite_line");
				Assert.Equal(line < 2, sprite is not null && sprite.activeInHierarchy);
			}
		}
	}

	/// <summary>A high-low card's number, 1 (ace) to 13, from its face (Fullsizecards_03, _05, .. _27).</summary>
	static int Number(string card)
	{
		string face = GameHarness.Find<Card>(card).transform.FindChild("Front").GetComponent<UISprite>().spriteName;
		return (int.Parse(face.Substring(face.LastIndexOf('_') + 1)) - 1) / 2;
	}

	/// <summary>Spins to a win and doubles it up on a higher card; gives the slot win.</summary>
	static long WinADouble(GameHarness game, FrameSubSlot slot)
	{
		SpinToWin(game);
		long won = GameHarness.Find<SlotMachine>(Slot + "/SlotMachine").m_slotResultData.reward;
		UnityEngine.Random.InitState(1); // the first draw, the round's outcome, falls in the win band
		Player.Send(Slot, "OnClickDouble");
		Assert.Equal(SlotState.HIGHLOW_READY, slot.m_state);
		game.RunUntil(() => false, 1f);
		Player.Send(Slot, "OnClickDoubleUp");
		Assert.True(game.RunUntil(() => slot.m_state == SlotState.HIGHLOW_WIN, 10f));
		return won;
	}

	[Fact]
	public void HighLowWinMultipliesTheSlotWinByTheRate()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "2_slot");
			FrameSubSlot slot = GameHarness.Find<FrameSubSlot>(Slot);
			long won = WinADouble(game, slot);
			long before = UserData.instance.mMoney;
			Assert.Equal("WIN", GameHarness.Label(Slot + "/HighLowMachine/label_message"));
			Assert.True(Number(Slot + "/HighLowMachine/card_0") > Number(Slot + "/HighLowMachine/card_1"), "the card drawn is not higher");

			Player.Send(Slot, "OnClickDoublePayout");
			Assert.Equal(before + won * 2, UserData.instance.mMoney);
			Assert.Equal(SlotState.SLOT_READY, slot.m_state);

			// A double win is paid out too when the player goes home to the lobby, which asks first.
			won = WinADouble(game, slot);
			before = UserData.instance.mMoney;
			Player.Send("RootMain", "OnClickHome");
			Player.Run(0.5f);
			Player.Send("RootMain/FrameModalAlert(Clone)", "OnConfirm");
			Assert.True(game.RunUntil(() => RootData.instance.isLobbyRoom, 30f), "the lobby did not open");
			Assert.Equal(before + won * 2, UserData.instance.mMoney);
		}
	}

	// ---- video poker ----

	/// <summary>Deals and draws five new cards until a hand wins; gives the hands dealt.</summary>
	static int DealUntilAWin(GameHarness game)
	{
		int hands = 0;
		for (; hands < 80 && GameHarness.Label(Poker + "/label_winpaid") == "0"; hands++)
		{
			Player.Send(Poker, "OnClickDeal");
			game.RunUntil(() => false, 2.5f);
			Player.Send(Poker, "OnClickDraw");
			game.RunUntil(() => false, 3f);
		}
		return hands;
	}

	[Fact]
	public void VideopokerHandIsPaidByItsRank()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "5_videopoker", 600000, 1);
			long bet = UserData.instance.MyClassTableData.videopokerBet[0];
			Player.Send(Poker, "OnClickBet");
			Assert.Equal((2 * bet).ToString(), GameHarness.Label(Poker + "/label_bet_amount"));
			long before = UserData.instance.mMoney;
			Player.Send(Poker, "OnClickDeal");
			game.RunUntil(() => false, 2.5f);
			Assert.Equal(before - 2 * bet, UserData.instance.mMoney);
			Assert.Equal("Click cards to hold and then click DRAW.", GameHarness.Label(Poker + "/label_descript"));

			// Keypad0, the game's fixed-hand test hook, forces no hand while cheat keys are off.
			Player.Key(KeyCode.Keypad0);
			game.RunUntil(() => false, 3f);
			Assert.Equal("Click cards to hold and then click DRAW.", GameHarness.Label(Poker + "/label_descript"));

			// Draw, and deal again until a hand wins; the win names its rank.
			Player.Send(Poker, "OnClickDraw");
			game.RunUntil(() => false, 3f);
			int hands = 1 + DealUntilAWin(game);
			string descript = GameHarness.Label(Poker + "/label_descript");
			Assert.EndsWith(" win!!!", descript);
			long paid = (long)MgrTable.GetValue<VideopokerPayTableData>("name", descript.Replace(" win!!!", "")).pay * 2 * bet;
			Assert.Equal(UtilString.CommaFormat(paid.ToString()), GameHarness.Label(Poker + "/label_winpaid"));

			Player.Send(Poker, "OnClickPayout");
			game.RunUntil(() => false, 0.5f);
			Assert.Equal(before - hands * 2 * bet + paid, UserData.instance.mMoney);
			Assert.Equal("0", GameHarness.Label(Poker + "/label_winpaid"));
		}
	}

	[Fact]
	public void VideopokerDoubleUpLossClearsTheWin()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "5_videopoker", 600000, 1);
			FrameSubVideopoker poker = GameHarness.Find<FrameSubVideopoker>(Poker);
			DealUntilAWin(game);
			Assert.NotEqual("0", GameHarness.Label(Poker + "/label_winpaid"));
			long money = UserData.instance.mMoney;

			// Guess the suit (a quarter of the cards) until a guess loses.
			for (int guess = 0; guess < 20 && poker.isPlaying; guess++)
			{
				Player.Send(Poker, "OnClickDouble");
				game.RunUntil(() => false, 0.5f);
				Assert.True(poker.transform.FindChild("doubleGame").gameObject.activeSelf);
				Player.Send(Poker, "OnClickDoubleHeart");
				game.RunUntil(() => false, 2f);
			}
			Assert.False(poker.isPlaying);
			Assert.Equal("0", GameHarness.Label(Poker + "/label_winpaid"));
			// The bet button, enabled after the loss, raises the bet.
			long bet = UserData.instance.MyClassTableData.videopokerBet[0];
			Player.Send(Poker, "OnClickBet");
			Assert.Equal((2 * bet).ToString(), GameHarness.Label(Poker + "/label_bet_amount"));
			Player.Send(Poker, "OnClickPayout");
			Player.Send(Poker, "OnClickDeal");
			game.RunUntil(() => false, 2.5f);
			Assert.Equal(money - 2 * bet, UserData.instance.mMoney);
		}
	}

	// ---- baccarat ----

	/// <summary>Sits at the table and waits for the bet buttons of the next round.</summary>
	static Fsm Sit(GameHarness game)
	{
		BaccaractTable table = GameHarness.Find<BaccaractTable>(Table);
		Fsm fsm = table.GetComponent<PlayMakerFSM>().Fsm;
		Assert.Equal("SitWait", fsm.ActiveStateName);
		Player.Send(Table, "OnSitBtn");
		return fsm;
	}

	static void AwaitBetting(GameHarness game, Fsm fsm)
	{
		BaccaractTable table = GameHarness.Find<BaccaractTable>(Table);
		Assert.True(game.RunUntil(() => fsm.ActiveStateName == "Betting" && table.m_ButtonBetPlayer.activeSelf, 60f), "no betting");
	}

	[Fact]
	public void BaccaratRoundPaysTheWinningSideItsMultipleAndTakesTheLosingStake()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "3_baccarat", 6000000, 2);
			Fsm fsm = Sit(game);
			long chip = UserData.instance.MyClassTableData.baccaratBet[0];
			// Stakes on player and tie: a round the banker wins takes both, any other pays one side and takes the other.
			for (int round = 0; round < 20; round++)
			{
				AwaitBetting(game, fsm);
				long before = UserData.instance.mMoney;
				Player.Send(Table, "OnChip1");
				Player.Send(Table, "OnBettingPlayer");
				Player.Send(Table, "OnBettingTie");
				Assert.Equal(before - 2 * chip, UserData.instance.mMoney);
				Assert.Equal(UtilString.MoneySimpleFormat(2 * chip), GameHarness.Label(Table + "/TotalBet/label_bet"));
				Assert.True(game.RunUntil(() => fsm.ActiveStateName == "Result", 60f), "no result");
				int p = int.Parse(GameHarness.Label(Table + "/Score/Player/label_point_player"));
				int b = int.Parse(GameHarness.Label(Table + "/Score/Banker/label_point_banker"));
				long paid = p > b ? 2 * chip : p == b ? 4 * 2 * chip : 0;
				Assert.Equal(before - 2 * chip + paid, UserData.instance.mMoney);
				if (p >= b) return;
			}
			Assert.Fail("the banker won every round");
		}
	}

	// ---- the rules ----

	/// <summary>Tables and cards as the game's data init loads them.</summary>
	static void LoadTables()
	{
		MgrTable.m_listTable.Clear();
		RootData.instance.LoadTableData();
		CARD_SETTING.generateCards();
	}

	[Fact]
	public void SlotPayIsTheFirstPayTableRowTheSymbolsMatch()
	{
		using (new GameHarness())
		{
			LoadTables();
			BaseSlotData bronze = BaseSlotData.Create(SlotMachine.TOTAL_LINE, 0);
			Assert.Equal(100, bronze.CheckPay(5, 5, 5).pay);
			Assert.Equal(5, bronze.CheckPay(0, 0, 0).pay);     // three of a kind before "0, 0, any"
			Assert.Equal(2, bronze.CheckPay(0, 0, 3).pay);
			Assert.Equal(1, bronze.CheckPay(0, 4, 3).pay);
			Assert.Equal(1, bronze.CheckPay(0, 4, 4).pay);
			Assert.Null(bronze.CheckPay(0, 4, 0));              // "any" is any symbol but the first reel's
			Assert.Null(bronze.CheckPay(3, 0, 0));
			Assert.Null(bronze.CheckPay(5, 5, 4));
		}
	}

	[Fact]
	public void SlotPaysOnlyTheBetLinesAndShowsTheWinTypeOfTheTotalPay()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "2_slot");
			FrameSubSlot slot = GameHarness.Find<FrameSubSlot>(Slot);
			SlotMachine machine = GameHarness.Find<SlotMachine>(Slot + "/SlotMachine");
			UISprite word = GameHarness.Find<UISprite>(Slot + "/AnimationManager/sprite_win_word_1");

			// reels[reel, row], rows top to bottom: 5 5 5 on the top line, 1 1 1 in the middle, no other line pays.
			int[,] grid = { { 5, 1, 2 }, { 5, 1, 3 }, { 5, 1, 4 } };
			Func<int[,], SlotResultData> spin = reels =>
			{
				machine.m_slotTileDataList.Clear();
				for (int i = 0; i <= SlotMachine.SLOT_DATA_COUNT; i++) machine.m_slotTileDataList.Add(new SlotTileData { symbols = reels });
				Player.Send(Slot, "OnClickSpin");
				Assert.True(game.RunUntil(() => slot.m_state != SlotState.SLOT_PLAYING, 20f));
				for (int reel = 0; reel < 3; reel++)
					for (int row = 0; row < 3; row++)
						Assert.Equal(reels[reel, row], Symbol(reel, row));
				return machine.m_slotResultData;
			};

			// 0 0 3 in the middle pays 2, below every win type.
			SlotResultData small = spin(new int[,] { { 3, 0, 1 }, { 4, 0, 2 }, { 1, 3, 2 } });
			Assert.Equal(new[] { 0 }, small.correctTileList.Keys.ToArray());
			Assert.Equal(2 * SlotMachine.m_bet_money, small.reward);
			Assert.False(word.gameObject.activeSelf);

			Player.Send(Slot, "OnClickLine"); // five lines wrap round to one: the middle line alone
			Assert.Equal("1", GameHarness.Label(Slot + "/label_lineCount"));
			SlotResultData one = spin(grid);
			Assert.Equal(new[] { 0 }, one.correctTileList.Keys.ToArray());
			Assert.Equal(10 * SlotMachine.m_bet_money, one.reward);
			Assert.Equal("slot_win_sprite_word_winType_0", word.spriteName); // a total pay of 10: BIG WIN

			Player.Send(Slot, "OnClickLine"); // the top line too
			SlotResultData two = spin(grid);
			Assert.Equal(new[] { 0, 1 }, two.correctTileList.Keys.ToArray());
			Assert.Equal(110 * SlotMachine.m_bet_money, two.reward);
			Assert.Equal("slot_win_sprite_word_winType_3", word.spriteName); // 110: JACKPOT
		}
	}

	/// <summary>Banker cards 3-5 and player cards 0-2 by deck number (1-9 count as such, 10 and the faces as 0).</summary>
	[Fact]
	public void BaccaratDrawsTheThirdCardsByTheRuleAndScoresTheHands()
	{
		using (GameHarness game = new GameHarness())
		{
			Enter(game, "3_baccarat", 6000000, 2);
			BaccaractTable table = GameHarness.Find<BaccaractTable>(Table);
			Fsm fsm = Sit(game);
			// player cards, banker cards, cards drawn (player/banker), points, winner
			var rounds = new[]
			{
				(new[] { 4, 4, 9 }, new[] { 13, 12, 9 }, "2/2", "8/0", "P"),   // a natural stands
				(new[] { 1, 1, 8 }, new[] { 1, 2, 9 }, "3/2", "0/3", "B"),     // banker 3 stands on the player's 8
				(new[] { 10, 5, 6 }, new[] { 3, 3, 2 }, "3/3", "1/8", "B"),    // banker 6 draws on the player's 6
				(new[] { 2, 2, 5 }, new[] { 3, 3, 2 }, "3/2", "9/6", "P"),     // and stands on a 5
				(new[] { 1, 2, 1 }, new[] { 2, 2, 9 }, "3/2", "4/4", "T"),     // banker 4 stands on the player's 1
				(new[] { 3, 4, 9 }, new[] { 2, 3, 2 }, "2/3", "7/7", "T"),     // player 7 stands, banker 5 draws
				(new[] { 3, 4, 9 }, new[] { 11, 6, 9 }, "2/2", "7/6", "P"),    // and banker 6 stands
			};
			foreach (var (p, b, drawn, points, winner) in rounds)
			{
				string round = string.Join(",", p) + " / " + string.Join(",", b);
				AwaitBetting(game, fsm);
				for (int i = 0; i < 3; i++)
				{
					table.m_listCard[i].SetNum(p[i]);
					table.m_listCard[3 + i].SetNum(b[i]);
				}
				Assert.True(game.RunUntil(() => fsm.ActiveStateName == "Result", 60f), round);
				Assert.Equal(drawn, table.m_PlayerCardCount + "/" + table.m_BankerCardCount);
				Assert.Equal(points, GameHarness.Label(Table + "/Score/Player/label_point_player") + "/" + GameHarness.Label(Table + "/Score/Banker/label_point_banker"));
				// Only the winner's banner shows, also after a tie.
				Assert.Equal(winner, (table.m_SpriteResultPlayer.gameObject.activeSelf ? "P" : "") + (table.m_SpriteResultBanker.gameObject.activeSelf ? "B" : "")
					+ (table.m_SpriteResultTie.gameObject.activeSelf ? "T" : ""));
			}
		}
	}

	static void Hand(VideopokerMachine machine, params string[] cards)
	{
		for (int t = 0; t < VideopokerMachine.CARD_TYPE_COUNT; t++)
			for (int n = 0; n < VideopokerMachine.CARD_NUMBER_COUNT; n++)
				machine.playerCardStateTable[t, n] = -1;
		for (int i = 0; i < cards.Length; i++)
			machine.playerCardStateTable["SCHD".IndexOf(cards[i][0]), int.Parse(cards[i].Substring(1)) - 1] = i;
	}

	[Theory]
	[InlineData("Royal Straight Flush", "S1", "S13", "S12", "S11", "S10")]
	[InlineData("Straight Flush", "H5", "H6", "H7", "H8", "H9")]
	[InlineData("Four of a Kind", "S9", "C9", "H9", "D9", "S2")]
	[InlineData("Full House", "S3", "C3", "H3", "D7", "S7")]
	[InlineData("Flush", "D2", "D6", "D9", "D11", "D13")]
	[InlineData("Straight", "S1", "C2", "H3", "D4", "S5")]
	[InlineData("Straight", "S10", "C11", "H12", "D13", "S1")]
	[InlineData("Three of a Kind", "S4", "C4", "H4", "D9", "S13")]
	[InlineData("Two Pair", "S4", "C4", "H9", "D9", "S13")]
	[InlineData("Jacks or Better", "S11", "C11", "H2", "D5", "S9")]
	[InlineData("Jacks or Better", "S1", "C1", "H2", "D5", "S9")]
	[InlineData(null, "S10", "C10", "H2", "D5", "S9")]
	[InlineData(null, "S11", "C12", "H13", "D1", "S2")]
	[InlineData(null, "S2", "C3", "H4", "D5", "S7")]
	public void VideopokerRanksTheHand(string rank, params string[] cards)
	{
		using (new GameHarness())
		{
			LoadTables();
			VideopokerMachine machine = new VideopokerMachine();
			Hand(machine, cards);
			Assert.Equal(rank, machine.checkPay()?.name);
		}
	}
}
