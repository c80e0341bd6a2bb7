// Stand-in for the game's server: the command that starts it, e.g. dotnet run --project stubs/backend -- --port 8080 --key <32-character key>
using System;
using System.Threading;

namespace Backend
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 0;
			string key = null;
			for (int i = 0; i + 1 < args.Length; i += 2) {
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--key") key = args[i + 1];
			}
			BackendServer server = new BackendServer();
			port = server.Start(port, key);
			Console.WriteLine("backend on http://127.0.0.1:" + port + "/ ; GAME_WWW_HOSTS=api.game-backend.example=http://127.0.0.1:" + port + ",billing.game-backend.example=http://127.0.0.1:" + port);
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
