/*
 * Keeps one TCP link to a game server: it connects asynchronously to a primary or bgp address,
 * reads two-byte length-prefixed packets on a socket thread into a locked queue, and writes
 * outgoing messages synchronously. Update must run each frame on the main thread. There it sends
 * heartbeats, counts down the retry budget, hands queued packets to the data listener, and retries
 * while attempts are under way. Heartbeat replies (command 1004) sync server time and feed a
 * trimmed average delay, which picks the address on a retry. Status changes reach the status
 * listener, and EventDispatcher raises NetLinkOk, NetTryReconnect and NetLinkFail.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Ping = System.Net.NetworkInformation.Ping;

namespace Com.Net
{
    public class NetSocket
    {
        /// <summary>
        /// Two-byte buffer for a length prefix; only ResetBodyBuffer reads into it, with a blocking
        /// Receive.
        /// </summary>
        private readonly byte[] headBuffer;
        private byte[] bodyBuffer;

        /// <summary>
        /// Body length of the packet being assembled; 0 means the next two bytes in byteArray are a
        /// length prefix. OnReceive keeps a nonzero value across reads when a body arrives split,
        /// so parsing resumes at the body.
        /// </summary>
        public int waitReceByte { set; get; }
        public int canReceByte { set; get; }
        /// <summary>
        /// Largest length prefix seen by ResetBodyBuffer.
        /// </summary>
        public int maxWaitReceByte { set; get; }

        public int maxCanReceByte { set; get; }

        /// <summary>
        /// Seconds since the last completed read; OnReceive resets it and CheckWaitTimeout adds
        /// frame time to it, reconnecting once it passes 3.5.
        /// </summary>
        public float waitReceTime { set; get; }

        /// <summary>
        /// Recent heartbeat round trips in milliseconds; ReceHeartbeat dequeues one before
        /// enqueueing when more than 30 are held, so it never exceeds 31 entries.
        /// </summary>
        private Queue<uint> delayQueue = new Queue<uint>(10);

        /// <summary>
        /// While true, Send drops messages. Connect and StopSend set it, and only a successful
        /// ConnectCallBack clears it.
        /// </summary>
        private bool isStopSend;

        /// <summary>
        /// Whether the last RetryConnect chose the bgp address.
        /// </summary>
        private bool isUseBgp;


        public int id { set; get; }
        public SocketType type { set; get; }

        /// <summary>
        /// 网络连接地址
        /// </summary>
        public string ip { set; get; }

        /// <summary>
        /// bgp备用地址
        /// </summary>
        public string bgpIp { set; get; }

        /// <summary>
        /// 当前连接的地址
        /// </summary>
        public string currIp { set; get; }

        /// <summary>
        /// 网络连接端口
        /// </summary>
        public int port { set; get; }

        /// <summary>
        /// bgp ip端口
        /// </summary>
        public int bgpPort { set; get; }

        /// <summary>
        /// 当前连接的端口
        /// </summary>
        public int currPort { set; get; }

        /// <summary>
        /// Text form of the first address that DNS returned in Connect.
        /// </summary>
        public string destIp { set; get; }
        /// <summary>
        /// Not assigned here; PingServer reads it on World.socket as a gate.
        /// </summary>
        public IPAddress address { set; get; }

        /// <summary>
        /// Single listeners set by SetDataListenner and SetStatusListener; status holds the last
        /// value passed to setNetStatus.
        /// </summary>
        NetDataCallback dataCallback;
        NetStatus status;
        NetStatusCallback statusCallback;
        TcpClient tcpClient;

        /// <summary>
        /// 是否断线重连 用于维持连接
        /// </summary>
        private bool isReconnect;
        /// <summary>
        /// 是否可以连接
        /// </summary>
        private bool canConnect;
        /// <summary>
        /// 多长时间连接一次
        /// </summary>
        private float tryConnectEachTime = 1;
        /// <summary>
        /// 距离下次连接 倒计时
        /// </summary>
        private float tryEachTime;
        /// <summary>
        /// 连接的次数
        /// </summary>
        private int tryConnectNum;

        /// <summary>
        /// 连接的总时间
        /// </summary>
        private float tryConnectMaxTime;

        /// <summary>
        /// 是否正在连接中
        /// </summary>
        private bool isConneting;
        /// <summary>
        /// First resolved address with the port, kept for log lines.
        /// </summary>
        public IPEndPoint iPEndPoint;

        /// <summary>
        /// 上次响应的时间
        /// </summary>
        private float lastReceiveTime;
        /// <summary>
        /// 上次发送的时间
        /// </summary>
        private float lastSendTime;

        /// <summary>
        /// 上次pingServer响应的时间
        /// </summary>
        private float lastReceivePingTime;
        /// <summary>
        /// 上次pingserver时间
        /// </summary>
        private float lastSendPingTime;


        private float lastShowTimeoutTime;

        /// <summary>
        /// sendCount counts heartbeats sent since the last reply and is reset by ReceHeartbeat and
        /// ClearHeartbeatCount. heartbeatCount counts all heartbeats sent and only lets delay and
        /// pingValue leave their defaults. pingCount is 1 while PingServer is waiting.
        /// </summary>
        private uint sendCount;
        private uint pingCount;
        private uint heartbeatCount;

        private int cmd;

        /// <summary>
        /// Built once in the constructor, so every BeginReceive reuses one delegate.
        /// </summary>
        private AsyncCallback onReceive;
        /// <summary>
        /// Error code filled in by EndReceive in OnReceive.
        /// </summary>
        private SocketError socketError;
        /// <summary>
        /// Offset in byteArray.Bytes where the current body starts, captured before Next moves past
        /// it.
        /// </summary>
        private int currentStartIndex;
        /// <summary>
        /// Outgoing packets for the BeginSend chain in trySendAnsy and sendNext; every access locks
        /// the list itself.
        /// </summary>
        private readonly LinkedList<byte[]> dataList = new LinkedList<byte[]>();
        /// <summary>
        /// Parsed packets: OnReceive fills it on a socket thread and Update drains it on the main
        /// thread, both under a lock on this queue.
        /// </summary>
        private Queue<NetData> netDatas = new Queue<NetData>();
        /// <summary>
        /// Received bytes awaiting parsing; only OnReceive and Close touch it, and Close replaces
        /// it.
        /// </summary>
        private ByteArray byteArray = new ByteArray();
        /// <summary>
        /// Each BeginReceive reads at most 2048 bytes into this array; OnReceive copies them into
        /// byteArray before the next read reuses it.
        /// </summary>
        private byte[] receiveBuffer = new byte[2048];

        /// <summary>
        /// Starts high so the first SendHeartbeat call passes the World.HERT_TIME check at once, as
        /// long as that interval is under 999 seconds.
        /// </summary>
        private float checkHeartTime = 999f;
        /// <summary>
        /// True while a BeginSend from the dataList chain is outstanding; trySendAnsy starts the
        /// chain only when this is false.
        /// </summary>
        private bool isAnsySending;
        private Ping ping;
        private PingReply pingReply;

        //所有数据流量
        public long msgSendCount { set; get; }
        public long msgReceCount { set; get; }
        public long msgSendErrorCount { set; get; }
        public long msgReceErrorCount { set; get; }

        public bool IsPrintCmd
        {
            get;
            set;
        }

        public bool checkHeart
        {
            get;
            set;
        }

        /// <summary>
        /// The default retry budget is 2 seconds; StartConnect and Reconnect replace it before
        /// connecting.
        /// </summary>
        public NetSocket(SocketType type)
        {
            this.type = type;
            headBuffer = new byte[2];
            tryConnectMaxTime = 2f;
            onReceive = OnReceive;
        }

        /// <summary>
        /// With no heartbeat unanswered, this is the last round trip, or 33 before any heartbeat.
        /// With one unanswered, it is the time since that heartbeat went out and keeps growing.
        /// Example: sent at 10.00 s and answered at 10.08 s gives 80; if still unanswered at 10.50
        /// s it reads 500.
        /// </summary>
        public uint delay
        {
            get
            {
                if (sendCount == 0)
                {
                    if (heartbeatCount < 1)
                    {
                        return 33;//默认延时33ms
                    }

                    return (uint)((lastReceiveTime - lastSendTime) * 1000);
                }

                return (uint)((Time.realtimeSinceStartup - lastSendTime) * 1000);
            }
        }

        /// <summary>
        /// Trimmed mean set by ReceHeartbeat from delayQueue; RetryConnect compares it with
        /// GmCfg.bgpDelay to pick the address.
        /// </summary>
        public uint avgDelay
        { get; set; }

        /// <summary>
        /// Same scheme as delay, using PingServer's timestamps. It is 1 before any heartbeat, the
        /// last ping round trip when none is pending, and otherwise the time since the pending ping
        /// started.
        /// </summary>
        public uint pingValue
        {
            get
            {
                if (pingCount == 0)
                {
                    if (heartbeatCount < 1)
                    {
                        return 1;//默认延时1ms
                    }

                    return (uint)((lastReceivePingTime - lastSendPingTime) * 1000);
                }

                return (uint)((Time.realtimeSinceStartup - lastSendPingTime) * 1000);
            }
        }

        /// <summary>
        /// Fresh connect: a 10 second budget with a retry every 0.5 s, and the first attempt starts
        /// now on the primary address. Update must then run each frame for retries to happen.
        /// </summary>
        public void StartConnect(string ip, int port, string bgpIp = "", int bgpPort = 0)
        {
            this.ip = ip;
            this.port = port;
            this.bgpIp = bgpIp;
            this.bgpPort = bgpPort;
            this.canConnect = true;
            this.isUseBgp = false;
            this.tryConnectMaxTime = 10;
            this.tryConnectEachTime = 0.5f;
            this.Connect(ip, port);
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        /// <param name="tryTime">在尝试时间内不断连接</param>
        public void Reconnect(float tryTime)
        {
            // Queued outgoing packets from the old link are dropped. tryEachTime is zeroed so
            // RetryConnect connects at once; later attempts come every second from Update until
            // tryTime runs out.
            lock (this.dataList)
            {
                this.dataList.Clear();
            }
            this.isUseBgp = false;
            // Passed with NetLinkOk or NetLinkFail so listeners can tell a reconnect from a first
            // connect.
            this.isReconnect = true;
            this.canConnect = true;
            this.tryConnectMaxTime = tryTime;
            this.tryConnectEachTime = 1;
            this.tryEachTime = 0;
            this.RetryConnect();
        }


        /// <summary>
        /// 连接socket
        /// </summary>
        protected void Connect(string _ip, int _port)
        {
            // Forget unanswered heartbeats, so delay and the Room timeout count start over on the
            // new link.
            ClearHeartbeatCount();

            isStopSend = true;
            // Any old client is closed first, which also leaves IsConnected false below.
            if (tcpClient != null)
            {
                if (tcpClient.Client != null)
                {
                    tcpClient.Client.Close();
                }
                if (tcpClient != null)
                {
                    tcpClient.Close();
                }
                tcpClient = null;
            }

            if (!this.IsConnected())
            {
                try
                {
                    // A counted attempt also makes Update keep calling RetryConnect while the link
                    // is down.
                    this.tryConnectNum++;
                    this.isConneting = true;
                    // Linking makes Send drop messages, and the new status reaches the status
                    // listener.
                    this.setNetStatus(NetStatus.Linking);
                    this.currIp = _ip;
                    this.currPort = _port;
                    this.tcpClient = new TcpClient();
                    this.tcpClient.NoDelay = true;
                    this.tcpClient.SendTimeout = 5 * 1000; //发送5秒超时
                    this.tcpClient.ReceiveTimeout = 5 * 1000; //接受5秒超时
                    this.tcpClient.ReceiveBufferSize = 20480;
                    // Blocking DNS lookup. The first address decides the socket's address family,
                    // so an IPv6-only host gets an IPv6 socket. An empty result throws and lands
                    // in the catch.
                    var ipAddrs = Dns.GetHostAddresses(_ip);
                    iPEndPoint = new IPEndPoint(ipAddrs[0], _port);
                    destIp = ipAddrs[0].ToString();

                    OutLog.Important(string.Format("game start:try connect to server:type={0},sour_ip={1},dest_ip={2},port={3}", ipAddrs[0].AddressFamily, _ip, ipAddrs[0], currPort), false);
                    this.tcpClient.Client = new Socket(ipAddrs[0].AddressFamily, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                    tcpClient.Client.ReceiveBufferSize = 20480;
                    tcpClient.Client.NoDelay = true;
                    // Connects by host name and port; this object is the async state that
                    // ConnectCallBack reads back.
                    this.tcpClient.BeginConnect(_ip, currPort, this.ConnectCallBack, this);
                }
                catch (Exception ex)
                {
                    // A throw here (for example a failed DNS lookup) starts no callback, so the
                    // next attempt comes only from Update through RetryConnect.
                    isConneting = false;
                    OutLog.Important("game start: connect server fail,try num=" + tryConnectNum + ",error=" + ex, false);
                }

            }

        }

        private void cancelConnect(object obj)
        {
            // Blocks its thread for up to 10 s on the connect's wait handle. If the connect has
            // not finished by then, it asks RetryConnect for another attempt.
            var asyncResult = (IAsyncResult)obj;
            if (asyncResult != null)
            {
                if (!asyncResult.AsyncWaitHandle.WaitOne(10000))
                {
                    OutLog.Error(null, "connect timeout");
                    this.RetryConnect();
                }
            }
        }

        /// <summary>
        /// 重连
        /// </summary>
        protected void RetryConnect()
        {
            // canConnect is false until StartConnect or Reconnect, and again after the budget runs
            // out.
            if (!this.canConnect)
            {
                return;
            }
            if (this.tryConnectMaxTime > 0)
            {
                // With budget left, an attempt starts only when the per-try countdown has run out.
                // With StartConnect's 10 s and 0.5 s that allows about 20 attempts at most.
                if (this.tryEachTime <= 0)
                {
                    // An average above GmCfg.bgpDelay switches this attempt to the bgp address;
                    // avgDelay stays 0 until a heartbeat reply has been measured.
                    if (avgDelay > GmCfg.bgpDelay)
                    {
                        isUseBgp = true;
                        this.Connect(bgpIp, bgpPort);
                    }
                    else
                    {
                        isUseBgp = false;
                        this.Connect(ip, port);
                    }
                    this.tryEachTime = tryConnectEachTime;
                }
            }
            else
            {
                // Budget spent: close, report NetLinkFail with whether this was a reconnect, and
                // stop retrying until StartConnect or Reconnect.
                Close();
                EventDispatcher.TriggerEvent(NetEvent.NetLinkFail, this.isReconnect, type);
                isReconnect = false;
                this.canConnect = false;
            }
        }

        public void Send(MemoryStream msdata, short cmdId)
        {
            if (IsPrintCmd)
            {
                OutLog.Info(null, " try send:" + cmdId);
            }
            // Messages are dropped, not queued, while sending is stopped or a connect is failing
            // or in progress.
            if (isStopSend)
            {
                return;
            }
            if (status == NetStatus.LinkFail)
            {
                return;
            }
            if (status == NetStatus.Linking)
            {
                return;
            }
            // NetData.Encode frames the stream with the command id, and send then writes it
            // synchronously.
            var data = NetData.Encode(msdata, cmdId);
            send(data, cmdId);
        }

        /// <summary>
        /// 需要返回消息的发送命令
        /// </summary>
        /// <param name="msdata"></param>
        /// <param name="cmdId"></param>
        public void Send1(MemoryStream msdata, short cmdId)
        {
            // Skips Send's drop checks; send still requires IsConnected.
            var data = NetData.Encode(msdata, cmdId);
            send(data, cmdId);
            Debug.Log(id + " try send:" + cmdId);
        }

        public void Update()
        {
            // Must run once per frame on the main thread, in this order: heartbeat, retry timers,
            // then dispatch or reconnect.
            if (checkHeart)
            {
                SendHeartbeat();
            }
            if (canConnect)
            {
                // Both countdowns use frame time. The budget is clamped at 0, so IsReconnecting
                // turns false and the next RetryConnect takes the give-up branch.
                tryConnectMaxTime -= Time.deltaTime;
                tryEachTime -= Time.deltaTime;
                if (tryConnectMaxTime < 0)
                {
                    tryConnectMaxTime = 0;
                }
            }
            if (this.IsConnected())
            {
                // The lock is held while callbacks run, so OnReceive on the socket thread waits to
                // enqueue until the queue is drained.
                lock (netDatas)
                {
                    while (netDatas.Count > 0)
                    {
                        try
                        {
                            var netData = netDatas.Dequeue();
                            DealCmd(netData);
                            this.UpdateStat(netData);
                        }       
                        catch (Exception e)
                        {
                            OutLog.Error(null, "NetSocket Update DealCmd ERROR:" + e.Message + "\n" + e.StackTrace);
                            // DealCmd already swallows listener errors; this catches the rest.
                            // CheckReconnect's Close clears netDatas on this same thread, where
                            // the lock is reentrant, so the loop ends.
                            this.CheckReconnect();
                        }
                    }
                }
            }
            else
            {
                // Catches a link that dropped while status still says LinkOk.
                this.CheckReconnect();
                // While an attempt is under way and none is pending, RetryConnect starts the next
                // one each tryEachTime and raises NetLinkFail when the budget is used up.
                if (this.tryConnectNum > 0 && !this.isConneting)
                {
                    this.RetryConnect();
                }
            }
        }

        private void UpdateStat(NetData netData)
        {
            if (netData == null)
            {
                return;
            }
            // Flow and per-command counters live in World; GetValueOrDefault starts a new command
            // at 0.
            World.totalReceFlow += netData.Length;
            World.secondReceFlow += netData.Length;
            World.msgReceCountDic[netData.cmd] = World.msgReceCountDic.GetValueOrDefault(netData.cmd) + 1;
            World.msgReceFlowDic[netData.cmd] = World.msgReceFlowDic.GetValueOrDefault(netData.cmd) + netData.Length;
        }

        private void BeginReceive()
        {
            // The socket itself is the async state, which OnReceive compares against the current
            // client.
            tcpClient.Client.BeginReceive(this.receiveBuffer, 0, this.receiveBuffer.Length,
                SocketFlags.None, this.onReceive, tcpClient.Client);
        }

        private void OnReceive(IAsyncResult ar)
        {
            // Runs on a socket thread.
            var cnt = ((Socket)ar.AsyncState).EndReceive(ar, out socketError);
            // A read that ends on a socket since replaced belongs to the old link, not the current one.
            TcpClient current = tcpClient;
            if (current == null || current.Client != ar.AsyncState)
            {
                return;
            }
            // On an error no new read is started; CheckReconnect reports the drop if the link was
            // LinkOk.
            if (socketError != SocketError.Success)
            {
                OutLog.Error(null, "NetSocket OnReceive ERROR:" + socketError);
                this.CheckReconnect();
                return;
            }
            // Zero bytes means the peer closed the connection.
            if (cnt == 0)
            {
                this.CheckReconnect();
                return;
            }
            // Append the new bytes after whatever part of a packet is still waiting.
            this.byteArray.AddBytes(this.receiveBuffer, cnt);
            try
            {
                lock (this.netDatas)
                {
                    // Each pass takes one frame: a two-byte length, then that many body bytes. The
                    // loop leaves by break when either part is not yet complete, keeping
                    // waitReceByte so the next read resumes. Example: a 5-byte body arriving as
                    // 2+3 bytes and then 2 bytes sets waitReceByte to 5, fails Next, and enqueues
                    // the packet on the second read.
                    while (true)
                    {
                        if (waitReceByte == 0)
                        {
                            //先读出来包的长度
                            waitReceByte = this.byteArray.NextShort();
                            // A length of 0 ends the loop and leaves the remaining bytes for later
                            // reads.
                            if (waitReceByte == 0)
                            {
                                break;
                            }
                            bodyBuffer = null;
                        }
                        if (this.bodyBuffer == null)
                        {
                            this.currentStartIndex = this.byteArray.StartIndex;
                            if (!this.byteArray.Next(waitReceByte))
                            {
                                break;
                            }
                            // NetData copies the packet's body out of the shared buffer.
                            this.netDatas.Enqueue(new NetData(byteArray.Bytes, currentStartIndex, waitReceByte));
                            waitReceByte = 0;
                            msgReceCount++;
                        }
                    }
                }

                waitReceTime = 0;
                // The next read is started only after this one is parsed, so no two reads run at
                // once and byte order is kept; it goes to the socket this read came from, and into
                // the catch if that socket was closed meanwhile.
                ((Socket)ar.AsyncState).BeginReceive(this.receiveBuffer, 0, this.receiveBuffer.Length,
                        SocketFlags.None, this.onReceive, ar.AsyncState);
            }
            catch (Exception e)
            {
                // A parse failure, or a BeginReceive on a closed socket, ends this read chain;
                // only a new connect starts another.
                OutLog.Error(null, "NetSocket OnReceive Parse ERROR:" + e);
                this.CheckReconnect();
                return;
            }
        }

        /// <summary>
        /// 检测重连
        /// </summary>
        private void CheckReconnect()
        {
            // Acts only while LinkOk, and Close then sets LinkFail, so several failure paths
            // hitting at once raise NetTryReconnect once. It does not connect again itself; that
            // is left to the event's listeners.
            if (status == NetStatus.LinkOk)
            {
                this.Close();
                EventDispatcher.TriggerEvent(NetEvent.NetTryReconnect, type);
            }
        }

        /// <summary>
        /// 设置下个包的长度
        /// </summary>
        private void ResetBodyBuffer()
        {
            // Blocking read of the two-byte prefix, bounded by the 5 s ReceiveTimeout; the length
            // uses BitConverter's machine byte order.
            this.tcpClient.Client.Receive(this.headBuffer);
            waitReceByte = NetUtils.Byte2UShort(this.headBuffer);

            if (waitReceByte > maxWaitReceByte)
            {
                maxWaitReceByte = waitReceByte;
            }

            this.bodyBuffer = new byte[waitReceByte];
            waitReceTime = 0;
        }

        private void DealCmd(NetData netData)
        {
            if (IsPrintCmd)
            {
                OutLog.Info(null, "rece cmd:" + netData.cmd);
            }

            // Command 1004 is the heartbeat reply: it feeds ReceHeartbeat and never reaches the
            // data listener.
            if (netData.cmd == 1004)
            {
                Cmd1004_Heartbeat(netData);
                return;
            }
            // Listener exceptions, including a missing listener, are logged here, so one bad
            // packet does not stop the drain.
            try
            {
                dataCallback(netData);
            }
            catch (Exception e)
            {
                OutLog.Error(null, "DealCmd " + netData.cmd + " ERROR:" + e);
            }
        }

        private void ResetFlag()
        {
            // Clears the packet-assembly state after a whole packet and counts it.
            this.bodyBuffer = null;
            this.msgReceCount++;
            this.waitReceByte = 0;
            this.waitReceTime = 0;
        }

        private void CheckWaitTimeout()
        {
            // Uses frame time. Past 3.5 s without a completed read, it closes and reconnects with
            // a 5 s budget; at 60 fps that is about 210 frames.
            this.waitReceTime += Time.deltaTime;
            if (this.waitReceTime > 3.5f)
            {
                waitReceTime = 0;
                Close();
                ClearHeartbeatCount();
                Reconnect(5);
            }
        }

        public bool IsUseBgp()
        {
            return isUseBgp;
        }

        /// <summary>
        /// 判断是否已连接
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // Needs both a connected socket and LinkOk, so a Close that has only set the status
            // already reads as disconnected.
            return tcpClient != null
                && tcpClient.Client != null
                && tcpClient.Client.Connected
                && status == NetStatus.LinkOk;
        }

        public bool IsReconnecting()
        {
            // True while retry budget remains; ConnectCallBack zeroes it on success and Update
            // clamps it at 0.
            return tryConnectMaxTime > 0;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="isTimeout">是否是超时</param>
        public void Close(bool isTimeout = false)
        {
            // Marked failed before the socket closes, so the read it aborts and Update's
            // CheckReconnect no longer see LinkOk and do not ask for a reconnect a second time.
            if (isTimeout)
            {
                this.setNetStatus(NetStatus.LinkTimeout);
            }
            else
            {
                this.setNetStatus(NetStatus.LinkFail);
            }
            // tcpClient is nulled, so a read finishing later fails the stale check in OnReceive.
            if (tcpClient != null)
            {
                if (tcpClient.Client != null)
                {
                    tcpClient.Client.Close();
                }
                if (tcpClient != null)
                {
                    tcpClient.Close();
                }
                tcpClient = null;
            }

            lock (this.dataList)
            {
                this.dataList.Clear();
            }
            lock (this.netDatas)
            {
                this.netDatas.Clear();
                // A new, empty buffer for the next connection.
                this.byteArray = new ByteArray();
            }
            // tryConnectNum at 0 stops Update's automatic RetryConnect; only StartConnect or
            // Reconnect start attempts again.
            tryConnectNum = 0;
            this.bodyBuffer = null;
            this.waitReceByte = 0;
            this.isAnsySending = false;
        }

        public void CloseContenet(bool isTimeout = false)
        {
            // Only closes the sockets. Status, queues and the tcpClient field stay as they are, so
            // a later CheckReconnect still sees LinkOk and does the full Close.
            if (tcpClient != null)
            {
                if (tcpClient.Client != null)
                {
                    tcpClient.Client.Close();
                }
                if (tcpClient != null)
                {
                    tcpClient.Close();
                }
            }
        }

        public void SetStatusListener(NetStatusCallback listener)
        {
            // One listener; a later call replaces it. setNetStatus calls it on whatever thread
            // changes status, including the socket thread in ConnectCallBack.
            this.statusCallback = listener;
        }

        public void SetDataListenner(NetDataCallback listener)
        {
            // One data listener, replaced by later calls; DealCmd invokes it on the main thread
            // from Update.
            this.dataCallback = listener;
        }

        /// <summary>
        /// Runs on a socket thread. The result of BeginConnect is checked through Connected before
        /// EndConnect; a refused connect ends the attempt and Update's RetryConnect starts the next.
        /// </summary>
        private void ConnectCallBack(IAsyncResult asyncresult)
        {
            // The state is this object, as passed by Connect.
            var socket = asyncresult.AsyncState as NetSocket;
            try
            {
                // If Close ran meanwhile, tcpClient is null and the exception goes to the catch,
                // which only ends the attempt.
                if (socket.tcpClient.Client != null && socket.tcpClient.Client.Connected)
                {
                    socket.isStopSend = false;
                    socket.isAnsySending = false;
                    // EndConnect completes the async call; an exception from it also goes to the
                    // catch.
                    socket.tcpClient.EndConnect(asyncresult);
                    socket.waitReceByte = 0;
                    lock (dataList)
                    {
                        this.dataList.Clear();
                    }
                    // Status is LinkOk before the events fire, so handlers that send see
                    // IsConnected true.
                    socket.setNetStatus(NetStatus.LinkOk);

                    OutLog.Important("game start:connect to server " + socket.iPEndPoint + "," + this.status + ",try num=" + socket.tryConnectNum, false);
                    EventDispatcher.TriggerEvent(NetEvent.NetLinkOk, this.isReconnect, socket.type);
                    EventDispatcher.TriggerEvent(NetEvent.NetLinkOk1, socket);
                    isReconnect = false;
                    socket.tryConnectNum = 0;
                    socket.isConneting = false;
                    // Zeroing the budget and tryConnectNum stops Update's retry branch.
                    socket.tryConnectMaxTime = 0;
                    // Starts the single read chain that OnReceive continues.
                    this.BeginReceive();
                }
                else
                {
                    OutLog.Important("game start:connect to server " + socket.iPEndPoint + " fail,try num=" + socket.tryConnectNum, false);
                    socket.isConneting = false;
                }
            }
            catch (Exception ex)
            {
                OutLog.Important("game start:connect to server " + socket.iPEndPoint + " error,try num=" + socket.tryConnectNum + ",error=" + ex.Message, false);
                socket.isConneting = false;
            }
        }

        private void SendCallBack(IAsyncResult asyncresult)
        {
            try
            {
                // Completes a BeginSend; a failure is only logged and does not close the link.
                tcpClient.Client.EndSend(asyncresult);
            }
            catch (Exception ex)
            {
                OutLog.Info(this, "NetSocket.SendCallBack()-close()： 发送数据失败，" + ex);
            }

        }

        public void StopSend()
        {
            // Send drops messages until the next successful connect clears this.
            isStopSend = true;
        }

        private void send(byte[] data, short cmdId)
        {
            if (IsConnected())
            {
                try
                {
                    // Blocking write, bounded by the 5 s SendTimeout.
                    tcpClient.Client.Send(data);
                    UpdateSendStat(data, cmdId);
                }
                catch (Exception e)
                {
                    // A failed write counts an error and asks CheckReconnect to report the drop.
                    msgSendErrorCount++;
                    OutLog.Error(this, "NetSocket.send() ERROR:" + e.Message);
                    this.CheckReconnect();
                }
            }
            else
            {
                // Logged only when the socket died while status still said LinkOk.
                if (status == NetStatus.LinkOk)
                {
                    OutLog.Info(this, "NetSocket.send() socket is close");
                }
                this.CheckReconnect();
            }
        }

        private void UpdateSendStat(byte[] data, short cmdId)
        {
            msgSendCount++;
            World.totalSendFlow += data.Length;
            World.secondSendFlow += data.Length;
            World.secondSendCount++;
            World.msgSendCountDic[cmdId] = World.msgSendCountDic.GetValueOrDefault(cmdId) + 1;
            World.msgSendFlowDic[cmdId] = World.msgSendFlowDic.GetValueOrDefault(cmdId) + data.Length;
            if (IsPrintCmd)
            {
                OutLog.Info(null, " send cmd:" + cmdId);
            }
        }

        private void trySendAnsy(byte[] data)
        {
            lock (dataList)
            {
                // Appends, then starts the chain only when no BeginSend is outstanding; the nested
                // lock in sendNext is reentrant on this thread.
                dataList.AddLast(data);
                if (!isAnsySending)
                {
                    sendNext();
                }
            }
        }

        private void sendAnsy(byte[] data)
        {
            if (IsConnected())
            {
                try
                {
                    // The packet array is passed as the async state.
                    tcpClient.Client.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(SendCallBack), data);
                }
                catch (Exception e)
                {
                    OutLog.Info(this, "NetSocket.send() ERROR:" + e.Message);

                    this.CheckReconnect();
                }
            }
            else
            {
                OutLog.Info(this, "NetSocket.sendAnsy()-close()：网络未连接,关闭网络请重新连接");
                this.CheckReconnect();
            }
        }

        private void sendNext()
        {
            lock (dataList)
            {
                // Takes the head packet, marks the chain busy and issues BeginSend; an empty list
                // marks it idle.
                if (dataList.Count > 0)
                {
                    isAnsySending = true;
                    sendAnsy(dataList.First.Value);
                    dataList.RemoveFirst();
                }
                else
                {
                    isAnsySending = false;
                }
            }
        }

        private void setNetStatus(NetStatus netStatus)
        {
            // The field is set before the listener runs, so the listener reads the new status.
            status = netStatus;
            if (statusCallback != null)
            {
                statusCallback(netStatus);
            }
        }

        /// <summary>
        /// 清除发送次数
        /// </summary>
        public void ClearHeartbeatCount()
        {
            // delay then reports the last round trip instead of the time since an unanswered
            // heartbeat.
            this.sendCount = 0;
        }

        private void Cmd1004_Heartbeat(NetData data)
        {
            // Decodes the 8-byte server time and passes it on.
            NetBeartMsg_1004 netData = new NetBeartMsg_1004(data);
            this.ReceHeartbeat(netData.sc_server_ms);
        }
        public void SendHeartbeat()
        {
            // Accumulates frame time and fires at most once per World.HERT_TIME seconds; the timer
            // resets even when not connected.
            checkHeartTime += Time.deltaTime;
            if (checkHeartTime < World.HERT_TIME)
            {
                return;
            }
            checkHeartTime = 0;
            //设置为0
            if (!IsConnected())
            {
                return;
            }
            // Goes through Send, so it is dropped while sending is stopped.
            Send(new MemoryStream(), 1004);
            // An earlier heartbeat is still unanswered. A Room socket raises NetTryReconnect when
            // four are unanswered as a fifth goes out, and again each interval after that, while
            // Time.timeScale is not 0.
            if (sendCount > 0)
            {
                if (Time.timeScale != 0)
                {
                    if (type == SocketType.Room)
                    {
                        if (sendCount >= 4)
                        {
                            EventDispatcher.TriggerEvent(NetEvent.NetTryReconnect, type);
                        }
                    }
                }
            }
            else
            {
                // Only the first unanswered heartbeat stamps lastSendTime, so delay measures from
                // it.
                lastSendTime = Time.realtimeSinceStartup;
            }
            sendCount++;
            heartbeatCount++;
        }

        public void ReceHeartbeat(UInt64 tick)
        {
            // Syncs the client's view of server time with the tick.
            ServerTime.checkServerTime(tick);
            lastReceiveTime = Time.realtimeSinceStartup;
            // Reset before reading delay so it returns this round trip: sent at 5.00 s and
            // received at 5.12 s gives 120.
            sendCount = 0;

            // Round trips of 3000 ms or more are left out of the average.
            if (delay < 3000)
            {
                if (delayQueue.Count > 30)
                {
                    delayQueue.Dequeue();
                }
                delayQueue.Enqueue(delay);
                avgDelay = GetAvgDelay();
            }
        }

        private uint GetAvgDelay()
        {
            // Finds the first smallest and first largest sample. With 5 or more samples both are
            // left out of an integer mean; with fewer, all count. Example: 40, 50, 60, 70, 200
            // gives (50+60+70)/3 = 60. When all samples are equal both indexes are 0, so only one
            // is dropped: five 50s give 200/4 = 50. An empty queue gives 0.
            uint minDelay = 10000;
            uint maxDelay = 0;
            var queueArray = delayQueue.ToArray();

            int minIndex = 0;
            int maxIndex = queueArray.Length - 1;

            for (int i = 0; i < queueArray.Length; i++)
            {
                var item = queueArray[i];
                if (item < minDelay)
                {
                    minDelay = item;
                    minIndex = i;
                }
                if (item > maxDelay)
                {
                    maxDelay = item;
                    maxIndex = i;
                }
            }
            uint count = 0;
            uint delaySum = 0;
            for (int i = 0; i < queueArray.Length; i++)
            {
                if (queueArray.Length < 5)
                {
                    delaySum += queueArray[i];
                    count++;
                    continue;
                }
                if (i == minIndex || i == maxIndex)
                {
                    continue;
                }
                delaySum += queueArray[i];
                count++;
            }
            if (count <= 0)
            {
                return 0;
            }
            return delaySum / count;
        }

        private void PingServer()
        {
            // Blocks the calling thread with a synchronous ping to a fixed host and a 15 s
            // timeout. World.socket.address only gates the call, and a pingCount of 1 refuses a
            // second ping while one runs.
            OutLog.Info(this, "PingServer:address=" + World.socket.address + ",pingCount=" + pingCount);
            if (World.socket.address == null)
            {
                return;
            }
            if (pingCount > 0)
            {
                return;
            }
            try
            {
                pingCount = pingCount + 1;
                ping = new Ping();
                lastSendPingTime = Time.realtimeSinceStartup;
                pingReply = ping.Send("www.baidu.com", 15000);
                OutLog.Info(this, "PingReturn:" + pingReply.Status);
                // World.pingValue gets the round trip on success and 0 otherwise; pingCount is
                // cleared either way.
                if (pingReply.Status == IPStatus.Success)
                {
                    pingCount = 0;
                    lastReceivePingTime = Time.realtimeSinceStartup;
                    World.pingValue = pingReply.RoundtripTime;
                }
                else
                {
                    pingCount = 0;
                    lastReceivePingTime = Time.realtimeSinceStartup;
                    World.pingValue = 0;
                }
            }
            catch (Exception e)
            {
                OutLog.Error(this, "PingServer ERROR:" + e.Message);
                pingCount = 0;
                World.pingValue = 0;
            }
        }

        private void PingReturn(object sender, PingCompletedEventArgs e)
        {
            // Matches the PingCompleted event signature and applies the same result rules as
            // PingServer.
            OutLog.Info(this, "PingReturn:" + e.Reply.Status);
            if (e.Reply.Status == IPStatus.Success)
            {
                pingCount = 0;
                World.pingValue = e.Reply.RoundtripTime;
            }
            else
            {
                pingCount = 0;
                World.pingValue = 0;
            }
        }
    }
}
