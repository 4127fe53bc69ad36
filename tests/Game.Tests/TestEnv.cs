using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine stand-in is one global scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Test helper: a fresh scene, preferences in a temporary folder, and frames driven by hand.
    /// </summary>
    public static class TestEnv
    {
        public static readonly string PersistentPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        private static GameServer.Server server;

        /// <summary>
        /// The game server stand-in for this test run, started once; the web goes through it as
        /// the proxy, as a run sets http_proxy.
        /// </summary>
        public static GameServer.Server Server
        {
            get
            {
                if (server == null)
                {
                    server = new GameServer.Server(0, 0);
                    server.Start();
                    HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.HttpPort);
                }
                return server;
            }
        }

        /// <summary>Takes an object's listeners out of the game's event table, so other tests don't reach it.</summary>
        public static void RemoveListenersOf(object target)
        {
            IDictionary table = (IDictionary)typeof(EventDispatcher).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (table)
            {
                foreach (object key in new ArrayList(table.Keys))
                {
                    Delegate kept = null;
                    foreach (Delegate d in ((Delegate)table[key]).GetInvocationList())
                    {
                        if (d.Target != target) kept = Delegate.Combine(kept, d);
                    }
                    if (kept == null) table.Remove(key);
                    else table[key] = kept;
                }
            }
        }

        public static void Reset()
        {
            Application.SetSetting("persistent_data_path", PersistentPath);
            Engine.Reset();
        }

        /// <summary>Runs frames of the given length until the condition holds; false after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 300, float frameSeconds = 0.02f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Engine.Step(frameSeconds);
                System.Threading.Thread.Sleep((int)(frameSeconds * 1000));
            }
            return condition();
        }

        public static void Frames(int count, float frameSeconds = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step(frameSeconds);
            }
        }
    }
}
