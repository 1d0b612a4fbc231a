using System;
using System.IO;
using System.Text;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

// The game's startup against the server stand-in, through ServerProcess, RootData and UserData as RootEntry runs them.
public class ServerTests : IDisposable
{
	readonly Server server = new Server();

	public ServerTests()
	{
		server.Start();
		ServerProcess.SERVER_URL_LIVE = ServerProcess.SERVER_URL_TEST = server.BaseUrl;
		ServerProcess.SERVER_URL_IP = server.IpUrl;
		Player.DataFolder = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
		Player.Fast = true;
		Player.Reset();
	}

	public void Dispose()
	{
		server.Dispose();
	}

	static RootEntry StartEntry()
	{
		GameObject root = new GameObject("RootEntry");
		new GameObject("FrameModalAlert").AddComponent<FrameModalAlert>().transform.parent = root.transform;
		return root.AddComponent<RootEntry>();
	}

	[Fact]
	public void StartupJoinsAndLogsInAgainstTheServer()
	{
		StartEntry();
		Assert.True(Player.RunUntil(() => UserData.instance.mUserKey != "" && !RootData.instance.m_isServerLoginProcess, 120));

		Account account = server.FindAccount(guestId: UserData.instance.GuestId);
		Assert.NotNull(account);
		Assert.Equal(account.Key, UserData.instance.mUserKey);
		Assert.Equal(account.Gold, UserData.instance.mMoney);
		Assert.Equal(account.Tickets, UserData.instance.m_ticket);
		Assert.Equal(3, UserData.instance.m_listMailData.Count);
		Assert.NotNull(RootData.instance.GetNowRaceData());
	}

	[Fact]
	public void AnAccountTheServerDoesNotKnowShowsTheAlertAndWipesLocalData()
	{
		UserData.instance.GuestId = "G00000000";
		UILabel message = StartEntry().transform.FindChild("FrameModalAlert/contents/label_message").GetComponent<UILabel>();
		Assert.True(Player.RunUntil(() => message.text == StringTable.ALERT_NONE_ACCOUNT, 60));

		Assert.Equal("", UserData.instance.GuestId);
	}

	[Fact]
	public void CryptRoundTripsTheServersReply()
	{
		Account account = new Account { GuestId = "G1" };
		server.Accounts.Add(account);
		server.AddMail(account, 1, 10, "보상 \"gold\" + ü", "Vegas");
		account.Key = "K1";
		string reply = server.Handle("mailBox", "{\"type\":\"4\",\"key\":\"K1\"}");

		// The game's Crypt (the server links the same file, so the name alone is ambiguous here).
		dynamic crypt = Activator.CreateInstance(typeof(ServerProcess).Assembly.GetType("Crypt"), Server.SecureKey);
		string wire = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes((string)crypt.AESEncrypt256(reply)));
		Assert.Equal(reply, (string)crypt.AESDecrypt256(wire));
		Assert.Equal("보상 \"gold\" + ü", (string)JsonMapper.ToObject(reply)["data"][0]["message"]);
	}
}
