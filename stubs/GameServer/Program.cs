// Stand-in for the game's servers: command-line start of the TCP game server and HTTP endpoints.
using System;

namespace GameServer
{
    /// <summary>
    /// Takes each port from the last matching --tcp or --http argument, else its environment
    /// variable, else 10032 or 8080; a bad value exits with 2, and the server stops once standard
    /// input closes.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int tcpPort = PortSetting(args, "--tcp", "GAME_SERVER_TCP_PORT", 10032);
            int httpPort = PortSetting(args, "--http", "GAME_SERVER_HTTP_PORT", 8080);
            if (tcpPort < 0 || httpPort < 0)
            {
                Console.Error.WriteLine("usage: GameServer [--tcp PORT] [--http PORT]  (0 = any free port)");
                return 2;
            }
            var server = new Server(tcpPort, httpPort);
            server.Start();
            Console.WriteLine("game tcp listening on 127.0.0.1:" + server.TcpPort);
            Console.WriteLine("http listening on 127.0.0.1:" + server.HttpPort + " (use http_proxy=http://127.0.0.1:" + server.HttpPort + ")");
            Console.WriteLine("runs until standard input closes or the process is stopped (Ctrl+C)");
            while (Console.In.ReadLine() != null)
            {
            }
            server.Stop();
            Console.WriteLine("stopped");
            return 0;
        }

        /// <summary>The argument wins over the environment variable; -1 means not a valid port.</summary>
        private static int PortSetting(string[] args, string name, string envName, int fallback)
        {
            string text = Environment.GetEnvironmentVariable(envName);
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == name)
                {
                    text = args[i + 1];
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                return fallback;
            }
            int port;
            return int.TryParse(text, out port) && port >= 0 && port <= 65535 ? port : -1;
        }
    }
}
