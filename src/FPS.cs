/*
 * Measures frame rate, drives an in-game debug overlay and tracks ping. Update counts frames and,
 * each time more than half a second of real time has passed, turns the count into a rate, keeps
 * recent rates in a queue and publishes the current and trimmed-average values to World. Roughly
 * once per second of scaled time, Update rebuilds the overlay text and then zeroes World's
 * per-second traffic counters. OnGUI draws buttons that toggle text panels, wipe PlayerPrefs or
 * forward numbered commands to a Lua function; it only draws once the overlay is opened with the K
 * key or a five-finger touch. Ping requests are started from the text rebuild and polled every
 * frame, while StatData separately formats one tab-separated row of statistics.
 */
using System.Collections.Generic;
using System.Text;
using LuaFramework;
using UnityEngine;

/// <summary>
/// 调试统计帧数信息
/// </summary>
public class StatData
{
    /// <summary>
    /// One statistics sample; ToString writes these fields in the same order as the column names
    /// returned by GetTitle.
    /// </summary>
    public string date;
    public float fps;
    public float ping;
    public uint delay;
    public float speed;
    public float dist;
    public int movePointCount; //移动点数量
    public int lightCount; //光圈数量
    public int snakeCount; //毛线球数量
    public int bodyCount; //斩块数量
    public long clientMoveTimeDiff;//客户端移动时间差
    public long serverMoveTImeDiff;//服务端移动时间差
    public float secondSendFlow;//每秒发送流
    public long secondSendCount;//每秒发送数
    public float secondReceFlow;//每秒接收流
    public long secondReceCount;//每秒接收数

    /// <summary>
    /// Header row for ToString output: the 16 names line up one-to-one with the 16 fields, so
    /// adding a field means adding a column name at the same position.
    /// </summary>
    public static string GetTitle()
    {
        return "time\tfps\tping\tdelay\tspeed\tdist\tcount\tlight\tplayer\tbody\tclient_move_diff\tserver_move_diff\tsend_flow_ps\tsend_count_ps\trece_flow_ps\trece_count_ps";
    }

    public override string ToString()
    {
        // Float columns use the "f1" format (one decimal place), so an fps of 59.94 prints as
        // 59.9; integer columns and date are written as they are.
        return date + "\t" + fps.ToString("f1") + "\t" + ping + "\t" + delay + "\t" + speed.ToString("f1") + "\t" + dist.ToString("f1") + "\t" + movePointCount + "\t" + lightCount + "\t" + snakeCount + "\t" + bodyCount + "\t" + clientMoveTimeDiff + "\t" + serverMoveTImeDiff + "\t"
        + secondSendFlow.ToString("f1") + "\t" + secondSendCount + "\t" + secondReceFlow.ToString("f1") + "\t" + secondReceCount;
    }
}

public class FPS : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static FPS Instance;

    /// <summary>
    /// Real-time window in seconds for frame-rate sampling; Update takes a sample once the elapsed
    /// time exceeds it.
    /// </summary>
    private static readonly float UPDATE_TICK = 0.5f;
    private int frame;
    /// <summary>
    /// Latest sampled rate: frames counted divided by the real seconds elapsed since the previous
    /// sample.
    /// </summary>
    private float fpsnum;
    private float avgFpsNum;

    /// <summary>
    /// Overlay text rebuilt by UpdateFpsInfo and shown by OnGUI; the builder is cleared and reused
    /// rather than reallocated.
    /// </summary>
    private readonly StringBuilder fps = new StringBuilder();
    private readonly StringBuilder mydata = new StringBuilder();
    /// <summary>
    /// The button rectangles are static and read Screen.width when the class is first initialized,
    /// so they keep that layout afterwards; with a width of 1920 the row starts at x 560 and each
    /// later button sits 100 pixels further right.
    /// </summary>
    private static Rect ButtonRect = new Rect(Screen.width / 2 - 400, 0, 100, 35);

    private static Rect ButtonRectClear = new Rect(Screen.width / 2 - 400, 35, 100, 35);

    private static Rect ButtonRect2 = new Rect(Screen.width / 2 - 400 + 100, 0, 100, 35);

    private static Rect ButtonRectCustomer = new Rect(Screen.width / 2 - 400 + 200, 0, 100, 35);

    private static Rect ButtonRectCustomer1 = new Rect(Screen.width / 2 - 400 + 300, 0, 100, 35);
    private static Rect ButtonRectCustomer2 = new Rect(ButtonRectCustomer1.x + 100, 0, 100, 35);
    private static Rect ButtonRectCustomer3 = new Rect(ButtonRectCustomer2.x + 100, 0, 100, 35);
    private static Rect ButtonRectCustomer4 = new Rect(ButtonRectCustomer3.x + 100, 0, 100, 35);
    private static Rect ButtonRectCustomer5 = new Rect(ButtonRectCustomer4.x + 100, ButtonRectCustomer4.y, 100, 35);

    /// <summary>
    /// These two buttons form a column under the row, at y 135 and 170, and are drawn only while
    /// the SERVER panel is open.
    /// </summary>
    private static Rect ButtonRectCustomer9 = new Rect(Screen.width / 2 - 400 + 600, ButtonRect.height * 0 + 135, 100, 35);
    private static Rect ButtonRectCustomer10 = new Rect(Screen.width / 2 - 400 + 600, ButtonRect.height * 1 + 135, 100, 35);

    /// <summary>
    /// Each text panel drops down directly below the button it belongs to, starting at that
    /// button's bottom edge.
    /// </summary>
    private static Rect AreaRect = new Rect(ButtonRect.x, ButtonRect.y + ButtonRect.height, 200, 178 + 0);
    private static Rect DebugInfoRect = new Rect(ButtonRect2.x, ButtonRect2.y + ButtonRect2.height, 400, 400);
    private static Rect CustomerRect = new Rect(ButtonRectCustomer.x, ButtonRectCustomer.y + ButtonRect.height, 400, 400);

    /// <summary>
    /// Recent frame-rate samples. Update dequeues once the count is above 12 before adding, so the
    /// queue holds at most 13 samples, which is more than six and a half seconds of history.
    /// </summary>
    private Queue<float> fpsQueue = new Queue<float>(10);

    private float timeNow;
    private float lastInterval;
    /// <summary>
    /// Set by UpdateFpsInfo on each rebuild; while false the overlay text is left as it was and no
    /// ping is started.
    /// </summary>
    public bool isVisible = false;
    public bool canDynamicChange = false;

    /// <summary>
    /// Scaled seconds accumulated from Time.deltaTime toward the once-per-second block in Update.
    /// </summary>
    private float countTime = 0;

    private bool isOpenGUI = false;
    private bool isShowDebug = false;
    private bool isShowCustomer = false;
    
    private bool isShowDebugInfo = false;//调试信息

    /// <summary>
    /// Array snapshot of fpsQueue, replaced on each GetAvgFps call so the samples can be indexed.
    /// </summary>
    private float[] fpsSamples;
    /// <summary>
    /// Round-trip time in milliseconds shown in the overlay and updated by CheckPing.
    /// </summary>
    private uint ping;
    private int lastTouchCount;

    void Start()
    {
        Instance = this;
        frame = 0;
        // Seeds the sampling window, so the first rate is measured from Start rather than from
        // application launch.
        lastInterval = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // K toggles the whole overlay; GetKeyUp fires once per release.
        if (Input.GetKeyUp(KeyCode.K))
        {
            isOpenGUI = !isOpenGUI;
        }

        // This flips once when a fifth touch arrives, not on every frame that they are held.
        if (Input.touchCount >= 5 && lastTouchCount < 5)
        {
            isOpenGUI = !isOpenGUI;
        }
        // Stored after the check, so the next frame compares against this frame's count.
        lastTouchCount = Input.touchCount;

        frame++;

        timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + UPDATE_TICK)
        {
            // For example, 31 frames over 0.52 real seconds gives about 59.6. Using real time
            // keeps the rate correct when Time.timeScale is changed.
            fpsnum = frame / (timeNow - lastInterval);
            frame = 0;
            lastInterval = timeNow;
            World.fps = fpsnum;

            if (fpsQueue.Count > 12)
            {
                fpsQueue.Dequeue();
            }
            fpsQueue.Enqueue(fpsnum);
            // The average is computed after enqueuing, so it includes the sample just taken.
            avgFpsNum = GetAvgFps();
            World.avgFps = avgFpsNum;
        }
        // This timer uses scaled deltaTime. While Time.timeScale is 0 it stops, and neither the
        // overlay text nor World's per-second counters are refreshed, though frame-rate sampling
        // keeps running on real time.
        countTime += Time.deltaTime;
        // Polled every frame, so the ping shown keeps counting up while a request is pending.
        CheckPing();
        if (countTime >= 1)
        {
            UpdateFpsInfo();
            UploadImportantData();

            // Zeroed only after UpdateFpsInfo has copied them into the text, so the overlay shows
            // the totals of the second just finished.
            World.secondSendFlow = 0;
            World.secondReceFlow = 0;
            World.secondReceCount = 0;
            World.secondSendCount = 0;

            countTime = 0;
        }
    }

    void OnGUI()
    {
        // Nothing is drawn and no button can be clicked until the overlay is toggled on in Update.
        if (!isOpenGUI)
            return;
        if (GUI.Button(ButtonRect, " DEBUG FPS "))
        {
            isShowDebug = !isShowDebug;
        }
        if (GUI.Button(ButtonRectClear, " 清除缓存 "))
        {
            // Deletes every saved PlayerPrefs key and value for the application, not only debug
            // data.
            PlayerPrefs.DeleteAll();
        }
        if (isShowDebug)
        {
            GUI.TextArea(AreaRect, fps.ToString());
        }

        if (GUI.Button(ButtonRect2, " Debug Info "))
        {
            isShowDebugInfo = !isShowDebugInfo;
        }
        if (isShowDebugInfo)
        {
            GUI.TextArea(DebugInfoRect, OutLog.viewDebugStr);
        }

        if (GUI.Button(ButtonRectCustomer, " SERVER "))
        {
            isShowCustomer = !isShowCustomer;
        }
        if (GUI.Button(ButtonRectCustomer1, " 加兵50 "))
        {
            // These buttons send the numeric codes 1 to 5 (and 9 further down) to the Lua function
            // main.DebugServer; what each code does is decided on the Lua side.
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 1);
        }
        if (GUI.Button(ButtonRectCustomer2, " 加能量100 "))
        {
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 2);
        }
        if (GUI.Button(ButtonRectCustomer3, " 清CD "))
        {
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 3);
        }
        if (GUI.Button(ButtonRectCustomer4, " 加士气10 "))
        {
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 4);
        }
        if (GUI.Button(ButtonRectCustomer5, " 战斗结束 "))
        {
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 5);
        }
        if (isShowCustomer)
        {
            if (GUI.Button(ButtonRectCustomer9, " 自定义 "))
            {
                SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.DebugServer", 9);
            }
            if (GUI.Button(ButtonRectCustomer10, " 清除 "))
            {
                // Both the list and its display string are reset, so the text area below is empty
                // on the next draw.
                World.customerDebugs.Clear();
                World.customerDebugsStr = string.Empty;
            }
            GUI.TextArea(CustomerRect, World.customerDebugsStr);
        }
    }

    //计算平均帧率数（去除最低值，最高值数据）
    float GetAvgFps()
    {
        // Computes a trimmed mean of the queued samples. With fewer than 5 samples the latest rate
        // is returned as is; otherwise one lowest and one highest sample are dropped and the rest
        // averaged. For samples 60, 58, 61, 30, 59, the values 30 and 61 are dropped and the
        // result is (60+58+59)/3 = 59.
        if (fpsQueue.Count < 5)
        {
            return fpsnum;
        }
        // 10000 and 0 act as starting bounds, so a sample is only taken as lowest if it is under
        // 10000.
        float lowest = 10000;
        float highest = 0;
        //用临时变量记录最大值和最小值 ，还有下标；
        fpsSamples = fpsQueue.ToArray();
        // Strict comparisons keep the first index on ties. When all samples are equal and
        // positive, both indexes land on 0, so only that one sample is excluded and the mean is
        // still that value.
        int minIndex = 0, maxIndex = fpsSamples.Length - 1;
        for (int i = 0; i < fpsSamples.Length; i++)
        {
            float value = fpsSamples[i];
            if (value < lowest)
            {
                lowest = value;
                minIndex = i;
            }
            if (value > highest)
            {
                highest = value;
                maxIndex = i;
            }
        }
        uint arraySize = 0;
        float total = 0;
        //累加数组中剩余的元素（排除掉最大，最小值两个元素）
        for (int i = 0; i < fpsSamples.Length; i++)
        {
            if (fpsSamples.Length < 5)
            {
                total += fpsSamples[i];
                arraySize++;
            }
            else
            {
                if (i != minIndex && i != maxIndex)
                {
                    total += fpsSamples[i];
                    arraySize++;
                }
            }
        }
        // Guards the division in case no sample was counted.
        if (arraySize <= 0)
        {
            return 0;
        }
        //返回平均值
        return total / arraySize;
    }
    /// <summary>
    /// Starts a new Unity Ping to the socket's destination address only when none is pending, so
    /// calling it every second never stacks requests; the recorded start time feeds CheckPing's
    /// elapsed display.
    /// </summary>
    private void PingServer()
    {
        if (!string.IsNullOrEmpty(World.socket.destIp))
        {
            if (null == myPing || myPing.isDone)
            {
                myPing = new Ping(World.socket.destIp);
                startPingTime = Time.realtimeSinceStartup;
            }

        }
    }
    Ping myPing;
    float startPingTime;
    /// <summary>
    /// 检查Ping逻辑
    /// </summary>
    void CheckPing()
    {
        // With no request pending, the last ping value is kept.
        if (null == myPing)
        {
            return;
        }

        if (myPing.isDone)
        {
            // A finished request reports its own measured time; the Ping is then destroyed and
            // cleared so that PingServer may start the next one.
            ping = (uint)myPing.time;
            myPing.DestroyPing();
            myPing = null;
        }
        else
        {
            // While waiting, this shows the elapsed time so far (0.25 s since the start gives 250
            // ms), so a slow reply appears as a growing value.
            ping = (uint)((Time.realtimeSinceStartup - startPingTime) * 1000);
        }
    }
    void UpdateFpsInfo()
    {
        // On the formal server the overlay follows World.isOpenFps; on any other server it is
        // always visible.
        isVisible = AppStart.IsFormalServer ? World.isOpenFps : true;
        if (!isVisible)
            return;
        // Clears the reused builder before writing this second's lines.
        fps.Remove(0, fps.Length);

        // Both rates are truncated to whole numbers, so 59.9 shows as 59.
        fps.AppendFormat("平均/当前帧数：{0}/{1}\n", (int)avgFpsNum, (int)fpsnum);
        if (World.isOpenPing)
        {
            fps.AppendFormat("ping：{0}/{1}\n", World.socket.destIp, ping);
            // Ping requests are only started here: at most once per second, and only while
            // World.isOpenPing is set.
            PingServer();
        }
        fps.AppendFormat("连接/延时：{0}/{1}/{2}\n", World.socket.IsConnected(), World.socket.avgDelay, World.socket.delay);
        // When exceptions have occurred, the line is wrapped in the [ff0000]...[-] tag pair;
        // otherwise it is written plain.
        if (OutLog.exceptCount > 0)
        {
            fps.AppendFormat("[ff0000]报错：{0}/{1}[-]\n", OutLog.exceptCount, OutLog.errorCount);
        }
        else
        {
            fps.AppendFormat("报错：{0}/{1}\n", OutLog.exceptCount, OutLog.errorCount);
        }
        fps.AppendFormat("平台：android\n");
        // timeNow is real seconds since startup, truncated to whole seconds before formatting as
        // hours, minutes and seconds.
        fps.AppendFormat("游戏时长：{0}\n", CommonUtils.GetTimeForHMS((int)timeNow));
        fps.AppendFormat("每秒发送：{0}/{1}\n", CommonUtils.GetFlow(World.secondSendFlow), World.secondSendCount);
        fps.AppendFormat("每秒接收：{0}/{1}\n", CommonUtils.GetFlow(World.secondReceFlow), World.secondReceCount);

        fps.AppendFormat("发送流量：{0}\n", CommonUtils.GetFlow(World.totalSendFlow));
        fps.AppendFormat("接收流量：{0}\n", CommonUtils.GetFlow(World.totalReceFlow));

        fps.AppendFormat("生产速度：{0}\n", World.speed);
    }

    /// <summary>
    /// 重要数据上传
    /// </summary>
    void UploadImportantData()
    {
    }
}
