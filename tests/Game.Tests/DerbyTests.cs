// The derby cycle from Main's game room against the server stand-in: bets through the betting modal, the
// race from its section times to the result, the winnings credited, the next race's betting; the race detail.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the derby in the game room against the in-process server, whose clock is set so the
/// current race ends a chosen number of seconds after the game starts. Each test knows the race's
/// outcome in advance from the returned RaceData, whose result ranks are fixed before the race
/// runs. Bets go through the betting modal. Each test then checks the gold in UserData, in the HUD
/// and on the server account, and the bet labels and result panel. A fresh GameHarness per test,
/// disposed at its end, keeps the tests separate.
/// </summary>
public class DerbyTests
{
	const string Derby = "RootMain/FrameSubDerby";
	const string Modal = "RootMain/FrameModalBetting(Clone)";
	/// <summary>
	/// Ends with a slash because child names are appended directly.
	/// </summary>
	const string Racing = "RootMain/FrameSubRacing(Clone)/";

	/// <summary>From Splash to the game room betting on the race that ends secondsLeft after the start; the
	/// server's clock runs with the game's.</summary>
	static RaceData OpenBetting(GameHarness game, int secondsLeft = 60)
	{
		int interval = GameServer.Races.Interval;
		// Races end on multiples of the interval, so this picks the next boundary and backs off
		// secondsLeft. For example, with an interval of 300, UnixNow 1000 and secondsLeft 60, the
		// boundary is (3+1)*300 = 1200 and the start is 1140.
		DateTime start = DateTime.UnixEpoch.AddSeconds((game.Server.UnixNow / interval + 1) * interval - secondsLeft);
		// Set before Load so that every server reply during startup already uses the shifted
		// clock.
		game.Server.Clock = () => start.AddSeconds(Time.realtimeSinceStartup);
		game.Load("Splash");
		Assert.True(game.RunUntil(() => RootData.instance != null && RootData.instance.m_BettingState == BettingState.Betting
			&& GameHarness.Find<FrameSubShow>("RootMain/FrameSubShow(Clone)") != null), "no betting in the game room");
		// The returned race already holds its result, which the tests read to choose winning or
		// losing rows.
		return RootData.instance.m_CurrentRaceData;
	}

	/// <summary>Presses a row's bet button, then the modal's first stake.</summary>
	static long Bet(string row)
	{
		Player.Send(Derby + "/" + row, "OnClickBetting");
		Player.Send(Modal, "OnClickBetting", Modal + "/content/0_BtnBetting");
		// The stake is the class table's first amount, matching the modal's 0_BtnBetting button.
		return UserData.instance.MyClassTableData.derbyBet[0];
	}

	static bool ResultShown()
	{
		GameObject next = Player.FindPath(Racing + "PanelNextMatch");
		// FindPath can return null before the racing frame exists.
		return next != null && next.activeInHierarchy;
	}

	static string Gold(long money) { return UtilString.CommaFormat(money.ToString()); }

	[Fact]
	public void SingleBetOnTheWinnerCreditsItsDividendAfterTheRace()
	{
		using (GameHarness game = new GameHarness())
		{
			RaceData race = OpenBetting(game);
			long gold = UserData.instance.mMoney;
			// Ranks hold 1-based horse numbers, so the row index is the number minus one.
			int winner = race.result.ranks[0];
			string row = "SingleView/BetSingleListItem_" + (winner - 1);

			long stake = Bet(row);
			Assert.Equal(gold - stake, UserData.instance.mMoney);
			Assert.Equal(UtilString.MoneySimpleFormat(stake), GameHarness.Label(Derby + "/" + row + "/label_bet_money"));

			// The cast truncates the dividend, and the HUD, the result panel and the server are
			// all compared with this truncated value.
			long payout = (long)(race.result.single_ * stake);
			Assert.True(game.RunUntil(() => ResultShown() && GameHarness.Label("RootMain/CommonView/label_gold") == Gold(gold - stake + payout), 240),
				"no result with the payout in the HUD");
			Assert.Equal(RacingState.Result, RacingMain.Instance.m_RacingState);
			Assert.Equal(race.raceInfo[0].common[winner - 1].hname, GameHarness.Label(Racing + "PanelRankResult/item_0/label_name"));
			Assert.Equal(payout.ToString(), GameHarness.Label(Racing + "PanelRankResult/item_0/label_reward"));

			// The next match's countdown leads to the next race's betting, and the money reaches the server.
			Assert.True(game.RunUntil(() => RootData.instance.m_BettingState == BettingState.Betting
				&& RootData.instance.m_CurrentRaceData.endDate == race.endDate + GameServer.Races.Interval, 60), "no next race");
			// The server's gold can trail the local money, so this waits for it separately.
			Assert.True(game.RunUntil(() => game.Account.Gold == gold - stake + payout, 10), "the server did not get the money");
			Assert.Equal(UtilString.MoneySimpleFormat(0), GameHarness.Label(Derby + "/label_betting"));
		}
	}

	[Fact]
	public void QuinellaAndTrioBetsOnLosersCreditNothing()
	{
		using (GameHarness game = new GameHarness())
		{
			RaceData race = OpenBetting(game);
			long gold = UserData.instance.mMoney;
			// Range is ascending and Except keeps order, so a < b < c. The race needs at least six
			// entries to leave three losers.
			List<int> losers = Enumerable.Range(1, race.horseEntryCount).Except(race.result.ranks.Take(3)).ToList();

			Player.Send(Derby, "OnDoubleView");
			long stake = Bet("DoubleView/items_" + losers[0] + "/BetDoubleListItem_" + losers[1]);
			int a = losers[0], b = losers[1], c = losers[2];
			Player.Send(Derby, "OnTrioView");
			Player.Send(Derby + "/TrioView", "OnClickChangeHorseNumber", Derby + "/TrioView/TopButtons/button_" + (a - 1));
			// Trio rows are nested by offsets. For example, a=4, b=6, c=7 gives button_3, items_1
			// and BetTrioListItem_0.
			string trio = "TrioView/Trioitems_" + (a - 1) + "/items_" + (b - a - 1) + "/BetTrioListItem_" + (c - b - 1);
			stake += Bet(trio);
			// Both bets used the same first stake, so each row shows half of the total.
			Assert.Equal(UtilString.MoneySimpleFormat(stake / 2), GameHarness.Label(Derby + "/" + trio + "/label_bet_money"));
			Assert.Equal(gold - stake, UserData.instance.mMoney);
			// Bets are keyed by the race's endDate as a string.
			Assert.Equal(2, UserData.instance.m_dicBettingData[race.endDate.ToString()].Count);

			Assert.True(game.RunUntil(ResultShown, 240), "no result");
			// This runs five more seconds with a condition that is never true, so a late credit
			// would show up in the checks below.
			game.RunUntil(() => false, 5);
			Assert.Equal(gold - stake, UserData.instance.mMoney);
			Assert.Equal(Gold(gold - stake), GameHarness.Label("RootMain/CommonView/label_gold"));
			Assert.Equal("0", GameHarness.Label(Racing + "PanelRankResult/item_1/label_reward"));
			Assert.Equal("0", GameHarness.Label(Racing + "PanelRankResult/item_2/label_reward"));
		}
	}

	[Fact]
	public void AllInBetSavesItsShareInThePiggyBankAndABetWithNothingLeftIsRefused()
	{
		using (GameHarness game = new GameHarness())
		{
			// A Diamond account with more gold than an int holds, whose fifth stake is ALL IN, with no refill left today.
			game.Store(new GameServer.Account { Gold = 3000000000, RoomClass = 4, RefillCount = GameDefine.REFILL_MONEY_COUNT, Day = game.Server.Now.Date });
			// The piggy bank already holds what an earlier session saved on this device.
			const long saved = 5000;
			EncryptedPlayerPrefs.SetString(UserData.LOCAL_PIG_MONEY, saved.ToString());
			RaceData race = OpenBetting(game);
			// The package offer opens in the game room and covers the betting frame.
			Player.Send("RootMain/FrameModalProductPackage(Clone)", "OnClickClose");
			long gold = UserData.instance.mMoney;
			Player.Send(Derby + "/SingleView/BetSingleListItem_0", "OnClickBetting");
			Player.Send(Modal, "OnClickBetting", Modal + "/content/4_BtnBetting");
			Assert.Equal(0, UserData.instance.mMoney);
			Assert.Equal(gold, UserData.instance.m_dicBettingData[race.endDate.ToString()].Values.Single().money);
			// The VIP type2 share of the whole stake is added to the saved amount and truncated by
			// the cast.
			Assert.Equal(saved + (long)(UserData.instance.MyVipLevelTableData.type2 * gold), UserData.instance.getPigMoney());

			// With no gold left the next bet brings the need-money prompt and closes the modal, the row unmarked.
			string row = Derby + "/SingleView/BetSingleListItem_1";
			Player.Send(row, "OnClickBetting");
			// The row is marked as soon as it is pressed, before any stake is chosen.
			Assert.True(Player.FindPath(row + "/sprite_bet_on").activeSelf);
			Player.Send(Modal, "OnClickBetting", Modal + "/content/0_BtnBetting");
			Assert.True(game.RunUntil(() => GameHarness.Label("RootMain/FrameModalAlert(Clone)/contents/label_message") == StringTable.ALERT_NOTENOUGH_MONEY_DECIDE, 10f),
				"no need-money prompt");
			// This gives the modal a second to close after the prompt.
			game.RunUntil(() => false, 1f);
			Assert.False(GameHarness.Find<FrameModalBetting>(Modal).IsActive());
			Assert.False(Player.FindPath(row + "/sprite_bet_on").activeSelf);
			Assert.False(Player.FindPath(row + "/sprite_bet_my").activeSelf);
			Assert.Single(UserData.instance.m_dicBettingData[race.endDate.ToString()]);
		}
	}

	[Fact]
	public void SwitchingBetViewsKeepsTheOddsOfTheLastRefresh()
	{
		using (GameHarness game = new GameHarness())
		{
			// Starting with half the betting wait left puts the test within the betting period
			// before the views are switched.
			OpenBetting(game, GameDefine.BETTING_WAIT_TIME / 2);
			string rate = Derby + "/SingleView/BetSingleListItem_0/label_bet_rate";
			string shown = GameHarness.Label(rate);
			for (int i = 0; i < 6; i++)
			{
				Player.Send(Derby, "OnDoubleView");
				Player.Send(Derby, "OnSingleView");
			}
			// Six round trips between the views must leave the single view's odds text unchanged.
			Assert.Equal(shown, GameHarness.Label(rate));
		}
	}

	[Fact]
	public void RaceDetailOpensWithTheRacesHorses()
	{
		using (GameHarness game = new GameHarness())
		{
			RaceData race = OpenBetting(game);
			Player.Send("RootMain/FrameSubShow(Clone)", "OnClickRaceDetail");

			FrameModalRaceDetail detail = GameHarness.Find<FrameModalRaceDetail>("RootMain/FrameModalRaceDetail(Clone)");
			Assert.True(detail != null && detail.IsActive());
			// idx is zero-based. For example, idx 2 with distance 1200 gives "RACE 3 - 1200m".
			Assert.Equal("RACE " + (race.idx + 1) + " - " + race.distance + "m", GameHarness.Label("RootMain/FrameModalRaceDetail(Clone)/label_title"));
			Transform grid = detail.transform.Find("scrollView/grid");
			// Only active grid children count, in child order, so they must line up one to one
			// with the race's horses.
			List<RaceDetailListItem> rows = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i))
				.Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<RaceDetailListItem>()).ToList();
			Assert.Equal(race.raceInfo[0].common.Select(h => h.h_k), rows.Select(r => r.transform.Find("label_style").GetComponent<UILabel>().text));
			Assert.Equal(race.raceInfo[0].common.Select(h => h.s_c.ToString()), rows.Select(r => r.transform.Find("label_frontAbility").GetComponent<UILabel>().text));

			Player.Send("RootMain/FrameModalRaceDetail(Clone)", "OnClickClose");
			Assert.False(detail.IsActive());
		}
	}
}
