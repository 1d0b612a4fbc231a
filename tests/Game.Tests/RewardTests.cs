// Rewards, progression and the shop in the Main scene, against the server and app store stand-ins.
using UnityEngine;
using Xunit;

public class RewardTests
{
	const string Alert = "RootMain/FrameModalAlert(Clone)";
	const string Mail = "RootMain/FrameModalMail(Clone)/scrollView/grid/MailListItem(Clone)";
	const string Daily = "RootMain/FrameModalDaily(Clone)/scrollView/grid/DailyListItem(Clone)";
	const string Derby = "RootMain/FrameSubDerby";
	const string Betting = "RootMain/FrameModalBetting(Clone)";

	/// <summary>From Splash to Main on the game room, the package offer that opens there closed; the server's clock
	/// runs with the game's.</summary>
	static RootMain Main(GameHarness game)
	{
		// The start is captured once, so the server reads its own time plus the game's real time
		// since startup. For example, 90 s into the run the server reads start plus 90 s, and
		// timed rewards advance on both sides together.
		System.DateTime start = game.Server.Now;
		game.Server.Clock = () => start.AddSeconds(Time.realtimeSinceStartup);
		return game.OpenGameRoomOfferClosed();
	}

	/// <summary>A player who joined before, with that much gold, whose guest id the game keeps.</summary>
	static GameServer.Account Returning(GameHarness game, long gold)
	{
		// The server creates the account for this device id. Storing its guest id in the encrypted
		// prefs before the game starts makes the game log in as that account rather than as a new
		// guest.
		game.Server.Handle("connect", "{\"type\":\"0\",\"device_id\":\"returning\"}");
		GameServer.Account account = game.Server.FindAccount(deviceId: "returning");
		account.Gold = gold;
		EncryptedPlayerPrefs.SetString(UserData.LOCAL_GUEST_ID, account.GuestId);
		return account;
	}

	static void Menu(string button)
	{
		// The button name is appended to the menu path, and one second of game time lets the modal
		// open.
		Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/" + button);
		Player.Run(1f);
	}

	/// <summary>Runs until the HUD shows the gold and, where the job syncs it, the server has it.</summary>
	static void Credited(GameHarness game, long gold, bool synced = true)
	{
		// All of these must hold at once within 20 s. The HUD text is compared in comma format, as
		// 50000 shows "50,000". With synced false, only the game's gold and the HUD are awaited,
		// not the server's.
		Assert.True(game.RunUntil(() => (!synced || game.Account.Gold == gold) && UserData.instance.mMoney == gold
			&& GameHarness.Label("RootMain/CommonView/label_gold") == UtilString.CommaFormat(gold.ToString()), 20f), "gold " + gold + " not synced");
	}

	/// <summary>Bets the first stake on each of the horses through the betting modal; returns the stakes.</summary>
	static long Bet(GameHarness game, params int[] horses)
	{
		// Waits up to 60 s for the derby's betting phase before any bet is sent.
		Assert.True(game.RunUntil(() => RootData.instance.m_BettingState == BettingState.Betting, 60f), "no betting");
		foreach (int horse in horses)
		{
			Player.Send(Derby + "/SingleView/BetSingleListItem_" + horse, "OnClickBetting");
			Player.Send(Betting, "OnClickBetting", Betting + "/content/0_BtnBetting");
		}
		// The total stake is the number of horses times the class table's first stake; for
		// example, three horses at a first stake of 100 give 300.
		return horses.Length * UserData.instance.MyClassTableData.derbyBet[0];
	}

	static bool AlertShows(string message)
	{
		FrameModalAlert alert = GameHarness.Find<FrameModalAlert>(Alert);
		// The alert must both be active and show exactly this message.
		return alert != null && alert.IsActive() && GameHarness.Label(Alert + "/contents/label_message") == message;
	}

	[Fact]
	public void AcceptingAMailCreditsItsRewardAndRemovesIt()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			long gold = UserData.instance.mMoney;
			Menu("1_mail");
			Assert.Equal("Welcome! A gift of gold to start with.", GameHarness.Label(Mail + "/label_message"));
			Assert.Equal("50,000", GameHarness.Label(Mail + "/label_reward_amount"));

			Player.Send(Mail, "OnClickAccept");
			Assert.True(game.RunUntil(() => AlertShows("Welcome! A gift of gold to start with."), 10f), "no reward alert");
			Credited(game, gold + 50000);
			// The accepted mail is gone from both the game's list and the server's, leaving two,
			// and the next mail moves into the first row.
			Assert.Equal(2, UserData.instance.m_listMailData.Count);
			Assert.Equal(2, game.Account.Mails.Count);
			Assert.Equal("Welcome! Some gems for the shop and the roulette.", GameHarness.Label(Mail + "/label_message"));
		}
	}

	[Fact]
	public void ClaimingACompletedDailyMissionCreditsItAndMarksItCompleted()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			// The money is read before Bet runs because operands are evaluated left to right, so
			// gold holds the amount expected after the three stakes are taken.
			long gold = UserData.instance.mMoney - Bet(game, 0, 1, 2);
			Menu("2_daily");
			// The three win bets complete mission 0, whose row comes first with its reward button.
			Assert.Equal("0", GameHarness.Label(Daily + "/label_index"));
			Assert.Equal("3/3", GameHarness.Label(Daily + "/label_count"));
			// The row's transform is kept so that the same row is checked again after the claim.
			Transform row = Player.FindPath(Daily).transform;
			Assert.True(row.Find("button_reward").gameObject.activeSelf);

			Player.Send(Daily, "OnClickReward");
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_DAILY_REWARD), 10f), "no reward alert");
			Credited(game, gold + 1000);
			// The claim is recorded both in the game's daily data and in the server's claim list.
			Assert.True(UserData.instance.GetDailyData(0).completed);
			Assert.Contains(0, game.Account.DailyClaims);
			Assert.False(row.Find("button_reward").gameObject.activeSelf);
			Assert.True(row.Find("label_completed").gameObject.activeSelf);
		}
	}

	[Fact]
	public void LevelUpCreditsItsRewardThenAsksForARating()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			long gold = UserData.instance.mMoney;
			// The game room's E key adds a derby bet's exp; ten of them cross level 1's 100 exp.
			for (int i = 0; i < 10; i++)
			{
				// Each press gets its own 0.1 s run, so every key is handled before the next one.
				Player.Key(KeyCode.E);
				Player.Run(0.1f);
			}
			const string LevelUp = "RootMain/FrameModalLevelUp(Clone)";
			Assert.True(game.RunUntil(() => GameHarness.Find<FrameModalLevelUp>(LevelUp) != null && GameHarness.Find<FrameModalLevelUp>(LevelUp).IsActive(), 10f), "no level-up");
			Assert.Equal("2", GameHarness.Label("RootMain/CommonView/label_level"));
			// The reward is read from the game's level table rather than fixed, so the test
			// follows the table.
			int reward = UserData.instance.MyLevelTableData.levelUpReward;
			Assert.Equal(reward.ToString(), GameHarness.Label(LevelUp + "/contents/label_reward_coin"));

			Player.Send(LevelUp, "OnClickCollect");
			// The server's gold is not awaited here, only the game's and the HUD's.
			Credited(game, gold + reward, false);
			const string Evaluate = "RootMain/FrameModalEvaluate(Clone)";
			Assert.True(GameHarness.Find<FrameModalEvaluate>(Evaluate).IsActive());
			Player.Send(Evaluate, "OnPressStars", Evaluate + "/contents/items/item_3");
			Player.Send(Evaluate, "OnConfirm");
			// Pressing item_3 and confirming must save 4 as the evaluate index and close the
			// modal.
			Assert.Equal(4, PlayerPrefs.GetInt(UserData.LOCAL_EVALUATE_INDEX));
			Assert.False(GameHarness.Find<FrameModalEvaluate>(Evaluate).IsActive());
		}
	}

	[Fact]
	public void TimeBonusCreditsTheTablesAmountAndRestartsTheCountdown()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			long gold = UserData.instance.mMoney;
			const string Bonus = "RootMain/CommonView/time_reward";
			// While the bonus is ready, the button label shows this spaced text instead of a
			// countdown.
			Assert.Equal("P u s h", GameHarness.Label(Bonus + "/coin_bonus_button/time_Label"));

			Player.Send(Bonus, "OnClickCoinBonus");
			const string Modal = "RootMain/FrameModalTimeReward(Clone)";
			Assert.True(game.RunUntil(() => GameHarness.Find<FrameModalTimeReward>(Modal) != null && GameHarness.Find<FrameModalTimeReward>(Modal).IsActive(), 10f), "no time reward");
			// The amount is taken from the first time-reward row at the player's class index; for
			// example, class index 0 picks reward[0].
			int reward = MgrTable.GetList<TimeRewardTableData>()[0].reward[UserData.instance.classIndex];
			Assert.Equal(reward.ToString(), GameHarness.Label(Modal + "/contents/label_reward_coin"));
			Player.Send(Modal, "OnClickCollect");
			Credited(game, gold + reward, false);
			// Right after collecting, the label shows 59:59, so a new countdown has begun.
			Assert.Equal("59:59", GameHarness.Label(Bonus + "/coin_bonus_button/time_Label"));
		}
	}

	[Fact]
	public void ABetBeyondTheGoldRefillsOnceThenOffersTheShop()
	{
		using (GameHarness game = new GameHarness())
		{
			// With 40 gold, a bet beyond the gold first brings the refill modal.
			GameServer.Account account = Returning(game, 40);
			Main(game);
			Bet(game, 0);
			const string Refill = "RootMain/FrameModalRefill(Clone)";
			Assert.True(game.RunUntil(() => GameHarness.Find<FrameModalRefill>(Refill) != null && GameHarness.Find<FrameModalRefill>(Refill).IsActive(), 10f), "no refill");
			// The server has counted the refill before it is collected.
			Assert.Equal(1, account.RefillCount);
			Player.Send(Refill, "OnClickCollect");
			// The refill adds its fixed amount to the 40 in the game and the HUD, without waiting
			// on the server.
			Credited(game, 40 + GameDefine.REFILL_MONEY_AMOUNT, false);

			// The need-money prompt follows the refill, and cancelling it leaves the game's refill
			// count at 1.
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_NOTENOUGH_MONEY_DECIDE), 5f), "no need-money alert");
			Player.Send(Alert, "OnCancel");
			Assert.Equal(1, UserData.instance.refillCount);
		}
	}

	[Fact]
	public void OnceRefilledTodayABetBeyondTheGoldLeadsOnlyToTheShop()
	{
		using (GameHarness game = new GameHarness())
		{
			// With the refill count already at its maximum, no refill modal appears and only the
			// shop prompt does.
			Returning(game, 40).RefillCount = GameDefine.REFILL_MONEY_COUNT;
			Main(game);
			Bet(game, 0);
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_NOTENOUGH_MONEY_DECIDE), 5f), "no need-money alert");
			Assert.Null(GameHarness.Find<FrameModalRefill>("RootMain/FrameModalRefill(Clone)"));
			Player.Send(Alert, "OnConfirm");
			Player.Run(1f);
			Assert.True(GameHarness.Find<FrameModalShop>("RootMain/FrameModalShop(Clone)").IsActive());
			// Confirming opens the shop while the gold stays at 40.
			Assert.Equal(40, UserData.instance.mMoney);
		}
	}

	[Fact]
	public void AShopPurchaseFailsUnpaidAndCreditsTheProductWhenTheStorePays()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			long gold = UserData.instance.mMoney;
			Menu("3_shop");
			const string Product = "RootMain/FrameModalShop(Clone)/scrollView/grid/ShopListItem(Clone)";
			ShopTableData first = MgrTable.GetList<ShopTableData>()[0];
			Assert.Equal("$" + first.price, GameHarness.Label(Product + "/pricePay/label"));
			Transform row = Player.FindPath(Product).transform.parent.GetChild(3); // a sale bonus of 0.3
			Assert.Equal("30%BONUS", row.Find("sale/label_sale_bonus").GetComponent<UILabel>().text);

			Player.Send(Product, "OnClickBuy");
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_SHOP_PURCHASE_FAIL), 10f), "no purchase-failed alert");
			Player.Send(Alert, "OnConfirm");
			// An unpaid purchase changes neither the gold nor the server's VIP exp.
			Assert.Equal(gold, UserData.instance.mMoney);
			Assert.Equal(0, game.Account.VipExp);

			// A store success typed at the console is refused by the server: nothing is credited.
			const string Forged = "!@#$^^!@#$";
			// The message joins the product id and a receipt JSON with the marker constant and is
			// sent straight to NativeManager, without any store purchase.
			Player.Send("NativeManager", "OnItemPurchaseComplete", first.googlePlayProduct + Forged
				+ "{\"orderId\":\"GPA.x.1\",\"productId\":\"" + first.googlePlayProduct + "\"}" + Forged + "x");
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_SHOP_PURCHASE_VERIFY_EORR), 10f), "the forged purchase was not refused");
			Player.Send(Alert, "OnConfirm");
			Player.Run(1f);
			// Nothing is credited on either side, and the VIP exp stays 0.
			Assert.Equal(gold, UserData.instance.mMoney);
			Assert.Equal(gold, game.Account.Gold);
			Assert.Equal(0, game.Account.VipExp);

			Services.AppStore.SetPaying(true);
			game.Server.AcceptReceipts = true;
			try
			{
				Player.Send(Product, "OnClickBuy");
				Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_SHOP_PURCHASE_SUCCESS), 10f), "no purchase alert");
				Credited(game, gold + first.saleCoin);
				// The server's VIP exp rises by the product's VIP points.
				Assert.Equal(first.vipPoint, game.Account.VipExp);
			}
			finally
			{
				Services.AppStore.SetPaying(false);
			}
		}
	}

	[Fact]
	public void BreakingThePiggyBankWhenTheStorePaysCreditsTheSavedGoldAndShowsTheVipLevelUp()
	{
		using (GameHarness game = new GameHarness())
		{
			Main(game);
			game.Account.VipExp = 100; // VIP level 2's exp: the purchase raises the level
			// As in the daily test, the money is read before the two bets, whose stakes fill the
			// piggy bank.
			long gold = UserData.instance.mMoney - Bet(game, 0, 1);
			long saved = UserData.instance.getPigMoney();
			Assert.True(saved > 0, "the stakes saved nothing");
			Player.Send("RootMain", "OnClickPig");
			const string Pig = "RootMain/FrameModalPIG(Clone)";
			// The modal shows the saved gold with a dollar sign and comma grouping.
			Assert.Equal("$" + UtilString.CommaFormat(saved.ToString()), GameHarness.Label(Pig + "/contents/ui/label_pig_money"));

			Services.AppStore.SetPaying(true);
			game.Server.AcceptReceipts = true;
			try
			{
				Player.Send(Pig, "OnClickBreakPIG");
				Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_SHOP_PURCHASE_SUCCESS), 10f), "no purchase alert");
				Credited(game, gold + saved);
				// Breaking the bank empties it and closes its modal.
				Assert.Equal(0, UserData.instance.getPigMoney());
				Assert.False(GameHarness.Find<FrameModalPIG>(Pig).IsActive());
				// The VIP level-up modal is checked only after the purchase alert is confirmed and
				// a second of game time has run.
				Player.Send(Alert, "OnConfirm");
				Player.Run(1f);
				const string VipLevelUp = "RootMain/FrameModalVipLevelUp(Clone)";
				Assert.True(GameHarness.Find<FrameModalVipLevelUp>(VipLevelUp).IsActive());
				Assert.Equal("VIP 2", GameHarness.Label(VipLevelUp + "/label_level"));
			}
			finally
			{
				Services.AppStore.SetPaying(false);
			}
		}
	}

	[Fact]
	public void APaidPackagePurchaseCreditsItAndLetsALaterPopupShow()
	{
		using (GameHarness game = new GameHarness())
		{
			// The game opens with the package offer still showing, so its buy button can be
			// pressed.
			game.OpenGameRoomOnTheOffer();
			long gold = UserData.instance.mMoney;
			Services.AppStore.SetPaying(true);
			game.Server.AcceptReceipts = true;
			try
			{
				Player.Send("RootMain/FrameModalProductPackage(Clone)", "OnClickBuy");
				Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_SHOP_PURCHASE_SUCCESS), 10f), "no purchase alert");
				// The package's sale coin is held as a string, so it is parsed before being added
				// to the gold.
				Credited(game, gold + long.Parse(RootData.instance.m_productPackageData.saleCoin));
			}
			finally
			{
				Services.AppStore.SetPaying(false);
			}
			Player.Send(Alert, "OnConfirm");

			// A class beyond the gold, chosen in the lobby, brings the need-money prompt.
			NavigationTests.ToLobby(game, (RootMain)RootData.instance.m_RootView);
			// The class_3 room costs more than the player has, so choosing it brings the
			// need-money prompt.
			Player.Send("RootMain/FrameMainLobbyRoom(Clone)", "OnClickClassRoom", "RootMain/FrameMainLobbyRoom(Clone)/contents_class/class_3");
			Assert.True(game.RunUntil(() => AlertShows(StringTable.ALERT_NOTENOUGH_MONEY_DECIDE), 5f), "no need-money prompt");
		}
	}

	[Fact]
	public void GoldCrossingTheClassLimitRaisesTheClassAndOpensItsRoom()
	{
		using (GameHarness game = new GameHarness())
		{
			Returning(game, 480000); // the silver class starts at 500,000
			RootMain main = Main(game);
			// Row 1 of the class table is the silver class, and its limit sets the expected gold.
			ClassTableData silver = MgrTable.GetList<ClassTableData>()[1];
			Menu("1_mail");
			Player.Send(Mail, "OnClickAccept");
			// The 50,000 mail takes 480,000 to 530,000, which is silver's 500,000 limit plus
			// 30,000.
			Credited(game, silver.limit + 30000);
			Player.Send("RootMain/FrameModalMail(Clone)", "OnClickClose");
			// The class-up modal is checked only after the mail modal closes and a second of game
			// time has run.
			Player.Run(1f);

			const string ClassUp = "RootMain/FrameModalClassUp(Clone)";
			Assert.True(GameHarness.Find<FrameModalClassUp>(ClassUp).IsActive());
			// Crossing the limit raised the class index to 1.
			Assert.Equal(1, UserData.instance.classIndex);
			Assert.Equal(string.Format(StringTable.CLASS_UP_DESCRIPT_0, silver.name), GameHarness.Label(ClassUp + "/contents/label_descript_0"));
			Player.Send(ClassUp, "OnClickCollect");

			// The lobby opens the silver room, whose game room unlocks video poker.
			Player.Send("RootMain", "OnClickHome");
			Assert.True(game.RunUntil(() => RootData.instance.isLobbyRoom && !main.IsLoadingActive(), 30f), "the lobby did not open");
			const string Room = "RootMain/FrameMainLobbyRoom(Clone)/contents_class/class_1";
			// The silver room's lock sprite is hidden now that the class is reached.
			Assert.False(Player.FindPath(Room + "/contents/sprite_lock").activeSelf);
			Player.Send("RootMain/FrameMainLobbyRoom(Clone)", "OnClickClassRoom", Room);
			Assert.True(game.RunUntil(() => !RootData.instance.isLobbyRoom && !main.IsLoadingActive(), 30f), "the silver room did not open");
			Assert.Equal(1, RootData.instance.m_currentClassType);
			// The silver game room unlocks video poker while baccarat stays locked.
			Assert.False(Player.FindPath("RootMain/FrameSubVideopoker/panel_lock").activeSelf);
			Assert.True(Player.FindPath("RootMain/FrameSubBaccarat/panel_lock").activeSelf);
		}
	}
}
