// A plain stand-in of the game's web server (not a rebuilt one): started by itself as
// `dotnet run --project stubs/GameServer -- PORT [STATE_FILE]`, it answers the game's requests on 127.0.0.1:PORT and
// keeps its state in STATE_FILE (without one, in memory).
// Setting: GAME_JOIN_GOLD, the gold a new account starts with (default 100000; 50000000 is the Platinum class).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			using (Server server = new Server(port, args.Length > 1 ? args[1] : null))
			{
				string joinGold = Environment.GetEnvironmentVariable("GAME_JOIN_GOLD");
				if (!string.IsNullOrEmpty(joinGold)) server.JoinGold = long.Parse(joinGold);
				server.Start();
				Console.WriteLine("GameServer stand-in listening at " + server.BaseUrl);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
