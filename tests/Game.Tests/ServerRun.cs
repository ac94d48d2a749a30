using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Game.Tests
{
    /// <summary>The game server stand-in, run in the test's process on a free port of this machine.</summary>
    public sealed class ServerRun : IDisposable
    {
        public GameServer.Server Server { get; } = new GameServer.Server();
        public int Port { get; }

        static ServerRun()
        {
            // The test host keeps two pool threads waiting for the whole run, and each test that runs waits on one for
            // its player: that is the pool's minimum on a two-core machine, and past it the server's I/O would wait
            // (half a second and more) for the pool to add threads. The new minimum leaves a free thread a core above them.
            int workers, ports;
            ThreadPool.GetMinThreads(out workers, out ports);
            ThreadPool.SetMinThreads(workers + Environment.ProcessorCount + 2, ports);
        }

        /// <summary>pollSeconds: how long a polling request waits for news (the setting's value when left out).</summary>
        public ServerRun(int pollSeconds = -1)
        {
            // Below 0 the server keeps its own setting; 0 makes polls answer at once.
            if (pollSeconds >= 0)
            {
                Server.PollWait = pollSeconds;
            }
            // Port 0 lets the system pick a free port, which is released before the server binds
            // it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server.Start(Port);
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
