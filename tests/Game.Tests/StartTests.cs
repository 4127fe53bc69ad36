/*
 * Checks game start-up end to end and how the login module handles network events. One test runs
 * Player.dll as a separate process, scripts it over standard input and checks its standard output
 * for the start-up steps in order. The other tests start Lua and LoginControl in-process, raise
 * NetEvent events through EventDispatcher and tick the timer heap until the expected Lua call is
 * logged. Dispose clears LoginControl's listeners, stops the socket heartbeat and restores the
 * World flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Com.Net;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : IDisposable
    {
        private readonly List<string> log = new List<string>();

        public StartTests()
        {
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            // LoginControl is a singleton, so without this its listeners would stay subscribed
            // into the next test.
            TestEnv.RemoveListenersOf(Singleton<LoginControl>.Instance);
            if (World.socket != null) World.CheckHert(false);
            World.isKick = false;
            World.isLogout = true;
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            lock (log) log.Add(condition);
        }

        private bool Logged(string line)
        {
            lock (log) return log.Contains(line);
        }

        private int Count(string line)
        {
            lock (log) return log.FindAll(l => l == line).Count;
        }

        /// <summary>Lua started as Main starts it, and the login module as Main.InitModule inits it.</summary>
        private static void StartLoginModule()
        {
            TestEnv.Reset();
            // The order is Lua first, then a main socket in World.socket, then the login module's
            // Init, so the events raised later find both in place.
            new GameObject("Main").AddComponent<LuaManager>().InitStart();
            World.socket = new NetSocket(SocketType.MainSocket);
            Singleton<LoginControl>.Instance.Init();
        }

        private bool TickUntil(string line, int ms = 3000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Ticks the timer heap every 10 ms until the line is logged or `ms` runs out, then
            // checks once more. Work queued on the heap runs only when it is ticked.
            while (!Logged(line) && watch.ElapsedMilliseconds < ms)
            {
                TimerHeap.Tick();
                Thread.Sleep(10);
            }
            return Logged(line);
        }

        [Fact]
        public void The_player_starts_the_game_and_hands_the_connection_to_the_login_script()
        {
            GameServer.Server server = TestEnv.Server;
            // The prefs directory is unique per test process. The account is saved there, then
            // in-process state is reset and the prefs reloaded, so only the file carries acct42 to
            // the player.
            string prefs = Path.Combine(Path.GetTempPath(), "game-start-" + Environment.ProcessId);
            Application.SetSetting("persistent_data_path", prefs);
            PlayerPrefs.Reload();
            Singleton<LoginModel>.Instance.account = "acct42";
            Singleton<LoginModel>.Instance.SaveSetting();
            TestEnv.Reset();
            PlayerPrefs.Reload();

            // The player gets the same persistent_data_path plus the fps and ping settings.
            // http_proxy sends HTTP traffic that honours the variable to the test server.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Player.dll main open_fps=true open_ping=true persistent_data_path=" + prefs);
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.Environment["http_proxy"] = "http://127.0.0.1:" + server.HttpPort;
            List<string> output = new List<string>();
            using (Process player = Process.Start(start))
            {
                // Output lines arrive on another thread, so the list is locked both here and in
                // `shown`.
                player.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
                player.BeginOutputReadLine();
                Func<string, bool> shown = text => { lock (output) return output.Exists(l => l.Contains(text)); };
                // Polls every 50 ms for up to 30 s, then checks the condition once more.
                Func<Func<bool>, bool> within = cond => { Stopwatch w = Stopwatch.StartNew(); while (!cond() && w.ElapsedMilliseconds < 30000) Thread.Sleep(50); return cond(); };

                Assert.True(within(() => shown("game start 21:develop mode")));
                player.StandardInput.WriteLine("wait 1");
                player.StandardInput.WriteLine("click List/StartButton");
                Assert.True(within(() => shown("LoginController.BeginLogin\tacct42")));
                // The debug overlay with its ping line, as the open_fps and open_ping settings ask.
                player.StandardInput.WriteLine("key K");
                player.StandardInput.WriteLine("wait 1");
                player.StandardInput.WriteLine("gui DEBUG FPS");
                player.StandardInput.WriteLine("wait 1.5");
                player.StandardInput.WriteLine("dump");
                Assert.True(within(() => shown("ping：127.0.0.1/")));
                player.StandardInput.WriteLine("quit");
                // The wait is bounded, so a player that ignores quit fails the test instead of
                // hanging it.
                Assert.True(player.WaitForExit(20000));
            }

            // The entry script, SDK init for the run mode, the connect, then the hand-off to Lua.
            string[] steps = { "main", "game start 21:develop mode", "game start:try connect to server", "网络已连接正在登录", "LoginController.BeginLogin\tacct42" };
            int at = -1;
            foreach (string step in steps)
            {
                // Each step must come strictly after the previous one. Steps longer than four
                // characters may match inside a line, but "main" must be a whole line. If the
                // connect line is at index 5, the next step must be past 5.
                int next = output.FindIndex(l => l == step || (step.Length > 4 && l.Contains(step)));
                Assert.True(next > at, step);
                at = next;
            }
        }

        [Fact]
        public void Main_Update_advances_the_server_tick_and_runs_socket_timers_and_the_sound_frame()
        {
            TestEnv.Reset();
            World.socket = new NetSocket(SocketType.MainSocket);
            SoundManager.Init();
            AudioSource music = GameObject.Find("Sound").transform.FindChild("music_source").GetComponent<AudioSource>();
            // Start fails without the scene's canvas (logged, as the engine does); Update still runs each frame.
            new GameObject("Main").AddComponent<global::Main>();
            TestEnv.Frames(1);
            bool ticked = false;
            // This timer must have fired after one step, which shows that Update ticks the heap.
            TimerHeap.AddTimer(0, 0, () => ticked = true);
            // With MusicVolume 0 and the source at 0.5, the sound frame run by Update must bring
            // the source down to 0.
            SoundManager.MusicVolume = 0;
            music.volume = 0.5f;
            ulong tick = World.serverTick;

            Engine.Step(0.05f);

            // A 0.05 s frame adds 50 to serverTick.
            Assert.Equal(tick + 50, World.serverTick);
            Assert.True(ticked);
            // 62.5 ms frames: the half milliseconds add up.
            Engine.Step(0.0625f);
            Engine.Step(0.0625f);
            // 50 + 62.5 + 62.5 = 175, so no half millisecond is lost between the two frames.
            Assert.Equal(tick + 175, World.serverTick);
            Assert.Equal(0f, music.volume);
            TestEnv.RemoveListenersOf(null);
        }

        [Fact]
        public void LoginControl_sends_each_link_outcome_to_the_login_script()
        {
            StartLoginModule();
            // A main-socket link success with true must reach RetryContentTimes 1 and clear
            // isLogout.
            EventDispatcher.TriggerEvent(NetEvent.NetLinkOk, true, SocketType.MainSocket);
            Assert.True(TickUntil("LoginController.RetryContentTimes\t1"));
            Assert.False(World.isLogout);

            // A main-socket failure with false goes to CannotConnet; with true it goes to
            // NetConnetFail.
            EventDispatcher.TriggerEvent(NetEvent.NetLinkFail, false, SocketType.MainSocket);
            Assert.True(TickUntil("LoginController.CannotConnet"));
            EventDispatcher.TriggerEvent(NetEvent.NetLinkFail, true, SocketType.MainSocket);
            Assert.True(TickUntil("LoginController.NetConnetFail"));

            // Cleared so older lines do not count. Neither a fight-socket failure nor a
            // main-socket failure while isKick is set may reach the script, hence the short 200 ms
            // wait.
            lock (log) log.Clear();
            EventDispatcher.TriggerEvent(NetEvent.NetLinkFail, false, SocketType.FightSocket);
            World.isKick = true;
            EventDispatcher.TriggerEvent(NetEvent.NetLinkFail, true, SocketType.MainSocket);
            Assert.False(TickUntil("LoginController.CannotConnet", 200));
            Assert.False(Logged("LoginController.NetConnetFail"));
        }

        [Fact]
        public void A_dropped_link_retries_with_notices_and_gives_up_when_the_tries_run_out()
        {
            StartLoginModule();
            // isLogout is false here, so the reconnect events are handled.
            World.isLogout = false;
            EventDispatcher.TriggerEvent(NetEvent.NetTryReconnect, SocketType.MainSocket);
            EventDispatcher.TriggerEvent(NetEvent.NetTryReconnect, SocketType.MainSocket);
            // Reconnect is raised twice, but the important notice must be logged only once.
            Assert.Equal(1, Count("[Important] 网络已断开，正在帮您重连中"));

            // The notify panel opens with this text while the socket reports it is reconnecting.
            Assert.True(TickUntil("main.OpenNotifyPanel\t网络已断开，正在帮您重连中:14"));
            Assert.True(World.socket.IsReconnecting());
            // tryTime is zeroed by reflection to use up the tries. The next attempt then gives up,
            // closes the panel and sets isLogout.
            typeof(LoginControl).GetField("tryTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Singleton<LoginControl>.Instance, 0);
            Assert.True(TickUntil("LoginController.RetryContentFalse"));
            Assert.True(Logged("main.CloseNotifyPanel"));
            Assert.True(World.isLogout);
        }
    }
}
