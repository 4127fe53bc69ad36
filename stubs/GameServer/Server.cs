// Stand-in for the game's servers: the TCP game server (frames of NetData.Encode) on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>One frame as it arrived: connection number (from 1, in accept order), cmd and body.</summary>
    public record ReceivedFrame(int Connection, short Cmd, byte[] Body);

    /// <summary>Game TCP port and HTTP port on 127.0.0.1 only; port 0 picks a free one, read back after Start.</summary>
    public partial class Server
    {
        public const short HeartbeatCmd = 1004;

        private class Connection
        {
            public int Id;
            public TcpClient Client;
            public int Heartbeats;
        }

        private TcpListener tcpListener;
        private TcpListener httpListener;
        private CancellationTokenSource stopSource;
        private CancellationToken stopToken;
        private int lastConnectionId;
        private int heartbeatCount;
        private readonly ConcurrentDictionary<int, Connection> connections = new ConcurrentDictionary<int, Connection>();

        public Server(int tcpPort = 0, int httpPort = 0)
        {
            TcpPort = tcpPort;
            HttpPort = httpPort;
        }

        public int TcpPort { get; private set; }

        public int HttpPort { get; private set; }

        /// <summary>Every frame received on any connection, heartbeats included, in arrival order.</summary>
        public ConcurrentQueue<ReceivedFrame> Frames { get; } = new ConcurrentQueue<ReceivedFrame>();

        /// <summary>1004 heartbeats answered so far.</summary>
        public int HeartbeatCount => Volatile.Read(ref heartbeatCount);

        public int ConnectionCount => connections.Count;

        /// <summary>Where log lines go; null means the console's current output.</summary>
        public TextWriter Log { get; set; }

        /// <summary>Binds both ports and returns once they listen; connections are served in the background.</summary>
        public void Start()
        {
            stopSource = new CancellationTokenSource();
            stopToken = stopSource.Token;
            tcpListener = new TcpListener(IPAddress.Loopback, TcpPort);
            httpListener = new TcpListener(IPAddress.Loopback, HttpPort);
            tcpListener.Start();
            try
            {
                httpListener.Start();
            }
            catch
            {
                tcpListener.Stop();
                throw;
            }
            TcpPort = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
            HttpPort = ((IPEndPoint)httpListener.LocalEndpoint).Port;
            Task.Run(() => AcceptLoop(tcpListener, HandleGameClient));
            Task.Run(() => AcceptLoop(httpListener, HandleHttpClient));
        }

        public void Stop()
        {
            if (stopSource != null)
            {
                stopSource.Cancel();
                tcpListener.Stop();
                httpListener.Stop();
                DropConnections();
                stopSource = null;
            }
        }

        /// <summary>Closes every open game connection at once, as a lost link would.</summary>
        public void DropConnections()
        {
            foreach (var conn in connections.Values)
            {
                conn.Client.Close();
            }
        }

        /// <summary>Sends one raw frame to every open game connection.</summary>
        public void Broadcast(short cmd, byte[] body)
        {
            byte[] frame = Encode(cmd, body ?? new byte[0]);
            foreach (var conn in connections.Values)
            {
                Send(conn, frame);
            }
        }

        /// <summary>Sends bytes as given (for example part of a frame) to every open game connection.</summary>
        public void BroadcastRaw(byte[] data)
        {
            foreach (var conn in connections.Values)
            {
                Send(conn, data);
            }
        }

        /// <summary>Length of cmd plus body (unsigned, 2 bytes), cmd (2 bytes), body; machine byte order.</summary>
        public static byte[] Encode(short cmd, byte[] body)
        {
            byte[] frame = new byte[4 + body.Length];
            BitConverter.GetBytes((ushort)(2 + body.Length)).CopyTo(frame, 0);
            BitConverter.GetBytes(cmd).CopyTo(frame, 2);
            body.CopyTo(frame, 4);
            return frame;
        }

        private void WriteLog(string line)
        {
            (Log ?? Console.Out).WriteLine(line);
        }

        private static async Task AcceptLoop(TcpListener listener, Func<TcpClient, Task> handle)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                // Runs to its first await here, so game connections are numbered in accept order.
                _ = handle(client);
            }
        }

        private static void Send(Connection conn, byte[] frame)
        {
            try
            {
                lock (conn)
                {
                    conn.Client.GetStream().Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // closed meanwhile; the read loop reports it
            }
        }

        private async Task HandleGameClient(TcpClient client)
        {
            var conn = new Connection { Id = Interlocked.Increment(ref lastConnectionId), Client = client };
            connections[conn.Id] = conn;
            WriteLog("conn " + conn.Id + " open");
            await Task.Yield();
            string reason = "closed by client";
            byte[] buffer = new byte[4096];
            int have = 0;
            try
            {
                var stream = client.GetStream();
                int n;
                while ((n = await stream.ReadAsync(buffer, have, buffer.Length - have)) > 0)
                {
                    have += n;
                    int pos = 0;
                    // A frame may be split over reads, and one read may hold several frames.
                    while (have - pos >= 2)
                    {
                        int length = BitConverter.ToUInt16(buffer, pos);
                        if (length < 2)
                        {
                            throw new InvalidDataException("bad frame length " + length);
                        }
                        if (have - pos < 2 + length)
                        {
                            break;
                        }
                        byte[] body = new byte[length - 2];
                        Array.Copy(buffer, pos + 4, body, 0, body.Length);
                        HandleFrame(conn, BitConverter.ToInt16(buffer, pos + 2), body);
                        pos += 2 + length;
                    }
                    Array.Copy(buffer, pos, buffer, 0, have - pos);
                    have -= pos;
                    if (have == buffer.Length)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                    }
                }
            }
            catch (Exception e)
            {
                reason = e is InvalidDataException ? e.Message : "dropped";
            }
            connections.TryRemove(conn.Id, out _);
            client.Close();
            WriteLog("conn " + conn.Id + " close (" + reason + ", heartbeats " + conn.Heartbeats + ")");
        }

        private void HandleFrame(Connection conn, short cmd, byte[] body)
        {
            Frames.Enqueue(new ReceivedFrame(conn.Id, cmd, body));
            if (cmd != HeartbeatCmd)
            {
                WriteLog("conn " + conn.Id + " cmd " + cmd + " len " + body.Length);
                return;
            }
            // NetBeartMsg_1004 reads one ulong with NetUtils.ReadULong (BitConverter order).
            ulong ms = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Send(conn, Encode(HeartbeatCmd, BitConverter.GetBytes(ms)));
            conn.Heartbeats++;
            Interlocked.Increment(ref heartbeatCount);
        }
    }
}
