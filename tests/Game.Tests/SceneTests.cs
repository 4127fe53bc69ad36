/*
 * Drives the player's test scenes through the engine harness: each test resets the environment,
 * registers the player's scenes, loads one by name and steps a frame. It then works the scene with
 * simulated GUI fills and presses, mouse input and frame steps. The login test reads what the
 * shared test game server recorded. It counts frames by command number only past the count taken
 * before the scene loaded, so frames left by earlier tests are ignored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's test scenes, built as the player builds them.</summary>
    public class SceneTests
    {
        private static void Load(string scene)
        {
            // The reset comes first so state left by an earlier test does not leak in, and one
            // frame is stepped after loading so the scene has run once before the test acts on it.
            TestEnv.Reset();
            Player.Scenes.RegisterAll();
            Engine.LoadScene(scene);
            TestEnv.Frames(1);
        }

        private static List<GameServer.ReceivedFrame> FramesAfter(int seen, short cmd)
        {
            // Drops the first `seen` recorded frames and keeps those whose Cmd matches. For
            // example, with 10 frames already recorded and cmd 1000, only later frames with
            // command 1000 count.
            return TestEnv.Server.Frames.Skip(seen).Where(f => f.Cmd == cmd).ToList();
        }

        [Fact]
        public void TestLogin_connects_its_clients_logs_each_in_and_sends_the_battle_commands()
        {
            GameServer.Server server = TestEnv.Server;
            int seen = server.Frames.Count;
            Load("testlogin");
            // Fields 0 to 3 get the host, the server's TCP port, "3" and "500". With these, the
            // checks below expect three logins with the accounts 500, 501 and 502.
            GUI.Fill(0, "127.0.0.1");
            GUI.Fill(1, server.TcpPort.ToString());
            GUI.Fill(2, "3");
            GUI.Fill(3, "500");
            TestEnv.Frames(1);
            GUI.Press("连接 socket");
            Assert.True(TestEnv.RunUntil(() => FramesAfter(seen, 1000).Count == 3, 200));

            // Each command 1000 body starts with a string read by NetUtils.ReadString from a
            // read-only stream over the body.
            List<string> accounts = FramesAfter(seen, 1000).Select(f => NetUtils.ReadString(new MemoryStream(f.Body, 0, f.Body.Length, false, true))).ToList();
            // Sorted before comparing, so the order in which the clients logged in does not
            // matter.
            Assert.Equal(new[] { "500", "501", "502" }, accounts.OrderBy(a => a));
            // Three distinct connections show that each account came over its own socket.
            Assert.Equal(3, FramesAfter(seen, 1000).Select(f => f.Connection).Distinct().Count());

            foreach (string button in new[] { "开始游戏", "单人战斗", "多人战斗", "结束战斗" })
            {
                GUI.Press(button);
                TestEnv.Frames(1);
            }
            Assert.True(TestEnv.RunUntil(() => FramesAfter(seen, 9100).Count == 3, 100));
            Assert.Equal(3, FramesAfter(seen, 1002).Count);
            // Reads a ushort at byte offset 4 of each command 3100 body. With three clients, 203
            // and 103 must each appear three times.
            List<ushort> battleTypes = FramesAfter(seen, 3100).Select(f => System.BitConverter.ToUInt16(f.Body, 4)).ToList();
            Assert.Equal(3, battleTypes.Count(t => t == 203));
            Assert.Equal(3, battleTypes.Count(t => t == 103));
            Assert.Equal(5, FramesAfter(seen, 9100)[0].Body[0]);
            Assert.Contains(GUI.Drawn, d => d.StartsWith("area") && d.Contains("开始登录：502") && d.Contains("结束战斗"));

            // The connection count is taken before quitting, and at least three connections must
            // close after Engine.Quit.
            int open = server.ConnectionCount;
            GUI.Press("退出");
            TestEnv.Frames(1);
            Assert.True(Engine.QuitRequested);
            Engine.Quit();
            Assert.True(TestEnv.RunUntil(() => server.ConnectionCount <= open - 3, 100));
            // -1 is Unity's platform default, and it is restored so a frame rate set during this
            // scene does not carry into later tests.
            Application.targetFrameRate = -1;
        }

        [Fact]
        public void TestNavMesh_walks_to_the_point_clicked_on_the_ground()
        {
            Load("testnavmesh");
            Transform walker = GameObject.Find("Walker").transform;
            // Only x and y of this world point under screen point (960, 540) are compared, to one
            // decimal place.
            Vector3 clicked = Camera.main.ScreenToWorldPoint(new Vector3(960, 540, 0));

            Input.SetMouse(new Vector3(960, 540, 0), true);
            // Mouse down and up fall on separate 0.1 s frames. The 60 frames after them give the
            // walker 6 s of game time to arrive.
            TestEnv.Frames(1, 0.1f);
            Input.SetMouse(new Vector3(960, 540, 0), false);
            TestEnv.Frames(60, 0.1f);

            Assert.Equal(clicked.x, walker.position.x, 1);
            Assert.Equal(clicked.y, walker.position.y, 1);
        }

        [Fact]
        public void TestTriangle_lays_five_rows_of_five_each_centred_on_its_target()
        {
            Load("testtriangle");
            List<Transform> balls = Engine.SceneRoots().Where(g => g.name.StartsWith("cos")).Select(g => g.transform).ToList();

            Assert.Equal(25, balls.Count);
            // Rows are keyed by round(x + z) / 2 with integer division: a ball at x 3.2, z 0.9
            // sums to 4.1, rounds to 4 and gets key 2. Each row needs five balls whose x and z
            // both average to the key.
            foreach (IGrouping<int, Transform> row in balls.GroupBy(b => Mathf.RoundToInt(b.position.x + b.position.z) / 2))
            {
                Assert.Equal(5, row.Count());
                Assert.Equal(row.Key, row.Average(b => b.position.x), 3);
                Assert.Equal(row.Key, row.Average(b => b.position.z), 3);
            }
        }
    }
}
