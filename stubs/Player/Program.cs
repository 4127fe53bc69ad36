// Stand-in for the engine's host program: builds the named scene, runs frames and turns typed lines into input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Arguments of the form name=value become settings, and any other argument names the scene; a
    /// background thread queues typed lines, then quit when input ends. Each pass runs the queued
    /// lines whose wait is over, steps the engine by the real elapsed time, then sleeps toward
    /// targetFrameRate (30 if unset) unless a due line is queued.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// player [scene] [setting=value ...]: settings go to the engine (platform, data_path, ...)
        /// and to the run settings (run_mode, server_type, use_assetbundle, formal_server, open_fps, open_ping).
        /// </summary>
        public static int Main(string[] args)
        {
            string scene = "main";
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq > 0) Application.SetSetting(arg.Substring(0, eq).TrimStart('-'), arg.Substring(eq + 1));
                else scene = arg;
            }
            AppStart.RunMode = int.Parse(Application.GetSetting("run_mode", AppStart.RunMode.ToString()));
            AppStart.ServerType = int.Parse(Application.GetSetting("server_type", AppStart.ServerType.ToString()));
            AppStart.UseAssetbundle = bool.Parse(Application.GetSetting("use_assetbundle", AppStart.UseAssetbundle.ToString()));
            AppStart.IsFormalServer = bool.Parse(Application.GetSetting("formal_server", AppStart.IsFormalServer.ToString()));
            World.isOpenFps = bool.Parse(Application.GetSetting("open_fps", World.isOpenFps.ToString()));
            World.isOpenPing = bool.Parse(Application.GetSetting("open_ping", World.isOpenPing.ToString()));

            Scenes.RegisterAll();
            if (!Engine.HasScene(scene))
            {
                Console.Error.WriteLine("unknown scene " + scene + "; scenes: main, testlogin, testnavmesh, testtriangle");
                return 2;
            }

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            Engine.LoadScene(scene);
            Commands commands = new Commands();
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            double waitUntil = 0;
            while (!Engine.QuitRequested)
            {
                string line;
                while (!Engine.QuitRequested && clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out line))
                {
                    Console.WriteLine("> " + line);
                    // The wait counts from when the command has run, so a slow first command cannot swallow it.
                    waitUntil = commands.Run(line) + clock.Elapsed.TotalSeconds;
                }
                double now = clock.Elapsed.TotalSeconds;
                Engine.Step((float)(now - last));
                last = now;
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                double next = now + 1.0 / fps;
                while (clock.Elapsed.TotalSeconds < next && (lines.Count == 0 || clock.Elapsed.TotalSeconds < waitUntil))
                {
                    Thread.Sleep(5);
                }
            }
            Engine.Quit();
            return 0;
        }
    }
}
