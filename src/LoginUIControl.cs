/*
 * Reacts to socket events from EventDispatcher and hands the login flow to Lua functions through
 * LuaManager. A control-socket link schedules either the first login with the cached account or a
 * reconnect notice that also stops the retry timer. A link failure schedules a Lua failure handler
 * unless the player is kicked, banned, in the background or a GM disconnect time is set.
 * NetTryReconnect starts a countdown timer that calls World.socket.Reconnect until attempts run
 * out, and tryConnectTimerId is the state that lets the link handlers cancel it.
 */
using UnityEngine;
using Com.Net;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine.SceneManagement;

public class LoginControl : BaseControl<LoginControl>
{
    private int tryTime = 0;
    private uint tryConnectTimerId;

    private bool isDealPlayState = false;

    public LoginControl()
    {

    }
    public override void Init()
    {
        base.Init();
    }


    /// <summary>
    /// Last accepted reconnect time per socket, in seconds since startup, used to ignore retries
    /// closer together than 5 seconds.
    /// </summary>
    private Dictionary<SocketType, float> socketReconnectTime = new Dictionary<SocketType, float>();
    protected override void NetListener()
    {
        base.NetListener();
        EventDispatcher.AddEventListener<bool,SocketType> (NetEvent.NetLinkOk, NetLinkOk);
        EventDispatcher.AddEventListener<bool, SocketType>(NetEvent.NetLinkFail, NetLinkFail);
        EventDispatcher.AddEventListener<SocketType>(NetEvent.NetTryReconnect, NetTryReconnect);

    }


    private void NetLinkOk(bool isReconnect, SocketType type)
    {
        switch (type)
        {
            case SocketType.ControlSocket:
                // The session is live again: heartbeats start, and a later drop starts the retry loop
                // in NetTryReconnect.
                World.CheckHert(true);
                World.isLogout = false;
                if (!isReconnect)
                {
                    // A first connection starts login with the account read from PlayerPrefs by
                    // LoginModel.
                    TimerHeap.AddTimer(30, 0,  () =>
                    {
                        string cache = Singleton<LoginModel>.Instance.GetAccountCache();
                        OutLog.Important("网络已连接正在登录", false);
                        SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("LoginController.BeginLogin", cache);
                    });
                    
                }
                else
                {
                    TimerHeap.AddTimer(30, 0,  () =>
                    {
                        // Stops the retry countdown started in NetTryReconnect now that the link
                        // is back.
                        TimerHeap.DelTimer(tryConnectTimerId);
                        OutLog.Important("网络恢复，正在帮你重连", false);
                        SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("LoginController.RetryContentTimes", 1);
                    });

                }
                break;
            case SocketType.NetmapSocket:
                break;
        }
    }

    private void NetLinkFail(bool isReconnect, SocketType type)
    {
        if (type == SocketType.FightSocket || type == SocketType.WatchSocket)
            return;

        if (World.isKick || World.isBan)
            return;

        if (GmCfg.disconnectTime > 0) return;

        // The retry timer is removed before the background check, so the countdown stops even when
        // no failure message is shown.
        TimerHeap.DelTimer(tryConnectTimerId);

        if (World.isInBackground)
            return;

        if (isReconnect)
        {
            TimerHeap.AddTimer(30, 0,  () =>
            {
                OutLog.Important("网络已断开，返回登录界面重新登录", false);
                SingletonMonoBehaviour<LuaManager>.Instance.CallFunction ("LoginController.NetConnetFail");
            });
        } else
        {
            TimerHeap.AddTimer(30, 0,  () =>
            {
                OutLog.Important("无法连接到服务器", false);
                SingletonMonoBehaviour<LuaManager>.Instance.CallFunction ("LoginController.CannotConnet");
            });
        }
    }

    private void NetTryReconnect(SocketType type)
    {
        if (type == SocketType.FightSocket) return;

        if (GmCfg.disconnectTime > 0) return;

        if (World.isLogout || World.isKick || World.isBan || World.isRunInBackgroud)
            return;

        if (World.isInBackground)
            return;

        // The first request per socket always proceeds; later ones within 5 seconds of the last
        // accepted one are dropped: accepted at 10.0, a call at 13.0 is ignored, and one at 15.2
        // proceeds and becomes the new mark.
        if (!socketReconnectTime.ContainsKey(type))
        {
            socketReconnectTime[type] = Time.realtimeSinceStartup;
        }
        else
        {
            if ((Time.realtimeSinceStartup - socketReconnectTime[type]) < 5)
                return;

            socketReconnectTime[type] = Time.realtimeSinceStartup;
        }

        switch (type)
        {
            case SocketType.ControlSocket:
                World.socket.ClearHeartbeatCount ();
                // The count is set to 15 and decremented once before scheduling, so each firing
                // calls Reconnect with 14, 13 and so on down to 1, and the firing at 0 gives up:
                // it marks the player logged out and tells Lua the retry failed.
                tryTime = 15;
                // Any earlier countdown is removed first so only one retry timer runs.
                TimerHeap.DelTimer (tryConnectTimerId);
                OutLog.Important("网络已断开，正在帮您重连中", false);
                tryTime--;
                tryConnectTimerId = TimerHeap.AddTimer(500, 2000, () =>
                {
                    if (tryTime <= 0)
                    {
                        TimerHeap.DelTimer(tryConnectTimerId);
                        World.isLogout = true;
                        SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.CloseNotifyPanel");
                        SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("LoginController.RetryContentFalse");
                    }
                    else {
                        World.socket.Reconnect(tryTime);
                        SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.OpenNotifyPanel", "网络已断开，正在帮您重连中:" + tryTime);
                        tryTime--;
                    }
                });
                break;
            case SocketType.WatchSocket:
                break;
        }
    }
}

public class LoginEvent
{

}
