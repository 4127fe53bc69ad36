using System.Net.Sockets;
using System.Timers;
using UnityEngine;

namespace Com.Net
{
    /// <summary>
    /// Callbacks for status changes, received data and connection completion.
    /// </summary>
    public delegate void NetStatusCallback(NetStatus status);
    public delegate void NetDataCallback(NetData receiveData);
    public delegate void ConnectCallBack();

    public enum NetStatus
    {
        /// <summary>
        /// 初始状态，没动作
        /// </summary>
        None,
        /// <summary>
        /// 连接失败(网络不可用，UDP会用到)
        /// </summary>
        LinkFail,
        /// <summary>
        /// 正在连接中
        /// </summary>
        Linking,
        /// <summary>
        /// 已连接
        /// </summary>
        LinkOk,
        /// <summary>
        /// 连接已超时
        /// </summary>
        LinkTimeout,
    }

    /// <summary>
    /// MainSocket is the type every test client opens.
    /// </summary>
    public enum SocketType
    {
        MainSocket,
        FightSocket,
        WatchSocket,
        NetmapSocket,
        // The game's one socket: LoginControl acts on it as the control socket and the heartbeat
        // check as the room socket.
        ControlSocket = MainSocket,
        Room = MainSocket,
    }
}
