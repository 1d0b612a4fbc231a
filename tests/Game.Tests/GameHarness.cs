// Starts the game as the start does, for a test: the server stand-in in-process, a fresh data folder, the player
// reset and run fast, the start's scene and prefab declarations, the server address and data folder settings.
using System;
using System.IO;
using UnityEngine;

public sealed class GameHarness : IDisposable
{
	static bool declared;

	public readonly GameServer.Server Server;
	public readonly string DataFolder;

	/// <summary>A fresh player against a fresh server; tutorialDone leaves the "tutorial" flag file in the data folder.</summary>
	public GameHarness(bool tutorialDone = true)
	{
		Server = new GameServer.Server();
		Server.Start();
		DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Program.Configure("http://127.0.0.1:" + Server.Port, DataFolder);
		if (tutorialDone)
		{
			Directory.CreateDirectory(Path.Combine(DataFolder, "cache"));
			File.WriteAllText(Path.Combine(DataFolder, "cache", "tutorial"), "");
		}
		if (!declared)
		{
			Scenes.Declare();
			declared = true;
		}
		Player.Fast = true;
		Player.Reset();
	}

	/// <summary>A fresh player in fast mode on a fresh data folder, without the server or the start's settings.</summary>
	public static void FreshPlayer()
	{
		Player.DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Player.DataFolder);
		Player.Fast = true;
		Player.Reset();
	}

	/// <summary>The server's account of the guest id the game keeps (the server also holds the Facebook friend's).</summary>
	public GameServer.Account Account
	{
		get { return Server.FindAccount(guestId: EncryptedPlayerPrefs.GetString(UserData.LOCAL_GUEST_ID, "")); }
	}

	/// <summary>A returning player: the account on the server, as guest G10000001, and its guest id kept on the device.</summary>
	public GameServer.Account Store(GameServer.Account account)
	{
		account.GuestId = "G10000001";
		Server.Accounts.Add(account);
		EncryptedPlayerPrefs.SetString(UserData.LOCAL_GUEST_ID, account.GuestId);
		return account;
	}

	public void Load(string scene)
	{
		Player.LoadScene(scene);
	}

	/// <summary>Runs frames until done holds, for at most maxSeconds of game time.</summary>
	public bool RunUntil(Func<bool> done, float maxSeconds = 120f)
	{
		return Player.RunUntil(done, maxSeconds);
	}

	/// <summary>From Splash to Main on the game room with its race, as the account the test set up logs in.</summary>
	public RootMain OpenGameRoom()
	{
		Load("Splash");
		Xunit.Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(RootMain)) is RootMain main
			&& main.GetActiveMainFrame() is FrameMainGameRoom && RootData.instance.m_CurrentRaceData != null), "no game room");
		return (RootMain)RootData.instance.m_RootView;
	}

	/// <summary>From Splash to Main on the game room with the package offer that opens there.</summary>
	public void OpenGameRoomOnTheOffer()
	{
		Load("Splash");
		FrameBase offer = null;
		Xunit.Assert.True(RunUntil(() => (offer = Find<FrameModalProductPackage>("RootMain/FrameModalProductPackage(Clone)")) != null
			&& offer.IsActive()), "Main did not open");
	}

	/// <summary>From Splash to Main on the game room, the package offer that opens there closed.</summary>
	public RootMain OpenGameRoomOfferClosed()
	{
		OpenGameRoomOnTheOffer();
		Player.Send("RootMain/FrameModalProductPackage(Clone)", "OnClickClose");
		Player.Run(1f);
		return (RootMain)RootData.instance.m_RootView;
	}

	/// <summary>The component T of the object at path ("Root/a/b"), or null.</summary>
	public static T Find<T>(string path) where T : Component
	{
		GameObject go = Player.FindPath(path);
		return ReferenceEquals(go, null) ? null : go.GetComponent<T>();
	}

	/// <summary>The text of the label at path, or null where there is none.</summary>
	public static string Label(string path)
	{
		UILabel label = Find<UILabel>(path);
		return ReferenceEquals(label, null) ? null : label.text;
	}

	public void Dispose()
	{
		Player.Reset();
		Server.Dispose();
		try { Directory.Delete(DataFolder, true); } catch (Exception) { }
	}
}
