/*
 * Global static state shared across the game: scene transforms, sockets, screen and camera bounds,
 * session flags and network traffic counters. It also keeps a rolling buffer of the last 20 debug
 * lines. From the per-message flow dictionaries it formats receive and send rankings.
 */
using UnityEngine;
using System;
using Com.Net;
using DG.Tweening;
using System.Collections.Generic;

public class World
{
	public static Transform parent;
	public static Transform driver;//驱动头部	
	public static Transform bodyFree; //身体
	public static Transform bodyClone; //clone
	public static RectTransform canvasTrans;
	public static MyInfo myInfo;
    public static Camera cameraUI2;//己方死亡图像镜像世界坐标系

    public static NetSocket socket;
    public static NetSocket fightSocket;
    public static NetSocket watchSocket;

    public static float speed;//自己的Snake的速度

	public static uint pid = 0;

    public static float pauseTime = 0;
    public static float backTime = 0;


    public static long startTimestamp = 0;//程序启动的时间戳

    public static float fps;
    public static float avgFps;


	public static int screenWidth = 0;
	public static int screenHeight = 0;

	public static long pingValue; //ping值

    public static ulong serverTick = 0UL;

    public static float mainCameraScreenWidth;
    public static float mainCameraScreenHeight;

    public static float mainCameraScreenMinX;
    public static float mainCameraScreenMaxX;

    public static float mainCameraScreenMinY;
    public static float mainCameraScreenMaxY;



    public static bool isOpenFps = false;
    public static bool isOpenPing = false;


    public static float HERT_TIME = 2;//心跳时间


    public static int HTTP_TRY_COUNT = 0;

    public static List<string> customerDebugs = new List<string>();
    public static string customerDebugsStr = string.Empty;

    public static bool isDebug
    {
        get { return GetDebug(); }
    }
    /// <summary>
    /// True only when running in the Windows editor, and checked again on every read of isDebug.
    /// </summary>
    static bool GetDebug()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return true;
        }
        return false;
    }
    public static bool isLogout = true;
    public static bool isWifi = true;
    public static bool isPhone = true;//是否是手机

    public static bool isIosPhone = false;//是否是Apple手机

    public static bool isShowScorePanel = false;

    public static bool isSameSpeed = false;

    public static void CheckHert(bool check)
    {
        // Needs socket assigned first, or this throws a NullReferenceException.
        socket.checkHeart = check;
    }

    public static long totalSendFlow = 0;
    public static long totalReceFlow = 0;

    public static long secondSendCount = 0;//每秒发送的次数
    public static long secondSendFlow = 0;//每秒发送的流量

    public static long secondReceCount = 0;//每秒接收的次数
    public static long secondReceFlow = 0;//每秒接收的流量


    public static bool isInBackground = false;
    public static bool httpBgp = false;
    public static bool isInBattle = false;

    public static bool isRoomTimeout = false;

    public static bool isKick = false;
    public static bool isBan = false;

    public static bool isGamePlayer = false;
    public static bool isPlayingGame = false;

    public static float startABattleTime = 0;

    //auth
    public static bool isNewAccount = true;
    public static bool isNewDevice = false;

    public static bool isAllServerMaintenance = false;
    public static bool isRunInBackgroud = false;

    public static ulong myCollidedSnakeId = 0;
    public static bool isInWhiteList = false;

    /// <summary>
    /// Evaluated once during World's static initialization, so later scene loads do not update it.
    /// </summary>
    public static bool IsJudge = Application.loadedLevelName == "watch";

    public static uint sendToServerAvgDeay = 150;

    public static uint delay
    {
        // Reads the main socket's delay on each access, so socket must be set.
        get { return World.socket.delay; }
    }

    public static void UpdateCustomer(string debug)
    {
        customerDebugs.Add(debug + "\n");
        // Keeps the 20 newest lines: adding a 21st drops the oldest. The string is then rebuilt in
        // order, each line ending with a newline.
        while (customerDebugs.Count > 20)
        {
            customerDebugs.RemoveAt(0);
        }
        customerDebugsStr = string.Concat(customerDebugs.ToArray());
    }

    /// <summary>
    /// Keyed by message id. OutputFlowStat ranks by the flow maps and looks up counts in the
    /// matching count maps, so each flow key needs a count entry or the lookup throws.
    /// </summary>
    public static Dictionary<int, int> msgSendCountDic = new Dictionary<int, int>();
    public static Dictionary<int, int> msgSendFlowDic = new Dictionary<int, int>();

    public static Dictionary<int, int> msgReceCountDic = new Dictionary<int, int>();
    public static Dictionary<int, int> msgReceFlowDic = new Dictionary<int, int>();

    /// <summary>
    /// Column width for getTab; it only grows, and all calls share it.
    /// </summary>
    private static int maxCount = 5;

    public static string OutputFlowStat()
    {
        // Copies the receive flow map into a list so it can be sorted by bytes, largest first.
        List<KeyValuePair<int, int>> sortList = new List<KeyValuePair<int, int>>(msgReceFlowDic);
        //从大到小排序
        sortList.Sort((KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) => { return s2.Value.CompareTo(s1.Value); });

        string outString = "接收排行：\n";
        int index = 0;
        // Both rankings stop after 9 rows; e.g. with 12 receive ids, rows 1 to 9 are printed.
        int topCount = 9;
        foreach (KeyValuePair<int, int> info in sortList)
        {
            index++;
            // Row format: rank, message id, count, padding, then the formatted flow.
            outString += index + " " + info.Key + " " + msgReceCountDic[info.Key] + getTab(msgReceCountDic[info.Key].ToString()) + CommonUtils.GetFlow(msgReceFlowDic[info.Key]) + "\n";
            if (index >= topCount) break;
        }

        sortList = new List<KeyValuePair<int, int>>(msgSendFlowDic);
        //从大到小排序
        sortList.Sort((KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) => { return s2.Value.CompareTo(s1.Value); });

        outString += ("发送排行：\n");
        // index is reset so the send ranking numbers from 1 again.
        index = 0;
        foreach (KeyValuePair<int, int> info in sortList)
        {
            index++;
            outString += index + " " + info.Key + " " + msgSendCountDic[info.Key] + getTab(msgSendCountDic[info.Key].ToString()) + CommonUtils.GetFlow(msgSendFlowDic[info.Key]) + "\n";
            if (index >= topCount) break;
        }
        return outString;
    }

    private static string getTab(string key)
    {
        // Width starts at 5 and only grows, to the longest count seen with more than 5 digits.
        if (key.Length > 5 && key.Length > maxCount) maxCount = key.Length;

        // Pads to width plus one: count "42" with width 5 gets 4 spaces, so the flow columns line
        // up.
        int addCount = maxCount - key.Length + 1;
        string tabStr = string.Empty;
        for (int i = 0; i < addCount; i++)
        {
            tabStr += " ";
        }
        return tabStr;
    }
}
