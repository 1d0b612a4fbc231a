using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The replacements of the plug-ins, as the game's jobs move through them.
public class PluginTests
{
	[Fact]
	public void BaccaratTableSitsThenJoinWaitFinishesIntoReady()
	{
		using var game = new GameHarness();
		RootData.instance.LoadSoundData(); // as the game's data init does
		GameObject template = (GameObject)Resources.Load("Prefabs/FrameSubBaccarat");
		GameObject frame = (GameObject)Object.Instantiate(template);
		Player.Frame();
		BaccaractTable table = frame.transform.FindChild("Table").GetComponent<BaccaractTable>();
		Fsm fsm = table.GetComponent<PlayMakerFSM>().Fsm;
		Assert.Equal("SitWait", fsm.ActiveStateName);

		table.OnSitBtn();
		Assert.Equal("JoinWait", fsm.ActiveStateName);
		// JoinWait's action finishes once the simulated log time has passed; FINISHED then enters Ready.
		Assert.True(game.RunUntil(() => fsm.ActiveStateName == "Ready", 30f));
		Assert.Equal("JoinWait", fsm.PreviousActiveState.Name);
		// The copy runs its own graph; the prefab's stays unstarted.
		Assert.Null(template.transform.FindChild("Table").GetComponent<PlayMakerFSM>().Fsm.ActiveState);
	}

	static Card NewCard()
	{
		GameHarness.FreshPlayer();
		GameObject go = new GameObject("Card1");
		new GameObject("Front").transform.parent = go.transform;
		new GameObject("Back").transform.parent = go.transform;
		Card card = go.AddComponent<Card>();
		Player.Frame(); // Start clears the callback
		return card;
	}

	[Fact]
	public void CardOpeningTweensCallTheOpenCallbackOncePerOpening()
	{
		Card card = NewCard();
		int opened = 0;
		card.SetDelegateMethod(() => opened++);

		card.SetState(Card.CardState.Opening);
		Player.Run(0.2f);
		Assert.Equal(0, opened); // the front's turn waits 0.2 s, then runs 0.1 s
		Player.Run(1f);
		Assert.Equal(1, opened);
		Assert.Equal(Vector3.one, card.transform.FindChild("Front").localScale);

		// SetOnFinished replaces the callbacks of the reused tweens: a second opening calls back once more.
		card.SetState(Card.CardState.Opening);
		Player.Run(1f);
		Assert.Equal(2, opened);
	}

	[Fact]
	public void SlotTileOvershootsThenSettlesOnItsCell()
	{
		GameHarness.FreshPlayer();
		SlotTile tile = new GameObject("Tile").AddComponent<SlotTile>();
		tile.Height = 100f;

		tile.TweenMoveTo(3, false);
		Player.Run(0.1f);
		// Inside the first step, eased toward 260 (0.4 of a cell short); the settling step has not begun.
		float y = tile.transform.localPosition.y;
		Assert.InRange(y, 200f, 260f);
		Player.Run(0.5f);
		Assert.Equal(300f, tile.transform.localPosition.y, 3);
	}

	[Fact]
	public void EncryptedUserValuesSurviveARestartAndAreNotStoredInPlain()
	{
		GameHarness.FreshPlayer();
		UserData.instance.classIndex = 3;
		UserData.instance.isChangedClass = true;

		Player.Reset(); // a new run reads the prefs file again
		Assert.Equal(3, UserData.instance.classIndex);
		Assert.True(UserData.instance.isChangedClass);
		string stored = File.ReadAllText(Path.Combine(Player.DataFolder, "prefs.json"));
		Assert.DoesNotContain("c_idx", stored);
		Assert.DoesNotContain("True", stored);

		UserData.instance.RemoveAllLocalData();
		Assert.Equal(0, UserData.instance.classIndex);
		Directory.Delete(Player.DataFolder, true);
	}
}
