/*
 * Tests for the Lua bridge. Each fact starts a LuaManager as the game does, runs chunks written to
 * a temporary file, and checks results, logged lines and calls back into C#. A static handler
 * collects every logged message into one shared list; Start clears it, and Logged and the
 * assertions read it under the same lock. The facts check that every generated wrap is registered
 * and that delegates and Lua functions cross in both directions. They also check that bad calls
 * surface as Lua errors or logged lines while the VM keeps working.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LuaTests
    {
        private static readonly List<string> logs = new List<string>();

        static LuaTests()
        {
            // Registered once for the class and never removed, so it also sees the messages of
            // every later fact.
            Application.logMessageReceived += (msg, stack, type) => { lock (logs) logs.Add(msg); };
        }

        /// <summary>Starts Lua as Main.StartLuaScript does.</summary>
        private static LuaManager Start()
        {
            TestEnv.Reset();
            LuaManager lua = new GameObject("Main").AddComponent<LuaManager>();
            // Cleared before InitStart, so the entry script's own lines stay available to the
            // asserts.
            lock (logs) logs.Clear();
            lua.InitStart();
            return lua;
        }

        private static object[] Run(LuaManager lua, string code)
        {
            // One file per process, rewritten on each call: a chunk's globals persist in the VM,
            // but the file does not.
            string path = Path.Combine(Path.GetTempPath(), "lua-test-" + Environment.ProcessId + ".lua");
            File.WriteAllText(path, code);
            return lua.DoFile(path);
        }

        private static bool Logged(string line)
        {
            lock (logs) return logs.Contains(line);
        }

        [Fact]
        public void InitStart_runs_the_entry_script_and_registers_every_wrap()
        {
            // The Lua name of each wrap's class, read from a VM that holds that wrap alone.
            List<string> names = new List<string>();
            // Each wrap type in the global namespace is registered alone in a fresh VM. The global
            // it adds is walked down through first entries until a table with a raw '.name' field
            // gives the class's dotted Lua name.
            foreach (Type wrap in typeof(LuaBinder).Assembly.GetTypes().Where(t => t.Name.EndsWith("Wrap") && t.Namespace == null))
            {
                LuaState one = new LuaState();
                // Snapshot of the global keys before Register, passed in as ... so the newly added
                // key stands out.
                object[] before = one.DoString("local n = {} for k in pairs(_G) do n[k] = true end return n");
                wrap.GetMethod("Register").Invoke(null, new object[] { one });
                names.Add((string)one.DoString(@"local n = ...
                    for k, v in pairs(_G) do
                        if not n[k] then
                            while rawget(v, '.name') == nil do v = select(2, next(v)) end
                            return rawget(v, '.name')
                        end
                    end", "names", before[0])[0]);
                one.Dispose();
            }

            LuaManager lua = Start();

            Assert.True(Logged("main"));
            Assert.NotEmpty(names);
            foreach (string name in names)
            {
                // Each dotted name is followed from _G in the fully started VM, and its '.name'
                // must match, so every wrap must be reachable there.
                object[] r = Run(lua, "local c = _G for p in ('" + name + "'):gmatch('[^.]+') do c = c[p] end return c['.name']");
                Assert.Equal(name, r[0]);
            }
        }

        [Fact]
        public void A_chunk_reaches_statics_fields_methods_and_delegates()
        {
            LuaManager lua = Start();
            Sliper sliper = new GameObject("slip").AddComponent<Sliper>();

            // The first two bytes of '\5\0abc' are read as cmd 5, and Byte2Int('\1\2') reads
            // little-endian: 1 + 2 × 256 = 513. The coroutine checks that two GetMemoryStream
            // calls hand back the same object.
            object[] r = Run(lua, @"
                ServerTime.serverTime = 1234
                local d = Com.Net.NetData.New('\5\0abc', 0, 5)
                d.Length = 9
                function SetSlip(s) s.onSlipLeft = function() slips = (slips or 0) + 1 end return s.gameObject.name end
                return ServerTime.serverTime, d.cmd, d.Length, Com.Net.NetUtils.Byte2Int('\1\2', 0), coroutine.wrap(function() return rawequal(d:GetMemoryStream(), d:GetMemoryStream()) end)()");
            // ServerTime.serverTime comes back as a double and the other numbers as Lua integers;
            // in C# the field holds 1234u.
            Assert.Equal(new object[] { 1234.0, 5L, 9L, 513L, true }, r);
            Assert.Equal(1234u, ServerTime.serverTime);

            // Assigning the Lua function to onSlipLeft makes a C# delegate. Calling it twice from
            // C# runs the closure twice, leaving slips at 2.
            Assert.Equal(new object[] { "slip" }, lua.CallFunction("SetSlip", sliper));
            sliper.onSlipLeft();
            sliper.onSlipLeft();
            Assert.Equal(new object[] { 2L }, Run(lua, "return slips"));
        }

        [Fact]
        public void Send1_from_Lua_goes_on_the_main_link_while_the_fight_socket_is_not_connected()
        {
            LuaManager lua = Start();
            // Main is disabled so that its Update does not run; InitSocket is reached through
            // SendMessage and creates World.socket.
            global::Main main = lua.gameObject.AddComponent<global::Main>();
            main.enabled = false;
            main.gameObject.SendMessage("InitSocket");
            World.socket.StartConnect("127.0.0.1", TestEnv.Server.TcpPort);
            Assert.True(TestEnv.RunUntil(() => { Com.Net.NetManager.Instance.HandleSocket(); return World.socket.IsConnected(); }));
            // Frames with cmd 3107 are counted up front, so only the Lua send below can raise the
            // count.
            int seen = TestEnv.Server.Frames.Count(f => f.Cmd == 3107);

            Run(lua, @"local s = Com.Net.NetData.New('\5\0abc', 0, 5):GetMemoryStream()
                Com.Net.NetUtils.Send1(s, 3107)
                Com.Net.NetUtils.Send2(s, 3108)");
            // Send1 logs the error and still puts 3107 on the main link; Send2's 3108 never
            // reaches the server.
            Assert.True(Logged("[Error] fight socket is net connect! cmd=3107"));
            Assert.True(TestEnv.RunUntil(() => TestEnv.Server.Frames.Count(f => f.Cmd == 3107) > seen));
            Assert.DoesNotContain(TestEnv.Server.Frames, f => f.Cmd == 3108);
            World.socket.Close();
        }

        [Fact]
        public void CallFunction_passes_strings_numbers_and_objects()
        {
            LuaManager lua = Start();
            Com.Net.NetData data = new Com.Net.NetData(null, 0, 0);
            GameObject gone = new GameObject("gone");
            UnityEngine.Object.DestroyImmediate(gone);
            // Probe returns its argument count followed by the arguments, showing how each C#
            // value arrives.
            Run(lua, "function Probe(...) return select('#', ...), ... end");

            lua.CallFunction("LoginController.BeginLogin", "acct");
            lua.CallFunction("main.DebugServer", 3);
            // A string[] is itself an object[], so it becomes the whole argument array and the
            // function gets two strings.
            lua.CallFunction("SDKProxy.LocationChanged", "1.5|2.5".Split('|'));
            object[] r = lua.CallFunction("Probe", "s", 2, 0.5, true, data, gone);

            Assert.True(Logged("LoginController.BeginLogin\tacct"));
            Assert.True(Logged("main.DebugServer\t3"));
            Assert.True(Logged("SDKProxy.LocationChanged\t1.5\t2.5"));
            // The int arrives as integer 2 and the double stays 0.5. The NetData comes back as the
            // same object, and the destroyed GameObject as nil.
            Assert.Equal(new object[] { 6L, "s", 2L, 0.5, true, data, null }, r);
            lua.CallFunction("Network.NetMsg", data);
            Assert.True(Logged("Network.NetMsg\tCom.Net.NetData"));
        }

        [Fact]
        public void CallFunction_logs_a_missing_function_and_a_Lua_error_and_goes_on()
        {
            LuaManager lua = Start();
            Run(lua, "function Fail() error('fail here') end function Ok() return 1 end");

            // A missing function and a raised error both yield null plus a logged line; the VM
            // still answers Ok afterwards.
            Assert.Null(lua.CallFunction("LoginController.NoSuch"));
            Assert.Null(lua.CallFunction("Fail"));

            Assert.Contains(logs, l => l.Contains("lua function not found: LoginController.NoSuch"));
            Assert.Contains(logs, l => l.Contains("fail here"));
            Assert.Equal(new object[] { 1L }, lua.CallFunction("Ok"));
        }

        [Fact]
        public void Wrong_arguments_raise_a_Lua_error_that_pcall_catches()
        {
            LuaManager lua = Start();
            GameObject go = new GameObject("soldier");

            // Each pcall returns false and the wrap's message. Argument numbers count self, so the
            // number passed where AddSoldierGo wants a function is #6.
            Run(lua, @"function Check(go)
                local a, ea = pcall(Com.Data.TFilter.IsLegalText)
                local b, eb = pcall(Com.Net.NetData.New, 1)
                local c, ec = pcall(Com.Net.NetUtils.Send, 'x', 1)
                local m = csSoldierGoMgr.New()
                local d, ed = pcall(function() m:AddSoldierGo(go, 1, 2, 3, 4) end)
                m:RecordSoldierTickPos(go, 1, 2, 3, 0)
                m:AddSoldierGo(go, 1, 2, 3, function() error('callback fails') end)
                m:Start()
                local f, ef = pcall(m.OnFixUpdated, m)
                local e, ee = pcall(function() local n = Com.Net.NetData.New('\1\0', 0, 2); n.cmd = 3 end)
                return a, ea, b, eb, c, ec, d, ed, e, ee, f, ef, Com.Net.NetUtils.Byte2Int('\7\0', 0)
            end");
            // The error raised by the callback given to AddSoldierGo comes out of OnFixUpdated.
            // Byte2Int afterwards reads '\7\0' as 7, showing the VM still works.
            object[] r = lua.CallFunction("Check", go);

            Assert.Equal(false, r[0]);
            Assert.EndsWith("no overload for method takes '0' arguments", (string)r[1]);
            Assert.Equal(false, r[2]);
            Assert.EndsWith("invalid arguments to ctor method: Com.Net.NetData.New", (string)r[3]);
            Assert.Equal(false, r[4]);
            Assert.EndsWith("bad argument #1 (System.IO.MemoryStream expected, got string)", (string)r[5]);
            Assert.Equal(false, r[6]);
            Assert.EndsWith("bad argument #6 (function expected, got number)", (string)r[7]);
            Assert.Equal(false, r[8]);
            Assert.EndsWith("field or property cmd is read-only", (string)r[9]);
            Assert.Equal(false, r[10]);
            Assert.Contains("callback fails", (string)r[11]);
            Assert.Equal(7L, r[12]);
        }
    }
}
