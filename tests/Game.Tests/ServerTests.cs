using System;
using System.IO;
using System.Text;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

// The game's Crypt against what the server stand-in sends (the startup through the server is in StartupTests).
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
}
