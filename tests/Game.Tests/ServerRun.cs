using System;
using System.Net;
using System.Net.Sockets;

namespace Game.Tests
{
    /// <summary>The game server stand-in, run in the test's process on a free port of this machine.</summary>
    public sealed class ServerRun : IDisposable
    {
        public GameServer.Server Server { get; } = new GameServer.Server();
        public int Port { get; }

        /// <summary>pollSeconds: how long a polling request waits for news (the setting's value when left out).</summary>
        public ServerRun(int pollSeconds = -1)
        {
            if (pollSeconds >= 0)
            {
                Server.PollWait = pollSeconds;
            }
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
