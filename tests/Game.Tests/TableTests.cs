/*
 * Loads the game's tables by calling RootData.LoadTableData with console output captured, then
 * checks several things: each table has rows, the row counts and array lengths are as expected,
 * the tutorial race has its fixed result, and the string table handles languages. LoadTables
 * empties MgrTable's list before every load, and each test first calls GameHarness.FreshPlayer.
 * One test starts a local Server and points every ServerProcess URL at it, so that a bare
 * RootEntry can be watched as it loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

// The game's tables and its string table load through the game's own code.
public class TableTests
{
    // MgrTable logs a cell it can't read and goes on: the log is where a parse error shows.
    static string LoadTables()
    {
        // Emptying the list first means the counts below see only rows from this load, not rows
        // left over from an earlier test.
        MgrTable.m_listTable.Clear();
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        // Any cell-read error is logged rather than thrown, so it ends up in this writer and is
        // returned to the caller.
        Console.SetOut(log);
        try
        {
            RootData.instance.LoadTableData();
        }
        finally
        {
            // Restoring in finally keeps a throwing load from leaving Console writing into a
            // discarded buffer for the later tests.
            Console.SetOut(output);
        }
        return log.ToString();
    }

    [Fact]
    public void LoadTableDataLoadsEveryTableWithItsRows()
    {
        GameHarness.FreshPlayer();
        string log = LoadTables();

        // Any "Exception" text in the captured log means some cell failed to parse, even if every
        // list below is still filled.
        Assert.DoesNotContain("Exception", log);
        Assert.NotEmpty(MgrTable.GetList<AttendMonthTableData>());
        Assert.NotEmpty(MgrTable.GetList<AttendWeekTableData>());
        Assert.NotEmpty(MgrTable.GetList<LocaleTableData>());
        Assert.NotEmpty(MgrTable.GetList<LevelTableData>());
        Assert.NotEmpty(MgrTable.GetList<BettingRateTableData>());
        Assert.NotEmpty(MgrTable.GetList<SlotPayTableData>());
        Assert.NotEmpty(MgrTable.GetList<SlotSymbolTableData>());
        Assert.NotEmpty(MgrTable.GetList<SlotDoublePayTableData>());
        Assert.NotEmpty(MgrTable.GetList<SlotDoubleCardTableData>());
        Assert.NotEmpty(MgrTable.GetList<SlotWinTypeTableData>());
        Assert.NotEmpty(MgrTable.GetList<ShopTableData>());
        Assert.NotEmpty(MgrTable.GetList<ExpTableData>());
        Assert.NotEmpty(MgrTable.GetList<BingoRewardRateTableData>());
        Assert.NotEmpty(MgrTable.GetList<ClassRewardTableData>());
        Assert.NotEmpty(MgrTable.GetList<VideopokerPayTableData>());
        Assert.NotEmpty(MgrTable.GetList<VipLevelTableData>());
        Assert.NotEmpty(MgrTable.GetList<WeeklyRankRewardTableData>());
        Assert.Single(RootData.instance.m_listTutorialRaceData);

        // The rows the jobs reach by position or by count.
        List<ClassTableData> classes = MgrTable.GetList<ClassTableData>();
        Assert.Equal(5, classes.Count);
        // Every class row must carry exactly five derby bets.
        Assert.All(classes, c => Assert.Equal(5, c.derbyBet.Length));
        Assert.Equal(12, MgrTable.GetList<CashRoulletTableData>().Count);
        Assert.Equal(12, MgrTable.GetList<CouponRoulletTableData>().Count);
        List<TimeRewardTableData> timeRewards = MgrTable.GetList<TimeRewardTableData>();
        Assert.Equal(2, timeRewards.Count);
        // Each time-reward row has one reward per class row, so its length must equal the five
        // classes counted above.
        Assert.All(timeRewards, t => Assert.Equal(classes.Count, t.reward.Length));
        List<DailyTableData> daily = MgrTable.GetList<DailyTableData>();
        Assert.Equal(18, daily.Count);
        // The uid of each daily row equals its position (0 to 17), so a uid can be used directly
        // as a list index.
        for (int i = 0; i < daily.Count; i++)
            Assert.Equal(i, daily[i].uid);
    }

    [Fact]
    public void TutorialRaceHoldsTheBetsTheTutorialPays()
    {
        GameHarness.FreshPlayer();
        LoadTables();

        // RootTutorial.Initialize sets these payouts by indexer on the race the game stages.
        RaceData race = RootData.instance.GetTutorialRaceData();
        // SetTripleData fills in the race's result and dividends; the ranks come out as 8, 7, 5
        // (first to third).
        RootData.instance.SetTripleData(race);
        Assert.Equal(new[] { 8, 7, 5 }, new[] { race.result.ranks[0], race.result.ranks[1], race.result.ranks[2] });
        Assert.True(race.dividend.single_.ContainsKey("8"));
        // The dividend maps are keyed by the lower horse number first: the quinella 7-8 is
        // double_["7"]["8"] and the trio 5-7-8 is triple_["5"]["7"]["8"].
        Assert.True(race.dividend.double_["7"].ContainsKey("8"));
        Assert.True(race.dividend.triple_["5"]["7"].ContainsKey("8"));
        // There must be one recorded entry per horse in the race.
        Assert.Equal(race.horseEntryCount, race.recoded.Count);
    }

    [Fact]
    public void EntryLabelShowsTheServerDataStepWithItsCountsAndAnUnknownLanguageFallsBackToEnglish()
    {
        using (Server server = new Server())
        {
            server.Start();
            // Both the live and the test URL point at the local server, so whichever one the game
            // selects reaches it.
            ServerProcess.SERVER_URL_LIVE = ServerProcess.SERVER_URL_TEST = server.BaseUrl;
            ServerProcess.SERVER_URL_IP = server.IpUrl;
            GameHarness.FreshPlayer();
            // "xx" is not a known language code, so the English text is expected in the assertions
            // below.
            PlayerPrefs.SetString(UserData.LOCAL_LANGUAGE, "xx");

            UILabel label = new GameObject("RootEntry").AddComponent<RootEntry>().transform.FindChild("labelState").GetComponent<UILabel>();
            Assert.True(Player.RunUntil(() => label.text != null && label.text.StartsWith("Loading server data"), 60));
            // The step counter must be between 1 and 8, out of a total of 8.
            Assert.Matches(@"^Loading server data \([1-8]/8\)$", label.text);
            // Daily row 6's string key must resolve to its English text, which confirms the "xx"
            // fallback.
            Assert.Equal("Win 3 double-ups on the slot machine", StringTable.GetTableString(MgrTable.GetList<DailyTableData>()[6].stringTable));
        }
    }

    [Fact]
    public void LanguageCodesAndTheLanguageChangeMessage()
    {
        GameHarness.FreshPlayer();
        // The region decides which Chinese variant is returned: "TW" gives traditional and "CN"
        // gives simplified.
        Assert.Equal(Language.CHINESE_TRADITION, StringTable.GetVaildLanguageCode("zh", "TW"));
        Assert.Equal(Language.CHINESE_SIMPLIFIED, StringTable.GetVaildLanguageCode("zh", "CN"));
        Assert.Equal(Language.GERMAN, StringTable.GetVaildLanguageCode("de", "DE"));

        // A language whose cells are empty shows the English text; the change message has every language.
        StringTable.Setting("var", Language.KOREAN, "Tables/StringTable");
        Assert.Equal("Notice", StringTable.ALERT_TITLE_NOTICE);
        // Unlike the notice title, the change message has Korean text of its own.
        Assert.StartsWith("언어가 변경되었습니다", StringTable.switchedLanguage(Language.KOREAN));
        Assert.StartsWith("The language has been changed", StringTable.switchedLanguage(Language.ENGLISH));
    }
}
