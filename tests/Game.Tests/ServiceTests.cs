using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's logs saved with BinaryFormatter read back; the stand-in app store answers unpaid.
public class ServiceTests
{
    static void FreshPlayer()
    {
        GameHarness.FreshPlayer();
        Services.AppStore.SetPaying(false);
    }

    [Fact]
    public void GameAndPlayLogsSavedReadBack()
    {
        FreshPlayer();
        // GameLogManager is internal to the game: reached as the game reaches it, through its instance.
        Type type = typeof(UserData).Assembly.GetType("GameLogManager");
        object games = type.GetProperty("instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        type.GetMethod("log").Invoke(games, new object[] { "horse_win", 3L });
        type.GetMethod("log").Invoke(games, new object[] { "horse_use_gold", 1500L });
        FieldInfo data = type.GetField("data");
        data.SetValue(games, new LogData());
        type.GetMethod("loadLog").Invoke(games, null);
        LogData read = (LogData)data.GetValue(games);
        Assert.Equal(3, read.horse_win);
        Assert.Equal(1500, read.horse_use_gold);

        PlayLogManager.instance.log("horse_single", 2);
        PlayLogManager.instance.data = new PlayLogData();
        PlayLogManager.instance.loadLog();
        Assert.Equal(2, PlayLogManager.instance.data.horse_single);
    }

    [Fact]
    public void StorePurchaseEndsInTheGamesErrorCallbackByDefault()
    {
        FreshPlayer();
        bool failed = false, paid = false;
        UserData.instance.PurchaseAndroidInApp("product_pig", data => paid = true, () => failed = true);
        Assert.False(failed); // the store answers on a later frame, as on a device
        Assert.True(Player.RunUntil(() => failed || paid, 5));
        Assert.True(failed);
        Assert.False(paid);
    }
}
