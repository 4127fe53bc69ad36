/*
 * Unit tests for the game's static helpers and stored settings. Most facts check worked examples
 * against MathUtils, StaticAPI, IsoUtils, StringUtils and the other utilities. The settings facts
 * start with TestEnv.Reset and write values through several classes. They then call
 * PlayerPrefs.Reload, alone or after Engine.Quit, so only what reached storage can come back.
 * Platform and log hooks that a fact changes are put back in a finally block, so later facts see
 * the defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HelperTests
    {
        [Fact]
        public void MathUtils_geometry_on_worked_examples()
        {
            // Right triangle with legs of 4: a point is inside when x + y < 4, so (1,1) with sum 2
            // is in and (3,3) with sum 6 is out. The eight-float overload takes the point, then
            // the three corners.
            Vector3 a = new Vector3(0, 0), b = new Vector3(4, 0), c = new Vector3(0, 4);
            Assert.True(MathUtils.IsInTriangle(new Vector3(1, 1), a, b, c));
            Assert.False(MathUtils.IsInTriangle(new Vector3(3, 3), a, b, c));
            Assert.True(MathUtils.IsInTriangle(1, 1, 0, 0, 4, 0, 0, 4));

            // The diagonals of a 2 by 2 square cross at (1,1), and the next pair are parallel at y
            // = 0 and y = 1. In the third pair, (1,0) ends one segment on the other, and touching
            // counts as meeting.
            Assert.True(MathUtils.IsIntersect(new Vector3(0, 0), new Vector3(2, 2), new Vector3(0, 2), new Vector3(2, 0)));
            Assert.False(MathUtils.IsIntersect(new Vector3(0, 0), new Vector3(2, 0), new Vector3(0, 1), new Vector3(2, 1)));
            Assert.True(MathUtils.IsIntersect(new Vector3(0, 0), new Vector3(2, 0), new Vector3(1, 0), new Vector3(1, 3)));
            // Collinear on one vertical line: apart they do not meet, overlapping they do.
            Assert.False(MathUtils.IsIntersect(new Vector3(0, 0), new Vector3(0, 1), new Vector3(0, 2), new Vector3(0, 3)));
            Assert.True(MathUtils.IsIntersect(new Vector3(0, 0), new Vector3(0, 2), new Vector3(0, 1), new Vector3(0, 3)));

            // A point on the edge at x = 2 counts as inside; 2.1 is just past it.
            Assert.True(MathUtils.CheckInRect(new Vector3(2, 0), 0, 0, 2, 1));
            Assert.False(MathUtils.CheckInRect(new Vector3(2.1f, 0), 0, 0, 2, 1));
            // Diff of two unsigned values gives a signed result, 3 - 5 = -2. Sin takes degrees:
            // sin 30° = 0.5, compared to 3 decimals.
            Assert.Equal(-2, MathUtils.Diff(3u, 5u));
            Assert.Equal(0.5f, MathUtils.Sin(30), 3);
        }

        [Fact]
        public void StaticAPI_turns_id_lists_into_bits_and_back()
        {
            // Id n sets bit n - 1, so ids 1 and 3 give 1 + 4 = 5, and reading 5 back lists the set
            // bits in ascending order.
            Assert.Equal(5, Game.StaticAPI.GetNumberByIdList(new List<uint> { 1, 3 }));
            Assert.Equal(new List<uint> { 1, 3 }, Game.StaticAPI.GetIdListByNumber(5));
            // Ids 2, 31 and 32 take bits 1, 30 and 31, so the highest id still survives the round
            // trip.
            List<uint> all = new List<uint> { 2, 31, 32 };
            Assert.Equal(all, Game.StaticAPI.GetIdListByNumber(Game.StaticAPI.GetNumberByIdList(all)));
            Assert.Empty(Game.StaticAPI.GetUintList());
        }

        [Fact]
        public void GameDefine_web_params_and_PhoneUtil_network_and_platform_calls()
        {
            // A null parameter table reads as an empty string rather than failing.
            GameDefine.webparams = null;
            Assert.Equal(string.Empty, GameDefine.GetWebParam(GameDefine.WEB_PARAM_UID));
            GameDefine.webparams = new Dictionary<string, string> { { GameDefine.WEB_PARAM_UID, "42" } };
            Assert.Equal("42", GameDefine.GetWebParam(GameDefine.WEB_PARAM_UID));

            // The engine's reachability setting picks the name GetNetWorkType stores in
            // PhoneUtil.nm: carrier data gives "3G", local area gives "WIFI".
            Application.SetSetting("reachability", "ReachableViaCarrierDataNetwork");
            PhoneUtil.GetNetWorkType();
            Assert.Equal("3G", PhoneUtil.nm);
            Application.SetSetting("reachability", "ReachableViaLocalAreaNetwork");
            PhoneUtil.GetNetWorkType();
            Assert.Equal("WIFI", PhoneUtil.nm);

            List<string> log = new List<string>();
            Application.LogCallback record = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                // Under the default Android platform, CopyTextToPhone shows up as a logged
                // AndroidJava call. StopTalk is made under WindowsPlayer, where no stopTalk call
                // is logged.
                PhoneUtil.CopyTextToPhone("invite");
                Application.SetSetting("platform", "WindowsPlayer");
                PhoneUtil.StopTalk();
            }
            finally
            {
                // The Android platform and the log hook are shared by later tests, so both are
                // restored even if a call throws.
                Application.SetSetting("platform", "Android");
                Application.logMessageReceived -= record;
            }
            Assert.Contains("AndroidJava: com.unity3d.player.UnityPlayer.currentActivity.CopyTextToPhone(invite)", log);
            Assert.DoesNotContain(log, l => l.Contains("stopTalk"));
        }

        [Fact]
        public void MathUtils_bits_set_reset_and_test()
        {
            // Bits count from 0: setting bit 2 of 1 gives 101b = 5, and clearing it gives 1 again.
            // BitTest returns 1 or 0 as an int, and an index of 40 leaves 5 as it was.
            Assert.Equal(5ul, MathUtils.BitSet(1, 2));
            Assert.Equal(1ul, MathUtils.BitReset(5, 2));
            Assert.Equal(1, MathUtils.BitTest(5, 2));
            Assert.Equal(0, MathUtils.BitTest(5, 1));
            Assert.Equal(5ul, MathUtils.BitSet(5, 40));
        }

        [Fact]
        public void IsoUtils_maps_ground_points_to_the_screen_and_back()
        {
            // The ground point (1,0,1) lands at screen (0,1,0), and screenToIso maps it back
            // exactly.
            Vector3 screen = IsoUtils.isoToScreen(new Vector3(1, 0, 1));
            Assert.Equal(new Vector3(0, 1, 0), screen);
            Assert.Equal(new Vector3(1, 0, 1), IsoUtils.screenToIso(screen));
            // The out variants round-trip as well: screen (2,3,0) to ground and back yields the
            // same vector.
            Vector3 iso, back;
            IsoUtils.screenToIsoOut(new Vector3(2, 3, 0), out iso);
            IsoUtils.isoToScreenOut(iso, out back);
            Assert.Equal(new Vector3(2, 3, 0), back);
            // Raising a point one unit in iso y moves its screen y by Y_CORRECT.
            Assert.Equal(IsoUtils.Y_CORRECT, IsoUtils.isoToScreen(new Vector3(0, 1, 0)).y, 4);
        }

        [Fact]
        public void Vector2Ext_angle_takes_its_sign_from_the_target()
        {
            // From (1,0), the signed angle is +90 toward (0,1) and -90 toward (0,-1). The Vector3
            // (1,-1,9) converts to the Vector2 (1,-1), dropping z, so the result is -45.
            Assert.Equal(90f, Vector2Ext.Angle(new Vector2(1, 0), new Vector2(0, 1)), 3);
            Assert.Equal(-90f, Vector2Ext.Angle(new Vector2(1, 0), new Vector2(0, -1)), 3);
            Assert.Equal(-45f, Vector2Ext.Angle(new Vector2(1, 0), new Vector3(1, -1, 9)), 3);
        }

        [Fact]
        public void StringUtils_ColorUtils_and_error_code_texts()
        {
            // The last argument is where the search starts: from 0 the '.' at index 1 is replaced,
            // from 2 the one at index 3.
            Assert.Equal("a-b.c", StringUtils.ReplaceFirst("a.b.c", ".", "-", 0));
            Assert.Equal("a.b-c", StringUtils.ReplaceFirst("a.b.c", ".", "-", 2));
            Assert.Equal("abXc", StringUtils.Insert("abc", "X", 2));
            // Substring takes a start and an end index, the end excluded: (2,4) gives "cd" and
            // (4,6) gives "ef".
            Assert.Equal("cd", StringUtils.Substring("abcdef", 2, 4));
            Assert.Equal("ef", StringUtils.Substring("abcdef", 4, 6));
            // An index past the end returns the character '0'.
            Assert.Equal('0', StringUtils.CharAtIndex("ab", 5));
            Assert.True(StringUtils.isEmpty(""));
            // GetColorStr wraps the text in the colour's hex tag followed by a closing [-].
            Assert.Equal("[89f64f]10[-]", ColorUtils.GetColorStr("10", ColorUtils.GREEN));
            // A known code's message holds its text and ends with the detail passed in; a code
            // with no text comes back as the code itself.
            Assert.Contains("加载配置失败", CodeConst.GetCodeShowMsg(CodeConst.C1000_LoadCfgFail, "timeout"));
            Assert.EndsWith("timeout", CodeConst.GetCodeShowMsg(CodeConst.C1000_LoadCfgFail, "timeout"));
            Assert.Equal("1205", CodeConst.GetCodeShowMsg("1205"));
        }

        [Fact]
        public void RandomUtils_stays_inside_its_bounds()
        {
            // Over 200 draws, the two-argument int form excludes its upper bound (3 to 5 from 3,
            // 6), and the one-argument form runs 0 to 3 for 4. The float form stays within 1 to 2.
            for (int i = 0; i < 200; i++)
            {
                int n = RandomUtils.GetRandomInt(3, 6);
                Assert.InRange(n, 3, 5);
                Assert.InRange(RandomUtils.GetRandomInt(4), 0, 3);
                Assert.InRange(RandomUtils.GetRandomFloat(1f, 2f), 1f, 2f);
            }
            // With the lower bound above the upper one, the second argument comes back.
            Assert.Equal(2, RandomUtils.GetRandomInt(5, 2));
        }

        [Fact]
        public void GameConfig_schedules_keep_the_first_time_of_a_step()
        {
            int key = 9001;
            GameConfig.AddSchedule(key);
            float first = GameConfig.GetSchedules()[key];
            // The sleep makes any newly recorded time differ, so equality shows the first time was
            // kept.
            System.Threading.Thread.Sleep(20);
            GameConfig.AddSchedule(key);
            Assert.Equal(first, GameConfig.GetSchedules()[key]);
        }

        [Fact]
        public void Sound_volume_and_percent_are_kept_apart()
        {
            TestEnv.Reset();
            // Any stored SoundVolume is dropped first, so the int read below sees only what these
            // setters write.
            PlayerPrefs.DeleteKey("SoundVolume");
            Setting.soundVolume = 0.5f;
            Setting.percent = 30;
            // The engine keeps one value a key, of the type last set.
            Assert.Equal(0, PlayerPrefs.GetInt("SoundVolume"));
            Assert.Equal(0.5f, Setting.soundVolume);
            Assert.Equal(30, Setting.percent);
        }

        [Fact]
        public void Settings_set_alone_are_saved_when_the_game_quits()
        {
            TestEnv.Reset();
            Setting.musicVolume = 0.125f;
            // Only Engine.Quit stands between the setter and Reload, so the value read back must
            // have been saved on quit.
            Engine.Quit();
            PlayerPrefs.Reload();
            Assert.Equal(0.125f, Setting.musicVolume);
        }

        [Fact]
        public void Settings_survive_a_restart_of_the_preferences()
        {
            TestEnv.Reset();
            // Each store is written through its own API: the Setting properties,
            // GameSettings.SaveSettings, SettingCfg.SaveSetting after one toggle of SOUND, and the
            // login account.
            Setting.musicVolume = 0.25f;
            Setting.guided = true;
            GameSettings.music_enable = false;
            GameSettings.sound_volume = 0.75f;
            GameSettings.SaveSettings();
            SettingCfg.LoadSetting();
            SettingCfg.SwitchState(SettingCfg.SOUND);
            SettingCfg.SaveSetting();
            Singleton<LoginModel>.Instance.account = "10086";
            Singleton<LoginModel>.Instance.SaveSetting();

            PlayerPrefs.Reload();
            GameSettings.InitSettings();
            // Sound is turned back on in memory before LoadSetting, so its false below can only
            // come from storage.
            SettingCfg.ResetState(SettingCfg.SOUND, true);
            SettingCfg.LoadSetting();

            Assert.Equal(0.25f, Setting.musicVolume);
            Assert.True(Setting.guided);
            Assert.False(GameSettings.music_enable);
            Assert.Equal(0.75f, GameSettings.sound_volume);
            Assert.False(SettingCfg.isOpenSound);
            // Music was never toggled, so it stays open.
            Assert.True(SettingCfg.isOpenMusic);
            Assert.Equal("10086", Singleton<LoginModel>.Instance.GetAccountCache());
        }
    }
}
