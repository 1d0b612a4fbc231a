using System;
using System.IO;
using System.Text;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

// The game's Crypt against what the server stand-in sends, and the server's state kept in its file (the startup
// through the server is in StartupTests).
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

	[Fact]
	public void AServerOnTheSameStateFileLogsInTheSameAccountWithItsGold()
	{
		string file = Path.Combine(Player.DataFolder, "server-state.json");
		Directory.CreateDirectory(Player.DataFolder);
		string guest;
		using (Server first = new Server(0, file))
		{
			guest = (string)JsonMapper.ToObject(first.Handle("connect", "{\"type\":\"0\",\"device_id\":\"d1\"}"))["data"]["gt_id"];
			string key = (string)JsonMapper.ToObject(first.Handle("connect", "{\"type\":\"5\",\"gt_id\":\"" + guest + "\"}"))["data"]["key"];
			JsonData mail = JsonMapper.ToObject(first.Handle("mailBox", "{\"type\":\"4\",\"key\":\"" + key + "\"}"))["data"][0];
			Assert.Equal(50000, (int)JsonMapper.ToObject(first.Handle("mailBox", "{\"type\":\"1\",\"key\":\"" + key + "\",\"data\":{\"idx\":" + mail["idx"] + "}}"))["data"]["addGold"]);
			first.Handle("roby", "{\"type\":2,\"key\":\"" + key + "\",\"data\":{\"gold\":50000,\"result\":150000,\"exp\":0,\"roomClass\":0,\"rankScore\":0}}");
		}

		using (Server second = new Server(0, file))
		{
			Assert.Equal(guest, (string)JsonMapper.ToObject(second.Handle("connect", "{\"type\":\"7\",\"data\":{\"device_id\":\"d1\"}}"))["data"]["gt_id"]);
			string key = (string)JsonMapper.ToObject(second.Handle("connect", "{\"type\":\"5\",\"gt_id\":\"" + guest + "\"}"))["data"]["key"];
			JsonData login = JsonMapper.ToObject(second.Handle("connect", "{\"type\":\"1\",\"key\":\"" + key + "\"}"))["data"];
			Assert.Equal(150000, (int)login["point"]);
			Assert.Equal(2, second.FindAccount(guestId: guest).Mails.Count);
		}
	}
}
