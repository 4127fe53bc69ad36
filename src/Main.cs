/*
 * Game entry component. Start runs the startup sequence once: UI, device flags, three sockets,
 * config tables, player settings, sound and the login module. It then creates an AppStart object
 * whose update-check-done event adds the logging, FPS, quit and coroutine components, starts the
 * Lua manager and sets up the SDK. Update advances the shared server tick from frame time, then
 * lets the network manager, timer heap and sound manager do their per-frame work. On destroy or
 * quit the main socket is closed and cleared.
 */
using UnityEngine;
using Com.Net;
using Com.Utils;
using Com.Data;
using Com.Utils.Timer;

/// <summary>
/// 游戏脚本入口
/// </summary>
public class Main : MonoBehaviour
{
    public Main()
    {
        
    }
    private OutLog log;

    private CanvasGroup cg;

    private float tickRest;

    void Start()
    {

        GameStart();
    }

    /// <summary>
    /// 启动游戏
    /// </summary>
    void GameStart()
    {
        // Keeps Update, and with it the server tick and socket handling, running while the app is
        // not focused.
        Application.runInBackground = true;

        //初始化UI
        ViewManager.InitUI();

        //初始化设备
        InitDevice();
        //初始化socket
        InitSocket();

        //初始化Config表
        InitConfig();

        //初始化玩家本地配置
        SettingCfg.LoadSetting();

        //初始化声音管理器
        SoundManager.Init();

       

        //初始化模块
        InitModule();
        
        //检测代码和资源更新
        CheckUpdate();
    }

    /// <summary>
    /// 检车代码和资源更新
    /// </summary>
    void CheckUpdate()
    {
        GameObject appStart = new GameObject("AppStart");
        AppStart appStartScript = appStart.AddComponent<AppStart>();
        // The handlers run in the order they were added: components first, then the Lua manager,
        // then the SDK.
        appStartScript.OnCheckUpdateOver += InitScript;

        appStartScript.OnCheckUpdateOver += StartLuaScript;
        

        appStartScript.OnCheckUpdateOver += InitSDK;
    }

	//初始化sdk
	private void InitSDK()
	{
        if (World.isDebug)
        {
            OutLog.ViewDebug("InitSDK:" + AppStart.RunMode);
        }
        // The platform answers the calls below by messaging this object ("Main") by name.
        gameObject.AddComponent<Com.SDK.SDKCallback>();
		// Only the three listed run modes get extra setup; any other mode goes straight to the
		// auto-update call.
		switch (AppStart.RunMode) {
			case Com.SDK.SDKConst.SDK_DEVELOP:
				OutLog.Important("game start 21:develop mode", false);
				// In develop mode the logger's bug reporting is switched on.
				OutLog.reportBug = true;
				break;
			case Com.SDK.SDKConst.SDK_4399:
				OutLog.Important("game start 21:4399 mode", false);
				Com.SDK.SDKManager.SDKActivityOpenLog();
				break;
			case Com.SDK.SDKConst.SDK_FN:
				Com.SDK.SDKManager.CheckFNSDKInit();
				OutLog.Important("game start 21:fengniao mode", false);
				break;
		}
		Com.SDK.SDKManager.SDKAutoUpdate ();
	}

    /// <summary>
    /// 刷新
    /// </summary>
    void Update()
    {
        // Whole milliseconds go to serverTick and the fraction is carried to the next frame, so
        // serverTick keeps up with real time.
        tickRest += Time.deltaTime * 1000;
        // Example: two frames of 16.7 ms add 16 and then 17 (0.7 + 16.7 = 17.4), and 0.4 is
        // carried to the next frame.
        World.serverTick += (ulong)tickRest;
        tickRest %= 1;
        // Socket handling, timers and sound all run after serverTick has advanced for this frame,
        // in this order.
        NetManager.Instance.HandleSocket();
        TimerHeap.Tick();
        SoundManager.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    /// <summary>
    /// 初始化脚本
    /// </summary>
    void InitScript()
    {
        // Keeps the added OutLog in a field; these components are added only once the update check
        // ends, not in Start.
        log = gameObject.AddComponent<OutLog>();

        if (World.isOpenFps)
            gameObject.AddComponent<FPS>();

        gameObject.AddComponent<QuitUtils>();

        gameObject.AddComponent<CoroutineUtil>();
    }

	/// <summary>
	/// 初始化Config表
	/// </summary>
    void InitConfig()
	{
        TDataController.Instance.InitData();
    }

	/// <summary>
	/// 初始化模块
	/// </summary>
	void InitModule()
	{
        Singleton<LoginControl>.Instance.Init();
    }

    void StartLuaScript()
    {
        LuaFramework.LuaManager luaScript = gameObject.AddComponent<LuaFramework.LuaManager>();
        luaScript.InitStart();
        // The quit check calls into the entry script, so it opens once that script has started.
        QuitUtils.isCheckQuite = true;
    }

    /*=================测试开始=================*/
    void OnGUI()
	{
    }

    private float GetAlpha()
    {
        return cg.alpha;
    }

    private void SetAlpha(float alpha)
    {
        cg.alpha = alpha;
    }
    /*=================测试结束=================*/

    /// <summary>
    /// 初始化设备信息
    /// </summary>
    void InitDevice()
    {
        NetworkReachability nr = Application.internetReachability;
        // Any state other than carrier data, including no connection at all, counts as wifi.
        if (nr == NetworkReachability.ReachableViaCarrierDataNetwork)
            World.isWifi = false;
        else
            World.isWifi = true;
    }

    void InitSocket()
    {
        // All three sockets share the same pair of NetManager handlers for status and data.
        World.socket = new NetSocket(SocketType.MainSocket);
        World.socket.SetStatusListener(NetManager.Instance.ReceiveNetStatus);
        World.socket.SetDataListenner(NetManager.Instance.ReceiveNetData);
        World.fightSocket = new NetSocket(SocketType.FightSocket);
        World.fightSocket.SetStatusListener(NetManager.Instance.ReceiveNetStatus);
        World.fightSocket.SetDataListenner(NetManager.Instance.ReceiveNetData);
        World.watchSocket = new NetSocket(SocketType.WatchSocket);
        World.watchSocket.SetStatusListener(NetManager.Instance.ReceiveNetStatus);
        World.watchSocket.SetDataListenner(NetManager.Instance.ReceiveNetData);
    }

    void OnDestroy()
    {
        // Only the main socket is closed here; the fight and watch sockets are left as they are.
        if (World.socket != null)
        {
            World.socket.Close(false);
            // Clearing the field means that when both quit and destroy run, the second one skips
            // the close.
            World.socket = null;
        }
    }

    void OnApplicationQuit()
    {
        if (World.socket != null)
        {
            World.socket.Close(false);
            World.socket = null;
        }
    }
}
