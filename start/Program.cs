// The start: the host's part of the game (scenes, prefabs, settings), running the stand-in player from Splash.
// Settings: GAME_SERVER_URL or --server URL (the game server's root address, default http://127.0.0.1:5080),
// GAME_DATA_DIR or --data DIR (the data folder, default ~/.game-data), --scene NAME (the first scene, default Splash).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public const string DefaultServer = "http://127.0.0.1:5080";

	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		string scene = "Splash";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--server": server = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--scene": scene = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: Start [--server URL] [--data DIR] [--scene NAME]"); return 2;
			}
		}
		Configure(string.IsNullOrEmpty(server) ? DefaultServer : server,
			string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : data);
		Scenes.Declare();
		Player.Reset();
		Player.LoadScene(scene);
		Player.RunConsole(Console.In, Console.Out);
		return 0;
	}

	/// <summary>
	/// Points every address the game calls (the live and test servers and the address lookup) at the server at
	/// serverUrl, and the player's data (PlayerPrefs, cache files) at dataFolder.
	/// </summary>
	public static void Configure(string serverUrl, string dataFolder)
	{
		string root = serverUrl.TrimEnd('/') + "/vegas/";
		ServerProcess.SERVER_URL_LIVE = root;
		ServerProcess.SERVER_URL_TEST = root;
		ServerProcess.SERVER_URL_IP = root + "getIP.php?type=0";
		Directory.CreateDirectory(dataFolder);
		Player.DataFolder = dataFolder;
	}
}
