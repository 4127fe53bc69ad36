/*
 * Tests for unit movement: MoveComponent stepped frame by frame from C# and from Lua, and
 * csSoldierGoMgr replaying a recorded path to later soldiers. Units are built as the game builds
 * them, a root with a "Soldier" skin and a "depthPos" marker under it. Frames are run through
 * TestEnv or Engine.Step. StartLua resets the scene, starts Lua as Main does and runs a chunk of
 * test functions, which the facts then call by name through CallFunction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MoveTests
    {
        /// <summary>A unit as the game builds it: root, skin "Soldier" and its "depthPos" marker.</summary>
        private static MoveComponent Unit(string name)
        {
            GameObject go = new GameObject(name);
            GameObject skin = new GameObject("Soldier");
            skin.transform.SetParent(go.transform, false);
            new GameObject("depthPos").transform.SetParent(skin.transform, false);
            // The component goes on the root, with the skin already in place under it.
            return go.AddComponent<MoveComponent>();
        }

        /// <summary>A fresh scene with Lua started as Main starts it, and the chunk run in it.</summary>
        internal static LuaManager StartLua(string code)
        {
            TestEnv.Reset();
            LuaManager lua = new GameObject("Main").AddComponent<LuaManager>();
            lua.InitStart();
            // The chunk goes through a per-process file and DoFile, so its functions become
            // globals in this VM.
            string path = Path.Combine(Path.GetTempPath(), "lua-move-" + Environment.ProcessId + ".lua");
            File.WriteAllText(path, code);
            lua.DoFile(path);
            return lua;
        }

        [Fact]
        public void MoveComponent_walks_its_nodes_by_the_arrival_time_raising_its_callbacks()
        {
            TestEnv.Reset();
            MoveComponent unit = Unit("Soldier1");
            List<string> got = new List<string>();
            unit.OnMoveStart = () => got.Add("start");
            unit.OnMove = () => got.Add("move");
            unit.OnMoveComplete = () => got.Add("complete");
            List<Vector3> nodes = new List<Vector3> { new Vector3(0, 0.5f, 0), new Vector3(0, 1, 0), new Vector3(0, 2, 0) };

            float begin = Time.realtimeSinceStartup;
            unit.Init(ref nodes, 30f);
            // OnMoveStart fires inside StartMove itself, before any frame runs.
            unit.StartMove();
            Assert.Equal(new[] { "start" }, got);
            Assert.True(TestEnv.RunUntil(() => got.Contains("complete"), 100));

            // The three-node walk took over 0.25 s of real time, its first frame callback was a
            // move, and the unit ends on the last node.
            Assert.True(Time.realtimeSinceStartup - begin > 0.25f);
            Assert.Equal("move", got[1]);
            Assert.Equal(new Vector3(0, 2, 0), unit.transform.position);
            // With depth on, the skin's local z at the last node works out to 2 × 0.886 × 2 =
            // 3.544.
            Assert.Equal(2 * 0.886f * 2, unit.transform.Find("Soldier").localPosition.z, 4);

            // Three more frames raise no second completion.
            TestEnv.Frames(3);
            Assert.Single(got.FindAll(s => s == "complete"));
        }

        [Fact]
        public void MoveComponent_past_its_arrival_time_takes_one_node_a_frame()
        {
            TestEnv.Reset();
            MoveComponent unit = Unit("Late");
            unit.depthEnabled = false;
            int completed = 0;
            unit.OnMoveComplete = () => completed++;
            List<Vector3> nodes = new List<Vector3> { new Vector3(5, 0, 0), new Vector3(9, 0, 0), new Vector3(9, 9, 0) };
            // An arrival time of -100 is already past, so each 0.02 s step lands exactly on the
            // next node: (5,0,0), (9,0,0), then (9,9,0).
            unit.Init(ref nodes, -100f);
            unit.StartMove();

            List<Vector3> seen = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                Engine.Step(0.02f);
                seen.Add(unit.transform.position);
            }
            Assert.Equal(nodes, seen);
            Assert.Equal(1, completed);

            // A disabled component gets no frames, so a new StartMove leaves the unit on its last
            // node.
            unit.enabled = false;
            unit.StartMove();
            TestEnv.Frames(3);
            Assert.Equal(new Vector3(9, 9, 0), unit.transform.position);
        }

        [Fact]
        public void MoveComponent_callbacks_set_through_its_wrap_fire_as_it_walks()
        {
            // Lua sets the three delegates and depthEnabled through MoveComponent's wrap, and
            // passes the C# node list straight to Init.
            LuaManager lua = StartLua(@"
                function Walk(unit, nodes)
                    seen = {}
                    unit.OnMoveStart = function() seen[#seen + 1] = 'start' end
                    unit.OnMove = function() seen[#seen + 1] = 'move' end
                    unit.OnMoveComplete = function() seen[#seen + 1] = 'complete' end
                    unit.depthEnabled = false
                    unit:Init(nodes, 0)
                    unit:StartMove()
                end
                function Seen() return table.concat(seen, ' ') end");
            MoveComponent unit = Unit("Soldier3");
            List<Vector3> nodes = new List<Vector3> { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 1, 0) };

            lua.CallFunction("Walk", unit, nodes);
            Assert.Equal("start", lua.CallFunction("Seen")[0]);
            TestEnv.Frames(2);
            // After two frames the unit stands on the second node.
            Assert.Equal(new Vector3(2, 0, 0), unit.transform.position);
            TestEnv.Frames(2);
            // In the frame that reaches the end, complete is recorded before that frame's move.
            Assert.Equal("start move move complete move", lua.CallFunction("Seen")[0]);
            Assert.Equal(new Vector3(3, 1, 0), unit.transform.position);
        }

        [Fact]
        public void csSoldierGoMgr_replays_the_first_soldiers_path_to_later_ones_then_calls_back()
        {
            // Every soldier here belongs to squad 3, 4, 1. March clears the manager and sets
            // arrived to 0. Record asks whether the squad has a first soldier before recording
            // this tick's position, and FixedTick advances one fixed step and returns the count of
            // arrived followers.
            LuaManager lua = StartLua(@"
                local mgr = csSoldierGoMgr.Instance
                function March() mgr:Reset() mgr:Start() arrived = 0 end
                function Record(go, tick) local first = mgr:IsFirstSoldierOfSquad(3, 4, 1) mgr:RecordSoldierTickPos(go, 3, 4, 1, tick) return first end
                function Follow(go) mgr:AddSoldierGo(go, 3, 4, 1, function() arrived = arrived + 1 end) end
                function FixedTick() mgr:OnFixUpdated() return arrived end");
            lua.CallFunction("March");
            GameObject first = new GameObject("First"), later = new GameObject("Later");
            List<object> firsts = new List<object>();
            for (int tick = 0; tick < 4; tick++)
            {
                first.transform.position = new Vector3(10 * tick, 100 + 50 * tick, 0);
                firsts.Add(lua.CallFunction("Record", first, tick)[0]);
            }
            // Only the call made before any record sees the soldier as first.
            Assert.Equal(new object[] { true, false, false, false }, firsts);

            lua.CallFunction("Follow", later);
            List<Vector3> path = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(0L, lua.CallFunction("FixedTick")[0]);
                path.Add(later.transform.position);
            }
            // The follower takes the positions of ticks 1 to 3, one per fixed step, with z equal
            // to y / 100 (150 gives 1.5); tick 0 is not replayed.
            Assert.Equal(new[] { new Vector3(10, 150, 1.5f), new Vector3(20, 200, 2f), new Vector3(30, 250, 2.5f) }, path);
            // The fourth step runs the callback once, and a fifth leaves the count at 1.
            Assert.Equal(1L, lua.CallFunction("FixedTick")[0]);
            Assert.Equal(1L, lua.CallFunction("FixedTick")[0]);
        }
    }
}
