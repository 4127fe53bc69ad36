/*
 * Drives the FPS debug panel and the two camera controllers through the stub input and GUI.
 * Input.TapKey and SetTouch feed keys and fingers, GUI.Press and GUI.Fill act on controls by label
 * or field index, and GUI.Drawn lists what was drawn as lines such as "button [ ... ]". OpenFps
 * resets the static World state, adds FPS to a Main object and taps K to show the panel. The
 * camera Theories run each check with both components, so both must pan, pinch and stay inside the
 * map alike.
 */
using System.Collections.Generic;
using System.Threading;
using Com.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FpsCameraTests
    {
        /// <summary>The overlay on the script object, with the socket that Main.InitSocket makes, opened by K.</summary>
        private static GameObject OpenFps()
        {
            TestEnv.Reset();
            AppStart.IsFormalServer = false;
            World.isOpenPing = false;
            // The socket is new and is never connected here, which the panel later shows as 连接/延时
            // False.
            World.socket = new NetSocket(SocketType.MainSocket);
            GameObject main = new GameObject("Main");
            main.AddComponent<FPS>();
            TestEnv.Frames(1);
            Input.TapKey(KeyCode.K);
            TestEnv.Frames(2);
            return main;
        }

        private static string Area()
        {
            // Returns the first line starting "area [", or null when nothing like it was drawn.
            return GUI.Drawn.Find(d => d.StartsWith("area ["));
        }

        [Fact]
        public void FPS_toggles_on_K_and_shows_a_second_of_stats_then_clears_the_counters()
        {
            OpenFps();
            Assert.Contains("button [ DEBUG FPS ]", GUI.Drawn);
            World.isOpenPing = true;
            World.socket.destIp = "127.0.0.1";
            World.secondSendFlow = 2048;
            World.secondSendCount = 3;
            World.secondReceFlow = 512;
            World.secondReceCount = 2;
            GUI.Press("DEBUG FPS");

            // Waits until secondSendCount is zeroed, the point at which the panel has shown the
            // counters set above.
            Assert.True(TestEnv.RunUntil(() => World.secondSendCount == 0, 80));
            string text = Area();
            Assert.True(World.fps > 0);
            Assert.Contains("平均/当前帧数：" + (int)World.avgFps + "/" + (int)World.fps + "\n", text);
            Assert.Contains("ping：127.0.0.1/", text);
            Assert.Contains("连接/延时：False/", text);
            // 2048 bytes sent show as 2.00KB and 512 received show as 512B, each followed by its
            // count.
            Assert.Contains("每秒发送：2.00KB/3\n每秒接收：512B/2\n", text);
            Assert.Equal(0, World.secondSendFlow + World.secondReceFlow + World.secondReceCount);

            Input.TapKey(KeyCode.K);
            TestEnv.Frames(2);
            Assert.Empty(GUI.Drawn);
            // After K hides the panel, five fingers touching in one frame bring it back.
            for (int finger = 0; finger < 5; finger++)
            {
                Input.SetTouch(finger, TouchPhase.Began, new Vector2(100 * finger, 100));
            }
            TestEnv.Frames(1);
            Assert.Contains("button [ DEBUG FPS ]", GUI.Drawn);
        }

        [Fact]
        public void StatData_rows_have_a_value_under_each_title()
        {
            StatData data = new StatData();
            data.delay = 7;
            data.speed = 2.5f;
            List<string> title = new List<string>(StatData.GetTitle().Split('\t'));
            // Title and row are tab-separated, and each value sits at the index of its title, so
            // delay 7 gives "7" and speed 2.5 gives "2.5".
            string[] row = data.ToString().Split('\t');
            Assert.Equal(title.Count, row.Length);
            Assert.Equal("7", row[title.IndexOf("delay")]);
            Assert.Equal("2.5", row[title.IndexOf("speed")]);
        }

        [Fact]
        public void FPS_clears_the_prefs_and_the_customer_area()
        {
            OpenFps();
            PlayerPrefs.SetString("fps_test", "x");
            World.UpdateCustomer("reply 42");
            GUI.Press("清除缓存");
            GUI.Press("SERVER");
            TestEnv.Frames(1);
            Assert.False(PlayerPrefs.HasKey("fps_test"));
            Assert.Contains("reply 42\n", Area());

            GUI.Press("清除");
            TestEnv.Frames(1);
            Assert.Empty(World.customerDebugs);
            Assert.Equal("area []", Area());
        }

        [Fact]
        public void FPS_server_button_reaches_main_DebugServer()
        {
            GameObject main = OpenFps();
            // LuaManager is started on the panel's own object; pressing 加兵50 must then produce the
            // log line "main.DebugServer\t1".
            main.AddComponent<LuaFramework.LuaManager>().InitStart();
            List<string> logs = new List<string>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += log;
            try
            {
                GUI.Press("加兵50");
                TestEnv.Frames(1);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            Assert.Contains("main.DebugServer\t1", logs);
        }

        /// <summary>A MainCamera of size 5 at x, carrying the component, which is set up for the default 33.28 x 25.6 map.</summary>
        private static Camera MainCamera(string component, float x = 0)
        {
            TestEnv.Reset();
            GameObject go = new GameObject("MainCamera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(x, 0, -10);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographicSize = 5;
            // InputComponent gets no set-up call, so it must hold the same limits by default.
            // SceneBgComponent gets them through Init as map width and height, then the smallest
            // and largest orthographic size.
            if (component == "InputComponent")
            {
                go.AddComponent<InputComponent>();
            }
            else
            {
                go.AddComponent<SceneBgComponent>().Init(33.28f, 25.6f, 3.6f, 8.6f);
            }
            return cam;
        }

        /// <summary>One frame with a finger at each x (y 300), about 20 ms long in game and real time.</summary>
        private static void Touch(TouchPhase phase, params float[] xs)
        {
            for (int i = 0; i < xs.Length; i++)
            {
                Input.SetTouch(i, phase, new Vector2(xs[i], 300));
            }
            Engine.Step(0.02f);
            Thread.Sleep(20);
        }

        private static void AssertInsideMap(Camera cam)
        {
            Vector3 p = cam.transform.position;
            // The limits are half the map (16.64 by 12.8) less the view's half width (aspect times
            // size) and half height (size). With aspect 1.6 and size 5, x stays within ±8.64 and y
            // within ±7.8; the 1e-4 absorbs float rounding.
            Assert.InRange(p.x, -(16.64f - cam.aspect * cam.orthographicSize) - 1e-4f, 16.64f - cam.aspect * cam.orthographicSize + 1e-4f);
            Assert.InRange(p.y, -(12.8f - cam.orthographicSize) - 1e-4f, 12.8f - cam.orthographicSize + 1e-4f);
        }

        [Theory]
        [InlineData("InputComponent")]
        [InlineData("SceneBgComponent")]
        public void One_finger_drag_pans_the_other_way_and_coasts_inside_the_map(string component)
        {
            Camera cam = MainCamera(component);
            Touch(TouchPhase.Began, 600);
            // The finger moves 40 pixels left each frame, so the camera must move right, against
            // the drag, with y unchanged.
            Touch(TouchPhase.Moved, 560);
            Touch(TouchPhase.Moved, 520);
            Touch(TouchPhase.Moved, 480);
            Assert.True(cam.transform.position.x > 0.5f);
            Assert.Equal(0, cam.transform.position.y, 4);

            Touch(TouchPhase.Ended, 440);
            float released = cam.transform.position.x;
            // Thirty frames after release, the camera must have kept moving right and still be
            // inside the map.
            TestEnv.Frames(30);
            Assert.True(cam.transform.position.x > released);
            AssertInsideMap(cam);
        }

        [Theory]
        [InlineData("InputComponent")]
        [InlineData("SceneBgComponent")]
        public void Pinch_zooms_within_the_sizes_and_keeps_the_view_inside_the_map(string component)
        {
            Camera cam = MainCamera(component, 7);
            // The fingers start 200 apart. At 300 apart the view zooms in to between 3.6 and 4.9,
            // at 600 apart the size is pinned at 3.6, and at 20 apart it is pinned at 8.6.
            Touch(TouchPhase.Began, 500, 700);
            Touch(TouchPhase.Moved, 450, 750);
            Assert.InRange(cam.orthographicSize, 3.6f, 4.9f);
            Touch(TouchPhase.Moved, 300, 900);
            Assert.Equal(3.6f, cam.orthographicSize, 4);
            Touch(TouchPhase.Moved, 590, 610);
            Assert.Equal(8.6f, cam.orthographicSize, 4);
            // Starting from x 7, zooming out must pull the camera in: at aspect 1.6 and size 8.6
            // the half width is 13.76, leaving x at most 2.88.
            AssertInsideMap(cam);
        }

        [Theory]
        [InlineData("InputComponent")]
        [InlineData("SceneBgComponent")]
        public void Zoomed_out_on_a_screen_wider_than_the_map_the_view_stays_centred(string component)
        {
            // At size 8.6 the view is wider than the map once aspect passes 16.64 / 8.6, about
            // 1.93. The bounds in AssertInsideMap would then cross, so x must stay at 0.
            Application.SetSetting("screen_width", "1600");
            try
            {
                Camera cam = MainCamera(component);
                Touch(TouchPhase.Began, 100, 1100);
                Touch(TouchPhase.Moved, 590, 610);
                Assert.Equal(8.6f, cam.orthographicSize, 4);
                for (int i = 0; i < 3; i++)
                {
                    TestEnv.Frames(1);
                    Assert.Equal(0, cam.transform.position.x, 4);
                }
            }
            finally
            {
                // Set back to 1280 in finally so that later tests keep the usual width.
                Application.SetSetting("screen_width", "1280");
            }
        }

        [Fact]
        public void InputComponent_panel_fields_set_the_speeds_and_a_bad_entry_keeps_them()
        {
            InputComponent input = MainCamera("InputComponent").GetComponent<InputComponent>();
            // Field 0 holds the move speed and field 1 the size speed; 确定 applies them, and the
            // False button flips to True.
            GUI.Fill(0, "40");
            GUI.Fill(1, "10");
            GUI.Press("确定");
            GUI.Press("False");
            TestEnv.Frames(2);
            Assert.Equal(40, input.moveSpeed);
            Assert.Equal(10, input.sizeSpeed);
            Assert.Contains("button [True]", GUI.Drawn);

            // A non-numeric entry must leave the move speed at 40.
            GUI.Fill(0, "fast");
            GUI.Press("确定");
            TestEnv.Frames(1);
            Assert.Equal(40, input.moveSpeed);
        }
    }
}
