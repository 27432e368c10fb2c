// The start of the game without Unity: builds the scene, runs the frame loop on the main thread
// (about 30 frames a second) and takes typed commands on standard input, one a line, as Unity takes
// taps. `--debug` (or GAME_DEBUG=1) turns the developer console on.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        const double FrameTime = 1.0 / 30;

        public static int Main(string[] args)
        {
            bool debug = args.Contains("--debug") || Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";
            SceneBuilder.Build(debug);
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                lines.Enqueue("quit");
            }) { IsBackground = true }.Start();
            Console.WriteLine(Commands.Usage);

            Commands commands = new Commands(Console.Out);
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, resume = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                string command;
                while (now >= resume && lines.TryDequeue(out command))
                {
                    if (!commands.Execute(command))
                    {
                        Engine.Quit();
                        return 0;
                    }
                    resume = now + commands.Wait;
                }
                Engine.Frame((float)Math.Min(now - last, 0.25));
                last = now;
                double sleep = now + FrameTime - clock.Elapsed.TotalSeconds;
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
        }
    }
}
