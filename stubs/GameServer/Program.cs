// Stand-in for the game server (a game server is not rebuilt): starts GameServer.Server on 127.0.0.1, port from the
// first argument, else GAME_SERVER_PORT, else 3000; runs until stopped (Ctrl+C or end of the process).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            string text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (string.IsNullOrEmpty(text))
            {
                port = 3000;
            }
            else if (!int.TryParse(text, out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("GameServer: bad port " + text);
                return 2;
            }
            Server server = new Server();
            server.Start(port);
            Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
