/*
 * Runs a load-test client. An on-screen form takes a server address, a client count and a start
 * account, and a button opens that many sockets. As each socket reports it is linked through the
 * event dispatcher, it is queued; Update then takes one per frame and sends it a login whose
 * account is the start account plus the socket id. Other buttons send start-game, battle and
 * end-battle packets to every socket, a timer sends heartbeats, and a log capped at 50 lines is
 * shown in a text area. Sockets are closed and the lists cleared on destroy and on quit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TestLogin : MonoBehaviour
{
    /// <summary>
    /// Static rects are worked out once, when the class is first used, from the screen size at that
    /// moment; they set four 100-wide fields in a row starting 400 left of centre.
    /// </summary>
    private static Rect TextRect = new Rect((Screen.width / 2 - 400), 50, 100, 35);
    private static Rect TextRect1 = new Rect(TextRect.x + 100, 50, 100, 35);
    private static Rect TextRect2 = new Rect(TextRect1.x + 100, 50, 100, 35);
    private static Rect TextRect3 = new Rect(TextRect2.x + 100, 50, 100, 35);
    
    /// <summary>
    /// Five buttons in a row at y 100, each 100 wide, starting 400 left of centre; on an 800-wide
    /// screen they span x 0 to 500.
    /// </summary>
    private static Rect ButtonRect = new Rect((Screen.width / 2 - 400), 100, 100, 35);
    private static Rect ButtonRect1 = new Rect((Screen.width / 2 - 400 + 100), 100, 100, 35);
    private static Rect ButtonRect2 = new Rect((Screen.width / 2 - 400 + 200), 100, 100, 35);
    private static Rect ButtonRect3 = new Rect((Screen.width / 2 - 400 + 300), 100, 100, 35);
    private static Rect ButtonRect4 = new Rect((Screen.width / 2 - 400 + 400), 100, 100, 35);
    
    /// <summary>
    /// The log area sits 50 below the buttons, at y 100 + 35 + 50 = 185, and the quit button sits
    /// in the bottom-right corner.
    /// </summary>
    private static Rect CustomerRect = new Rect(ButtonRect.x, ButtonRect.y + ButtonRect.height + 50, 500, 400);
    private static Rect ButtonRectRight = new Rect((Screen.width - 100), (Screen.height - 40), 100, 35);

    /// <summary>
    /// Keeps running when unfocused and asks for one frame per second, so Update, and with it one
    /// login per queued socket, runs about once a second; the listener added here is removed in
    /// OnDestroy.
    /// </summary>
    private void Awake()
    {
        Application.runInBackground = true;
        Application.targetFrameRate = 1;

        EventDispatcher.AddEventListener<Com.Net.NetSocket>(Com.Net.NetEvent.NetLinkOk1, this.NetLinkOk);
    }

    /// <summary>
    /// Only queues the socket, leaving the login send to CheckSocket in Update.
    /// </summary>
    private void NetLinkOk(Com.Net.NetSocket socket)
    {
        UpdateCustomer("连接成功：" + socket.id);
        connSockets.Enqueue(socket);
    }

    public static List<string> customerDebugs = new List<string>();
    public static string customerDebugsStr = string.Empty;
    /// <summary>
    /// Appends a line, keeps only the newest 50 by dropping from the front, then rebuilds the whole
    /// text the GUI draws; after the 51st call the first line is gone.
    /// </summary>
    public static void UpdateCustomer(string debug)
    {
        customerDebugs.Add(debug + "\n");
        while (customerDebugs.Count > 50)
        {
            customerDebugs.RemoveAt(0);
        }
        customerDebugsStr = string.Concat(customerDebugs.ToArray());
    }

    /// <summary>
    /// Handles at most one linked socket per call. The account is the start account plus the socket
    /// id, so start 10000 and id 3 give 10003; startAcct must parse as an int, or Convert.ToInt32
    /// throws. The login's other fields are empty except the token from LoginModel.
    /// </summary>
    private void CheckSocket()
    {
        if (connSockets.Count > 0)
        {
            socket = connSockets.Dequeue();
            acctId = Convert.ToInt32(startAcct) + socket.id;
            Send_1000(socket, acctId + string.Empty, string.Empty, Singleton<LoginModel>.Instance.token, string.Empty, string.Empty);
            UpdateCustomer("开始登录：" + acctId);
        }
    }

    private bool isOpenGUI = true;
    private void OnGUI()
    {
        if (!isOpenGUI)
        {
            return;
        }

        // The fields hold raw text, which is parsed only when it is used, in Content and
        // CheckSocket.
        ip = GUI.TextField(TextRect, ip);
        port = GUI.TextField(TextRect1, port);
        clientNum = GUI.TextField(TextRect2, clientNum);
        startAcct = GUI.TextField(TextRect3, startAcct);
        
        // Every press opens another batch of sockets, their ids going on from the last batch; the
        // heartbeat timer is added by the first press only.
        if (GUI.Button(ButtonRect, " 连接 socket "))
        {
            UpdateCustomer("准备连接...");
            Content();
            if (!isContent)
            {
                isContent = true;
                TimerHeap.AddTimer(10000, 20000, SendHert);
            }
        }

        // These bulk buttons walk clientList, which holds every socket opened, whether or not it
        // has linked or logged in; count records how many sockets were sent to.
        if (GUI.Button(ButtonRect1, " 开始游戏 "))
        {
            count = 0;
            foreach (var v in clientList)
            {
                Send_1002(v);
                count++;
            }
            UpdateCustomer("开始游戏..." + count);
        }

        // Single and multi battle differ only in the type sent, 203 versus 103; the hero value is
        // 1 for both.
        if (GUI.Button(ButtonRect2, " 单人战斗 "))
        {
            count = 0;
            foreach (var v in clientList)
            {
                Send_3100(v, 1, 203);
                count++;
            }
            UpdateCustomer("开始单人战斗..." + count);
        }

        if (GUI.Button(ButtonRect3, " 多人战斗 "))
        {
            count = 0;
            foreach (var v in clientList)
            {
                Send_3100(v, 1, 103);
                count++;
            }
            UpdateCustomer("开始多人战斗..." + count);
        }

        // Sends type 5 to each socket; unlike the other bulk buttons, it logs no count.
        if (GUI.Button(ButtonRect4, " 结束战斗 "))
        {
            UpdateCustomer("结束战斗...");
            foreach (var v in clientList)
            {
                Send_9100(v, 5);
            }
        }
        
        if (isShowCustomer)
        {
            GUI.TextArea(CustomerRect, customerDebugsStr);
        }

        if (GUI.Button(ButtonRectRight, " 退出 "))
        {
            UpdateCustomer("退出...");
            Application.Quit();
        }
    }

    /// <summary>
    /// Ticking the timer heap here runs the heartbeat on this frame loop; then at most one newly
    /// linked socket is logged in.
    /// </summary>
    void Update()
    {
        TimerHeap.Tick();
        CheckSocket();
    }

    private bool isContent;
    Com.Net.NetSocket socket;
    Queue<Com.Net.NetSocket> connSockets = new Queue<Com.Net.NetSocket>();
    /// <summary>
    /// Parses clientNum, which throws on non-numeric text, and opens that many sockets. Ids
    /// continue from clientList.Count, so a second press with 10 gives ids 10 to 19. Each socket is
    /// listed before StartConnect, so the bulk buttons reach it even if it never links.
    /// </summary>
    void Content()
    {
        CLIENT_NUM = Convert.ToInt32(clientNum);
        #region 链接
        for (int i = 0; i < CLIENT_NUM; i++)
        {
            Com.Net.NetSocket mainNetSocket = new Com.Net.NetSocket(Com.Net.SocketType.MainSocket);
            mainNetSocket.id = clientList.Count;
            clientList.Add(mainNetSocket);
            // Ids go on across presses; CheckSocket adds the id to the start account.
            clientListDic[mainNetSocket.id] = mainNetSocket;

            mainNetSocket.StartConnect(ip, Convert.ToInt32(port), string.Empty, 0);
        }

        UpdateCustomer("开始连接..." + clientList.Count);
        #endregion
    }

    /// <summary>
    /// Sends message 1004 to every listed socket with the shared memoryStream field as the body,
    /// while each other send builds a fresh stream.
    /// </summary>
    void SendHert()
    {
        foreach (var v in clientList)
        {
            v.Send1(memoryStream, 1004);
        }
        UpdateCustomer("心跳发送..." + clientList.Count);
    }

    #region 网络协议
    /// <summary>
    /// The login packet writes five strings in order, account, time tick, key, protocol key and
    /// device info, which fixes their order in the body sent as message 1000.
    /// </summary>
    public static void Send_1000(Com.Net.NetSocket socket, string cs_account, string cs_timetick, string cs_md5key, string cs_protmd5, string cs_deviceInfo)
    {
        MemoryStream memoryStream = new MemoryStream();
        Com.Net.NetUtils.WriteString(memoryStream, cs_account);
        Com.Net.NetUtils.WriteString(memoryStream, cs_timetick);
        Com.Net.NetUtils.WriteString(memoryStream, cs_md5key);
        Com.Net.NetUtils.WriteString(memoryStream, cs_protmd5);
        Com.Net.NetUtils.WriteString(memoryStream, cs_deviceInfo);
        socket.Send1(memoryStream, 1000);
    }

    public static void Send_1002(Com.Net.NetSocket socket)
    {
        MemoryStream memoryStream = new MemoryStream();
        socket.Send1(memoryStream, 1002);
    }

    /// <summary>
    /// Body is one unsigned byte.
    /// </summary>
    public static void Send_9100(Com.Net.NetSocket socket, byte cs_type)
    {
        MemoryStream memoryStream = new MemoryStream();
        Com.Net.NetUtils.WriteUByte(memoryStream, cs_type);
        socket.Send1(memoryStream, 9100);
    }

    /// <summary>
    /// Body is a uint followed by a ushort, in that order.
    /// </summary>
    public static void Send_3100(Com.Net.NetSocket socket, uint cs_hero, ushort cs_type)
    {
        MemoryStream memoryStream = new MemoryStream();
        Com.Net.NetUtils.WriteUInt(memoryStream, cs_hero);
        Com.Net.NetUtils.WriteUShort(memoryStream, cs_type);
        socket.Send1(memoryStream, 3100);
    }
    #endregion
    
    #region 属性
    /// <summary>
    /// Static, and overwritten by each Content call with the parsed client count.
    /// </summary>
    public static int CLIENT_NUM = 10;

    /// <summary>
    /// SOCKET连接
    /// </summary>
    private int acctId;
    /// <summary>
    /// Form defaults, all kept as text and parsed when used.
    /// </summary>
    private string ip = "172.16.11.119";
    private string port = "10032";
    private string clientNum = "10";
    private string startAcct = "10000";

    /// <summary>
    /// 客户端连接Client
    /// </summary>
    private Dictionary<int, Com.Net.NetSocket> clientListDic = new Dictionary<int, Com.Net.NetSocket>();
    /// <summary>
    /// Every socket ever opened, in id order; since ids are taken from the list count, a socket's
    /// index equals its id, and clientListDic uses the same keys.
    /// </summary>
    private List<Com.Net.NetSocket> clientList = new List<Com.Net.NetSocket>();

    /// <summary>
    /// Number of sockets the last bulk button sent to.
    /// </summary>
    private int count;

    /// <summary>
    /// 是否显示日志
    /// </summary>
    private bool isShowCustomer = true;

    /// <summary>
    /// 模拟数据包
    /// </summary>
    private MemoryStream memoryStream = new MemoryStream();
    #endregion

    /// <summary>
    /// Unsubscribes and closes every socket; OnApplicationQuit closes and clears the same way, and
    /// whichever runs second finds the lists empty and has nothing to close.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<Com.Net.NetSocket>(Com.Net.NetEvent.NetLinkOk1, this.NetLinkOk);
        foreach (var v in clientList)
        {
            v.Close(false);
        }
        clientList.Clear();
        clientListDic.Clear();
    }

    void OnApplicationQuit()
    {
        UpdateCustomer("退出时处理...");
        foreach (var v in clientList)
        {
            v.Close(false);
        }
        clientList.Clear();
        clientListDic.Clear();
    }
}
