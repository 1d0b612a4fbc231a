// A plain stand-in of the game's web server (not a rebuilt one): started by itself as
// `dotnet run --project stubs/GameServer -- PORT`, it answers the game's requests on 127.0.0.1:PORT.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			using (Server server = new Server(port))
			{
				server.Start();
				Console.WriteLine("GameServer stand-in listening at " + server.BaseUrl);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
