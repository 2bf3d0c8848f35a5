// Stand-in for the game server, started on its own: `dotnet run --project stubs/GameServer [port]`
// (default 8080) listens on 127.0.0.1 until the process is stopped.
using System;
using System.Threading;

namespace ServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			using (var server = new Server(port)) {
				server.Start();
				Console.WriteLine("GameServer stand-in listening on " + server.BaseUrl);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
