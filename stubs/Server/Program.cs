// Stand-in for the game server: runs GameServer (TCP 23000, HTTP 80, or the ports given as
// arguments) until Ctrl+C or the process is stopped.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int tcpPort = args.Length > 0 ? int.Parse(args[0]) : 23000;
            int httpPort = args.Length > 1 ? int.Parse(args[1]) : 80;
            GameServer server = new GameServer(tcpPort, httpPort) { Verbose = true };
            server.Start();
            Console.WriteLine("game server stand-in: tcp 127.0.0.1:" + tcpPort + ", http port " + httpPort);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
        }
    }
}
