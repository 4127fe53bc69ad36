/*
 * Keeps a single NetManager that pumps the socket on each HandleSocket call and routes received
 * packets by command id. Handlers registered with AddCmd are called and then announced through
 * CmdEventDispatcher, while unregistered ids go to the Lua function Network.NetMsg. It also keeps
 * the last reported link status and a timer that gates a network check to once every 10 seconds.
 * NetEvent holds event name strings.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

namespace Com.Net
{
    public class NetEvent
    {
        public static string NetLinkOk = "NetEvent.NetLinkOk";
        public static string NetLinkOk1 = "NetEvent.NetLinkOk1";
        public static string NetLinkFail = "NetEvent.NetLinkFail";
        public static string NetTryReconnect = "NetEvent.NetTryReconnect";
    }

    public class NetManager
    {
        private static NetManager _instance;
		private Dictionary<int, NetDataCallback> netDataCallbackDic;

		public bool canSendHeartbeat;

        protected NetManager()
        {
            netDataCallbackDic = new Dictionary<int, NetDataCallback>();
            this.status = NetStatus.None;
        }

        /// <summary>
        /// The instance is created on first access; the constructor is protected, so this is the
        /// only way to obtain one.
        /// </summary>
        public static NetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetManager();
                    _instance.status = NetStatus.None;
                }
                return _instance;
            }
        }

        public NetStatus status
        {
            get;
            private set;
        }

        public void HandleSocket()
        {
            World.socket.Update();

            CheckNet();
        }

		private float checkNetTime;

		private void CheckNet()
		{
			// Accumulates frame time and resets it once it reaches 10 seconds, so the battle and
			// logout, kick and ban conditions below are evaluated only on those ticks.
			checkNetTime += Time.deltaTime;
			if (checkNetTime < 10.0f)
			{
				return;
			}
			checkNetTime = 0;

			if (!World.isInBattle)
			{
				return;
			}

			if (World.isLogout || World.isKick || World.isBan)
			{
				return;
			}
		}

		public bool canCheckBgp = false;
		public void CheckBgp()
		{
			if (!canCheckBgp)
			{
				return;
			}

		}

        /// <summary>
        /// Restarts the 10-second window from zero.
        /// </summary>
        public void ResetCheckNetTime()
        {
            checkNetTime = 0;
        }

        /// <summary>
        /// The first callback registered for a cmd wins; nulls and repeats are logged and ignored,
        /// so RemoveCmd must run before a handler can be replaced.
        /// </summary>
        public void AddCmd(int cmd, NetDataCallback callback)
        {
            if (callback == null)
            {
                OutLog.Error(this, "callback is null:cmd=" + cmd);
                return;
            }
            if (netDataCallbackDic.ContainsKey(cmd))
            {
                OutLog.Error(this, "cmd regist repeat! cmd=" + cmd);
                return;
            }
            netDataCallbackDic.Add(cmd, callback);
        }

        public void RemoveCmd(int cmd)
        {
            if (netDataCallbackDic.ContainsKey(cmd))
            {
                netDataCallbackDic.Remove(cmd);
            }
        }

        private int max;
        private int i;
        private NetData data;

        public void ReceiveNetData(NetData data)
        {
            // Counts every packet, whether it is handled here or not.
            World.secondReceCount ++;

            if (netDataCallbackDic.ContainsKey(data.cmd))
            {
                // The C# handler runs before the dispatcher event.
                netDataCallbackDic[data.cmd](data);
                CmdEventDispatcher.TriggerCmd(data.cmd);
            }
            else
            {
                LuaFramework.LuaManager.Instance.CallFunction("Network.NetMsg", data);
            }
        }

        private bool IsImportCmd(int cmd)
        {
            return cmd == 1004;
        }

        public void ReceiveNetStatus(NetStatus status)
        {
            this.status = status;
            switch (status)
            {
                case NetStatus.LinkOk:
                    break;
                case NetStatus.LinkFail:
                case NetStatus.LinkTimeout:
                    break;
                case NetStatus.Linking:
                    break;
            }
        }
    }
}
