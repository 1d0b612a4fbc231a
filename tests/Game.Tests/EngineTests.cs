using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in engine as the game's jobs rest on it, driven through the game's own behaviours.
public class EngineTests
{
    [Fact]
    public void GameBehaviourRunsAwakeUpdateOnPhantomLabel()
    {
        GameHarness.FreshPlayer();
        RootData.instance.m_CurrentRaceData = new RaceData();
        var popup = new GameObject("EndSimulPopup").AddComponent<EndSimulPopup>();
        // Awake looked up "CountDown", which the scene lacks: it is made on demand, equal to null yet live.
        Transform countDown = popup.transform.FindChild("CountDown");
        Assert.True(countDown == null);
        Assert.NotNull((object)countDown);

        popup.Show();
        Player.Run(10.5f);
        Assert.Equal("19", countDown.GetComponent<UILabel>().text);
        Assert.Contains("CountDown ? \"19\"", Player.Show("EndSimulPopup"));
    }

    [Fact]
    public void HeldSceneLoadWaitsAtNinetyPercentUntilTheFadeActivatesIt()
    {
        GameHarness.FreshPlayer();
        Player.DeclareScene("EngineTests", () => new GameObject("Loaded"));
        var root = new GameObject("RootSplash").AddComponent<RootBase>();
        Object.DontDestroyOnLoad(iTween.CameraFadeAdd());

        root.AsyncLoadScene("EngineTests");
        Player.Run(0.5f);
        AsyncOperation op = RootData.instance.m_AsyncOperation;
        Assert.Equal(0.9f, op.progress);
        Assert.False(op.isDone);
        Assert.Null(Player.FindPath("Loaded"));

        // The one-second fade's callback allows activation; the coroutine stopped itself by name, so the fade ran once.
        Assert.True(Player.RunUntil(() => op.isDone, 2f));
        Assert.True(root == null);
        Assert.NotNull(Player.FindPath("Loaded"));
    }
}
