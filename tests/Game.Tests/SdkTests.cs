/*
 * Exercises the SDK glue by capturing every log message. Platform Java calls show up as log lines
 * with the UnityPlayer activity prefix. Platform answers are simulated with SendMessage to the
 * object named Main. Most tests build Main with Lua started and add the components under test.
 * They then check log lines, static SDK state, time scale and quit requests. Dispose puts back the
 * statics that tests change, so each test starts from the same run mode, platform and counters.
 */
using System;
using System.Collections.Generic;
using Com.SDK;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests : IDisposable
    {
        /// <summary>
        /// A call on the Android activity is logged as this prefix followed by the method name and
        /// "()", for example the prefix plus "FNSDKInit()".
        /// </summary>
        private const string Activity = "AndroidJava: com.unity3d.player.UnityPlayer.currentActivity.";
        private readonly List<string> log = new List<string>();
        /// <summary>
        /// Holds only LogType.Exception messages. Tests assert it stays empty to show the callbacks
        /// raised nothing.
        /// </summary>
        private readonly List<string> exceptions = new List<string>();

        public SdkTests()
        {
            // xUnit builds a new instance per test, so each test subscribes its own handler, and
            // Dispose removes it so it stops collecting after the test.
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            // These statics outlive the test instance, so they are reset here rather than left to
            // the next test.
            AppStart.RunMode = 0;
            QuitUtils.isCheckQuite = false;
            OutLog.exceptCount = 0;
            SDKConst.isSurportPlatformExitDialog = true;
            Application.SetSetting("platform", "Android");
            Engine.Reset();
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
            if (type == LogType.Exception) exceptions.Add(condition);
        }

        /// <summary>The script object with Lua started as Main.StartLuaScript starts it.</summary>
        private static GameObject MainObject()
        {
            // The reset comes before the new object is created so GameObject.Find("Main") in
            // Platform finds this object and not one from an earlier test.
            TestEnv.Reset();
            GameObject main = new GameObject("Main");
            main.AddComponent<LuaManager>().InitStart();
            return main;
        }

        /// <summary>The platform answers by messaging the scene object by name.</summary>
        private static void Platform(string method, string arg)
        {
            // SendMessage calls the named method on every component of Main, so the answer reaches
            // whichever of SDKCallback, Main or LuaManager the test added.
            GameObject.Find("Main").SendMessage(method, arg);
        }

        /// <summary>Main.InitSDK as OnCheckUpdateOver runs it, after Lua has started.</summary>
        private static void InitSDK(GameObject main)
        {
            main.AddComponent<global::Main>();
            main.SendMessage("InitSDK");
        }

        [Fact]
        public void Fengniao_mode_starts_the_sdk_and_its_answers_reach_state_and_SDKProxy()
        {
            // isFNSDKInit is cleared so the test can see the success answer below set it.
            AppStart.RunMode = 2;
            SDKManager.isFNSDKInit = false;
            InitSDK(MainObject());
            Assert.Contains(Activity + "FNSDKInit()", log);
            Assert.Contains(Activity + "SDKAutoUpdate()", log);

            // Time scale is set to 0 to show the init success answer puts it back to 1.
            Time.timeScale = 0;
            // Pipe-separated fields read by position: platform id, tag, device id, brand, phone
            // type and two channels, as the checks below map them.
            Platform("FnSdkInitSuccess", "7|tag|dev|brand|type|ch1|ch2");
            Assert.True(SDKManager.isFNSDKInit);
            Assert.Equal(7, SDKManager.fnPlatformId);
            Assert.Equal("tag", SDKManager.fnPlatformTag);
            Assert.Equal(new[] { "dev", "brand", "type" }, new[] { PhoneUtil.deviceID, PhoneUtil.phoneBrand, PhoneUtil.phoneType });
            Assert.Equal(new[] { "ch1", "ch2" }, new[] { SDKManager.syChannel, SDKManager.fnChannel });
            Assert.Equal(1f, Time.timeScale);

            // Takes "key=flag": here key 3 drives isSurportShowBBS, with 0 turning it off and 1
            // turning it on.
            Platform("ReceiveFuncSupport", "3=0");
            Assert.False(SDKConst.isSurportShowBBS);
            Platform("ReceiveFuncSupport", "3=1");
            Assert.True(SDKConst.isSurportShowBBS);

            // LoginComplete sets the flag and forwards its three fields to the Lua SDKProxy, which
            // logs them tab-separated.
            Platform("LoginComplete", "a|b|c");
            Assert.True(SDKManager.isLoginComplete);
            Assert.Contains("SDKProxy.LoginComplete\ta\tb\tc", log);
            Assert.Empty(exceptions);
        }

        [Theory]
        [InlineData(0, "SDKAutoUpdate")]
        [InlineData(1, "SDKActivityOpenLog,SDKAutoUpdate")]
        public void Other_run_modes_call_only_their_platform_steps(int runMode, string calls)
        {
            AppStart.RunMode = runMode;
            InitSDK(MainObject());
            // Each activity line loses the prefix and its trailing parentheses before the ordered
            // comparison, so "…currentActivity.SDKAutoUpdate()" becomes "SDKAutoUpdate".
            Assert.Equal(calls.Split(','), log.FindAll(l => l.StartsWith(Activity)).ConvertAll(l => l.Substring(Activity.Length).TrimEnd('(', ')')));
        }

        [Fact]
        public void Off_android_the_platform_is_not_called()
        {
            // With the platform set to IPhonePlayer, even run mode 2 with the FN SDK uninitialised
            // must log no line starting with "AndroidJava".
            Application.SetSetting("platform", "IPhonePlayer");
            AppStart.RunMode = 2;
            SDKManager.isFNSDKInit = false;
            InitSDK(MainObject());
            Assert.DoesNotContain(log, l => l.StartsWith("AndroidJava"));
        }

        [Fact]
        public void ReceiveProcessInfo_scans_a_process_list_holding_a_cheat_tool()
        {
            Tables.Load();
            MainObject().AddComponent<SDKCallback>();
            // Pipe-separated fields per line. The report must name 加速工具 but not 内存修改, so the entry
            // after the "splitline" line is not reported.
            string list = "1532|com.android.launcher3|launcher\n0|com.example.SpeedUp_Tool|加速\nsplitline\n0|com.x.memedit_demo|m";
            Platform("ReceiveProcessInfo", list);
            Assert.Equal(list, PhoneUtil.processInfo);
            string report = log.Find(l => l.Contains("cheat tool:"));
            Assert.Contains("加速工具", report);
            Assert.DoesNotContain("内存修改", report);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void A_fourth_init_failure_quits()
        {
            MainObject().AddComponent<SDKCallback>();
            // Three failures are tolerated. The fourth, on the same SDKCallback, must request the
            // quit.
            for (int i = 0; i < 3; i++)
            {
                Platform("FnSdkInitFailed", "e");
            }
            Assert.False(Engine.QuitRequested);
            Platform("FnSdkInitFailed", "e");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void Escape_asks_Lua_to_quit_once_Main_has_started_the_entry_script()
        {
            TestEnv.Reset();
            GameObject main = new GameObject("Main");
            main.AddComponent<QuitUtils>();
            // Main is disabled, so none of its frame methods run. Escape before StartLuaScript
            // must not reach Lua; after it, one tap must give exactly one EscapeQuit and stop
            // time.
            main.AddComponent<global::Main>().enabled = false;
            TestEnv.Frames(1);
            Input.TapKey(KeyCode.Escape);
            TestEnv.Frames(2);
            Assert.DoesNotContain("main.EscapeQuit", log);

            main.SendMessage("StartLuaScript");
            Input.TapKey(KeyCode.Escape);
            TestEnv.Frames(2);
            Assert.Single(log, "main.EscapeQuit");
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void Escape_in_fengniao_mode_opens_the_platform_exit_dialog_while_supported()
        {
            // In run mode 2 with the exit dialog supported, Escape opens the platform dialog
            // instead of asking Lua and leaves time running.
            GameObject main = MainObject();
            main.AddComponent<QuitUtils>();
            main.AddComponent<SDKCallback>();
            QuitUtils.isCheckQuite = true;
            AppStart.RunMode = 2;
            Input.TapKey(KeyCode.Escape);
            TestEnv.Frames(2);
            Assert.Contains(Activity + "showPlatformExitDialog()", log);
            Assert.DoesNotContain("main.EscapeQuit", log);
            Assert.Equal(1f, Time.timeScale);

            // Key 6 set to 0 marks the exit dialog unsupported, so the next Escape goes to Lua.
            Platform("ReceiveFuncSupport", "6=0");
            Input.TapKey(KeyCode.Escape);
            TestEnv.Frames(2);
            Assert.Contains("main.EscapeQuit", log);
        }

        [Fact]
        public void More_than_100_exceptions_stop_time_and_ask_Lua_for_an_error_quit()
        {
            GameObject main = MainObject();
            main.AddComponent<OutLog>();
            main.AddComponent<QuitUtils>();
            QuitUtils.isCheckQuite = true;
            // Zeroed so exactly 100 exceptions are counted before the first check.
            OutLog.exceptCount = 0;
            for (int i = 0; i < 100; i++)
            {
                Debug.LogException(new InvalidOperationException("e" + i));
            }
            TestEnv.Frames(1);
            Assert.DoesNotContain("main.ErrorQuit", log);

            // 100 exceptions are not enough; this 101st one trips the error quit. After that,
            // Escape must not ask for EscapeQuit, and time stays stopped.
            Debug.LogException(new InvalidOperationException("e100"));
            Input.TapKey(KeyCode.Escape);
            TestEnv.Frames(2);
            Assert.Contains("main.ErrorQuit", log);
            Assert.DoesNotContain("main.EscapeQuit", log);
            Assert.Equal(0f, Time.timeScale);
        }
    }
}
