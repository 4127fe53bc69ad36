/*
 * Tests for the game's network layer against the test server on 127.0.0.1. They cover connecting,
 * heartbeats and server time, frames split across reads, refused and dropped links, the send
 * counters, and NetUtils' wire encoding. Each socket fact builds World.socket through NewSocket
 * and pumps it with Run, which calls NetManager.HandleSocket once per frame until a condition
 * holds. Link events reach a static list through listeners added once for the class. The
 * constructor clears that list before each fact and Dispose closes the socket after it, so facts
 * share the listeners but not their events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using TcpListener = System.Net.Sockets.TcpListener;
using System.Text;
using System.Threading;
using Com.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's connection against the server stand-in on 127.0.0.1, the socket set up as
    /// Main.InitSocket does and driven as Main.Update does (NetManager.HandleSocket each frame).
    /// </summary>
    public class NetTests : IDisposable
    {
        // EventDispatcher has no typed remove, so these listeners stay for the run; tests clear the log.
        // (The socket type is compared, not named: MainSocket, ControlSocket and Room are one value.)
        private static readonly List<string> events = new List<string>();

        static NetTests()
        {
            // Each event becomes a short string: the bool argument, then whether the socket type
            // is MainSocket. So "ok False True" is a first link of the main socket.
            EventDispatcher.AddEventListener<bool, SocketType>(NetEvent.NetLinkOk, (r, t) => Record("ok " + r + " " + (t == SocketType.MainSocket)));
            EventDispatcher.AddEventListener<bool, SocketType>(NetEvent.NetLinkFail, (r, t) => Record("fail " + r + " " + (t == SocketType.MainSocket)));
            EventDispatcher.AddEventListener<SocketType>(NetEvent.NetTryReconnect, t => Record("reconnect " + (t == SocketType.MainSocket)));
            EventDispatcher.AddEventListener<NetSocket>(NetEvent.NetLinkOk1, s => Record("ok1 " + (s == World.socket)));
        }

        public NetTests()
        {
            // xUnit makes a new instance for each fact, so every fact starts with an empty event
            // list.
            lock (events) events.Clear();
        }

        public void Dispose()
        {
            // Closing here keeps one fact's socket from receiving during the next fact.
            if (World.socket != null) World.socket.Close();
        }

        private static void Record(string e)
        {
            lock (events) events.Add(e);
        }

        private static int Count(string e)
        {
            // Exact matches only, read under the same lock the listeners add under.
            lock (events) return events.Count(x => x == e);
        }

        private static NetSocket NewSocket()
        {
            // Reset first, then a fresh MainSocket wired to NetManager's status and data handlers
            // as the game wires it.
            TestEnv.Reset();
            World.socket = new NetSocket(SocketType.MainSocket);
            World.socket.SetStatusListener(NetManager.Instance.ReceiveNetStatus);
            World.socket.SetDataListenner(NetManager.Instance.ReceiveNetData);
            return World.socket;
        }

        private static bool Run(Func<bool> condition, int maxFrames = 100)
        {
            // HandleSocket runs before each check, so replies that have arrived are processed
            // before the condition is read; returns false once maxFrames run out.
            return TestEnv.RunUntil(() => { NetManager.Instance.HandleSocket(); return condition(); }, maxFrames);
        }

        private static NetSocket Connect(int port)
        {
            var socket = NewSocket();
            socket.StartConnect("127.0.0.1", port);
            Assert.True(Run(() => socket.IsConnected()));
            return socket;
        }

        [Fact]
        public void StartConnectReachesLinkOk()
        {
            Connect(TestEnv.Server.TcpPort);
            // NetLinkOk1 is raised with World.socket itself, and NetLinkOk as a first link rather
            // than a reconnect.
            Assert.True(Run(() => Count("ok1 True") == 1));
            Assert.Equal(1, Count("ok False True"));
            Assert.Equal(NetStatus.LinkOk, NetManager.Instance.status);
        }

        [Fact]
        public void HeartbeatRepliesSetDelayAverageAndServerTime()
        {
            var socket = Connect(TestEnv.Server.TcpPort);
            // Counters are read up front, so the changes below must come from this fact's
            // heartbeats.
            int answered = TestEnv.Server.HeartbeatCount;
            float replied = ServerTime.clientTime;
            // Frames of Update send a heartbeat at once (then each HERT_TIME) and read the reply.
            World.CheckHert(true);
            Assert.True(Run(() => ServerTime.clientTime != replied));
            Assert.True(TestEnv.Server.HeartbeatCount > answered);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The server time derived from the reply lies within the two seconds before now.
            Assert.InRange(ServerTime.GetServerTimeReal(), now - 2, now);
            // Each round trip's delay joins this list, which starts with the first one, so the
            // average can be recomputed at the end.
            var delays = new List<uint> { socket.delay };
            // Round trips of at least `wait` ms (a loopback reply is read by the next Update); from
            // five samples on, the smallest and the largest are left out of the average.
            World.CheckHert(false);
            foreach (int wait in new[] { 50, 10, 50, 400, 50 })
            {
                replied = ServerTime.clientTime;
                // HERT_TIME of frame time passes before each send, and each measured delay must
                // land between wait and 3000 ms.
                Engine.Step(World.HERT_TIME);
                socket.SendHeartbeat();
                Thread.Sleep(wait);
                Assert.True(Run(() => ServerTime.clientTime != replied));
                Assert.InRange(socket.delay, (uint)wait, 3000u);
                delays.Add(socket.delay);
            }
            // Enumerable.Sum has no uint overload, hence the long. For six samples of, say, 5, 50,
            // 10, 50, 400 and 50 ms, dropping 5 and 400 leaves 160 / 4 = 40.
            Assert.Equal((uint)((delays.Sum(d => (long)d) - delays.Min() - delays.Max()) / (delays.Count - 2)), socket.avgDelay);
        }

        [Fact]
        public void UnansweredHeartbeatsAskForReconnect()
        {
            var socket = Connect(TestEnv.Server.TcpPort);
            Engine.Step(World.HERT_TIME);
            // Replies are read only in Update, so these stay unanswered; the fifth finds four waiting.
            for (int i = 0; i < 4; i++) socket.SendHeartbeat();
            // No reconnect yet after four sends, exactly one after the fifth.
            Assert.Equal(0, Count("reconnect True"));
            socket.SendHeartbeat();
            Assert.Equal(1, Count("reconnect True"));
        }

        [Fact]
        public void SplitFrameReachesCallbackWhole()
        {
            Connect(TestEnv.Server.TcpPort);
            var bodies = new List<string>();
            int fired = 0;
            Action onCmd = () => fired++;
            // The command is watched two ways: a NetManager handler that decodes the body as
            // UTF-8, and a CmdEventDispatcher listener that counts calls. Both must see one whole
            // frame.
            NetManager.Instance.AddCmd(3001, d => bodies.Add(Encoding.UTF8.GetString(d.GetMemoryStream().ToArray())));
            CmdEventDispatcher.AddCmdListener(3001, onCmd);
            try
            {
                byte[] frame = GameServer.Server.Encode(3001, Encoding.UTF8.GetBytes("整帧到达"));
                // One byte of the length, then into the body, then the rest: three reads.
                TestEnv.Server.BroadcastRaw(frame.Take(1).ToArray());
                // Three frames of pumping with no condition give the partial bytes time to be
                // read.
                Run(() => false, 3);
                TestEnv.Server.BroadcastRaw(frame.Skip(1).Take(6).ToArray());
                Run(() => false, 3);
                // Seven bytes in, nothing has been delivered yet.
                Assert.Empty(bodies);
                TestEnv.Server.BroadcastRaw(frame.Skip(7).ToArray());
                Assert.True(Run(() => bodies.Count > 0));
                Assert.Equal(new[] { "整帧到达" }, bodies);
                Assert.Equal(1, fired);
            }
            finally
            {
                // Both registrations live on shared singletons beyond this fact, so they are
                // removed even when an assert fails.
                NetManager.Instance.RemoveCmd(3001);
                CmdEventDispatcher.RemoveCmdListener(3001, onCmd);
            }
        }

        [Fact]
        public void RefusedConnectFailsAfterRetryTime()
        {
            // Port 0 lets the system pick a free port; stopping the listener at once leaves a port
            // where connects are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            int tries = 0;
            // Attempts are counted with Interlocked, since their log lines can come from pool
            // threads.
            Application.LogCallback onLog = (msg, trace, type) => { if (msg.Contains("try connect to server")) Interlocked.Increment(ref tries); };
            Application.logMessageReceived += onLog;
            try
            {
                var socket = NewSocket();
                socket.StartConnect("127.0.0.1", port);
                // StartConnect keeps trying for 10 s of frame time, every 0.5 s; the failure comes
                // once that is used up and the last attempt has answered (on a pool thread).
                float elapsed = 0;
                // Each loop adds 0.25 s of frame time and sleeps 10 ms for attempts to answer; 400
                // loops cap the wait at 100 s of frame time.
                for (int frame = 0; Count("fail False True") == 0 && frame < 400; frame++)
                {
                    Engine.Step(0.25f);
                    NetManager.Instance.HandleSocket();
                    elapsed += 0.25f;
                    Thread.Sleep(10);
                }
                Assert.Equal(1, Count("fail False True"));
                Assert.True(elapsed >= 10f);
                // One attempt at once, then one each 0.5 s: at most 21.
                Assert.InRange(tries, 5, 21);
                // Once the link has failed, five more frames start no new attempt and raise no
                // second failure.
                int triesAtFail = tries;
                Run(() => false, 5);
                Assert.Equal(triesAtFail, tries);
                Assert.Equal(1, Count("fail False True"));
                Assert.Equal(NetStatus.LinkFail, NetManager.Instance.status);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void DroppedLinkAsksOnceForReconnect()
        {
            // Its own server, so that only this socket is dropped.
            var server = new GameServer.Server(0, 0) { Log = TextWriter.Null };
            // Started here and stopped in finally, whatever the asserts do.
            server.Start();
            try
            {
                var socket = Connect(server.TcpPort);
                World.CheckHert(true);
                // The drop must hit a live link, so the fact waits until the server counts the
                // connection.
                Assert.True(Run(() => server.ConnectionCount == 1));
                server.DropConnections();
                Assert.True(Run(() => Count("reconnect True") > 0));
                // Over 25 more frames with the link down, the request is not repeated and no
                // failure is raised.
                Run(() => false, 25);
                Assert.Equal(1, Count("reconnect True"));
                lock (events) Assert.DoesNotContain(events, e => e.StartsWith("fail"));
                // LoginControl's retry loop then calls Reconnect, which links as a reconnect.
                socket.Reconnect(5);
                // After Reconnect the link event carries true, and "ok True True" arrives once.
                Assert.True(Run(() => Count("ok True True") == 1));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AReplacedSocketsAbortedReadLeavesTheCurrentLinkUp()
        {
            var socket = Connect(TestEnv.Server.TcpPort);
            // A read still pending on a socket that was closed and replaced, as Connect replaces it.
            var old = new System.Net.Sockets.TcpClient();
            old.Connect(IPAddress.Loopback, TestEnv.Server.TcpPort);
            IAsyncResult read = old.Client.BeginReceive(new byte[1], 0, 1, System.Net.Sockets.SocketFlags.None, null, old.Client);
            old.Close();
            Assert.True(read.AsyncWaitHandle.WaitOne(2000));
            // OnReceive is private, so reflection hands the old read's result to the live socket;
            // the link must stay up and ask for no reconnect.
            typeof(NetSocket).GetMethod("OnReceive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(socket, new object[] { read });
            Assert.True(socket.IsConnected());
            Assert.Equal(0, Count("reconnect True"));
        }

        [Fact]
        public void NetUtilsSendArrivesAsWrittenAndIsCounted()
        {
            Connect(TestEnv.Server.TcpPort);
            int seen = TestEnv.Server.Frames.Count(f => f.Cmd == 2200);
            long sent = World.totalSendFlow;
            var bodies = new Dictionary<short, byte[]>();
            // Bodies with 100, 300 and 200 string characters go out as cmds 2100, 2300 and 2200,
            // each an int count followed by the string.
            foreach (int size in new[] { 100, 300, 200 })
            {
                var ms = new MemoryStream();
                NetUtils.WriteInt(ms, size);
                NetUtils.WriteString(ms, new string('x', size));
                bodies[(short)(2000 + size)] = ms.ToArray();
                NetUtils.Send(ms, (short)(2000 + size));
            }
            // Each send adds 4 bytes beyond its body to totalSendFlow.
            Assert.Equal(sent + bodies.Values.Sum(b => 4 + b.Length), World.totalSendFlow);
            // 2200 is sent last on the same connection, so once it reaches the server the two
            // earlier frames have too.
            Assert.True(TestEnv.RunUntil(() => TestEnv.Server.Frames.Count(f => f.Cmd == 2200) > seen));
            foreach (var sentBody in bodies)
            {
                // The last frame of each command carries exactly the bytes written.
                Assert.Equal(sentBody.Value, TestEnv.Server.Frames.Last(f => f.Cmd == sentBody.Key).Body);
            }
            // The send ranking lists the larger commands first.
            string stat = World.OutputFlowStat();
            int i300 = stat.IndexOf(" 2300 "), i200 = stat.IndexOf(" 2200 "), i100 = stat.IndexOf(" 2100 ");
            // stat is passed as the failure message, so a wrong order shows the whole ranking.
            Assert.True(stat.IndexOf("发送排行") < i300 && i300 < i200 && i200 < i100, stat);
        }

        [Fact]
        public void WireValuesReadBackThroughSplitBuffer()
        {
            // One value of each scalar type, a null string, then each list type with one list
            // given as null, written and read back in the same order.
            var ms = new MemoryStream();
            NetUtils.WriteByte(ms, -5);
            NetUtils.WriteUByte(ms, 250);
            NetUtils.WriteShort(ms, -30000);
            NetUtils.WriteUShort(ms, 65000);
            NetUtils.WriteInt(ms, -2000000000);
            NetUtils.WriteUInt(ms, 4000000000);
            NetUtils.WriteULong(ms, ulong.MaxValue - 1);
            NetUtils.WriteBool(ms, true);
            NetUtils.WriteString(ms, "网络 ok");
            NetUtils.WriteString(ms, null);
            NetUtils.writeLoopBool(ms, new List<bool> { true, false });
            NetUtils.WriteLoopUByte(ms, new List<byte> { 1, 255 });
            NetUtils.WriteLoopByte(ms, new List<sbyte> { -1, 7 });
            NetUtils.WriteLoopUShort(ms, new List<ushort> { 65535 });
            NetUtils.WriteLoopShort(ms, new List<short> { -2 });
            NetUtils.WriteLoopUInt(ms, null);
            NetUtils.WriteLoopInt(ms, new List<int> { int.MinValue });
            NetUtils.WriteLoopULong(ms, new List<ulong> { 9 });
            // Over 4096 bytes, so the receive buffer has to grow.
            NetUtils.WriteLoopString(ms, Enumerable.Repeat(new string('z', 100), 50).ToList());
            // Encode wraps the body and cmd 1234 into one frame, length first.
            byte[] frame = NetData.Encode(ms, 1234);

            var buffer = new ByteArray();
            // Only the first 3000 bytes arrive: NextShort reads the frame length, and Next reports
            // the frame as incomplete.
            buffer.AddBytes(frame, 3000);
            int length = buffer.NextShort();
            Assert.False(buffer.Next(length));
            buffer.AddBytes(frame.Skip(3000).ToArray(), frame.Length - 3000);
            // StartIndex is read before the successful Next and marks where the frame starts in
            // Bytes.
            int start = buffer.StartIndex;
            Assert.True(buffer.Next(length));
            var data = new NetData(buffer.Bytes, start, length);

            var r = data.GetMemoryStream();
            Assert.Equal(1234, data.cmd);
            Assert.Equal(-5, NetUtils.ReadByte(r));
            Assert.Equal(250, NetUtils.ReadUByte(r));
            Assert.Equal(-30000, NetUtils.ReadShort(r));
            Assert.Equal(65000, NetUtils.ReadUShort(r));
            Assert.Equal(-2000000000, NetUtils.ReadInt(r));
            Assert.Equal(4000000000u, NetUtils.ReadUInt(r));
            Assert.Equal(ulong.MaxValue - 1, NetUtils.ReadULong(r));
            Assert.True(NetUtils.ReadBool(r));
            Assert.Equal("网络 ok", NetUtils.ReadString(r));
            // The null string written earlier reads back as an empty string.
            Assert.Equal("", NetUtils.ReadString(r));
            var bools = new List<bool>(); NetUtils.ReadLoopBool(r, bools);
            var ubytes = new List<byte>(); NetUtils.ReadLoopUByte(r, ubytes);
            var sbytes = new List<sbyte>(); NetUtils.ReadLoopByte(r, sbytes);
            var ushorts = new List<ushort>(); NetUtils.ReadLoopUShort(r, ushorts);
            var shorts = new List<short>(); NetUtils.ReadLoopShort(r, shorts);
            var uints = new List<uint>(); NetUtils.ReadLoopUInt(r, uints);
            var ints = new List<int>(); NetUtils.ReadLoopInt(r, ints);
            var ulongs = new List<ulong>(); NetUtils.ReadLoopULong(r, ulongs);
            var strings = new List<string>(); NetUtils.ReadLoopString(r, strings);
            Assert.Equal(new[] { true, false }, bools);
            Assert.Equal(new byte[] { 1, 255 }, ubytes);
            Assert.Equal(new sbyte[] { -1, 7 }, sbytes);
            Assert.Equal(new ushort[] { 65535 }, ushorts);
            Assert.Equal(new short[] { -2 }, shorts);
            // The null uint list was written as an empty one.
            Assert.Empty(uints);
            Assert.Equal(new[] { int.MinValue }, ints);
            Assert.Equal(new ulong[] { 9 }, ulongs);
            Assert.Equal(50, strings.Count);
            Assert.Equal(new string('z', 100), strings[49]);
            // At the end a count reads as 0, an empty list.
            Assert.Equal(0, NetUtils.ReadShort(r));
        }

        [Fact]
        public void UpdateCustomerKeepsNewestTwenty()
        {
            World.customerDebugs.Clear();
            for (int i = 1; i <= 25; i++) World.UpdateCustomer("line" + i);
            Assert.Equal(20, World.customerDebugs.Count);
            Assert.StartsWith("line6\n", World.customerDebugsStr);
            Assert.EndsWith("line25\n", World.customerDebugsStr);
        }
    }
}
