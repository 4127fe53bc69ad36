/*
 * Holds device and network details in static strings and wraps platform calls. The SystemInfo and
 * screen fields are read once when the class is first used, while mno, nm and ip keep their
 * defaults until GetOperator, GetNetWorkType or GetIPAddress overwrite them. Most methods act only
 * on Android: each looks up the current Unity activity through UnityPlayer and calls a Java method
 * on it by name, and none of them returns a value from that call. On other platforms those methods
 * do nothing, except that GetOperator sets mno to ios on iPhone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 手机端工具
/// </summary>
public class PhoneUtil
{
    public static string os = SystemInfo.operatingSystem;
    /// <summary>
    /// Fixed default string; nothing in this class updates it.
    /// </summary>
    public static string os_version = "2.3.4";
    public static string device = SystemInfo.deviceModel;
    public static string device_type = SystemInfo.deviceType.ToString();
    /// <summary>
    /// Captured once at type initialization, so later resolution or orientation changes are not
    /// reflected here.
    /// </summary>
    public static string screen = Screen.width + "*" + Screen.height;

    /// <summary>
    /// Default operator name until GetOperator runs. On iPhone it becomes ios; on Android the Java
    /// side is called and this field is not changed here.
    /// </summary>
    public static string mno = "中国移动";

    /// <summary>
    /// Default network label, replaced by GetNetWorkType.
    /// </summary>
    public static string nm = "WIFI";

    /// <summary>
    /// Filled by GetIPAddress; stays empty until then, or on failure.
    /// </summary>
    public static string ip = string.Empty;

    public static string processInfo = string.Empty;//进程信息
    public static string deviceID = string.Empty;
    public static string phoneBrand = string.Empty;
    public static string phoneType = string.Empty;

    /// <summary>
    /// 获取手机详情
    /// </summary>
    /// <returns></returns>
    public static string GetPhoneInfoJson()
    {
        Dictionary<string, string> argDict = new Dictionary<string, string>();
        argDict.Add("deviceID", deviceID);
        argDict.Add("phoneBrand", phoneBrand);
        argDict.Add("phoneType", phoneType);
        argDict.Add("operator", mno);
        argDict.Add("netType", nm);
        argDict.Add("os", os);
        argDict.Add("osVersion", os_version);
        argDict.Add("screen", screen);
        argDict.Add("version", ClientUpdate.LatestStreamVersion);
        argDict.Add("type", "android");
        return string.Empty;
    }

    /// <summary>
    /// 震动
    /// </summary>
    public static void Vibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// 高亮屏幕,保持不休眠设置
    /// </summary>
    public static void DonotSleep()
    {
        // NeverSleep keeps the screen on for as long as this setting stays in place.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// 复制文本到手机剪贴板
    /// </summary>
    /// <param name="text"></param>
    public static void CopyTextToPhone(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // UnityPlayer.currentActivity is the running Android activity; the text is passed to
            // its CopyTextToPhone method.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("CopyTextToPhone", text);
        }
    }

    public static void GetOSVersion()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("getOSVersion");
        }
    }

    public static void GetAppVersion()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("getAppVersion");
        }
    }

    /// <summary>
    ///  是否语音sdk初始化成功
    /// </summary>
    public static void GetSpeechInitState()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("getSpeechInitSuccess");
        }
    }

    public static void ReceiveAppVersion(string str)
    {
    }

    public static void GetOperator()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("getOperator");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mno = "ios";
        }
    }

    public static void GetNetWorkType()
    {
        // Maps reachability to labels: local area network gives WIFI, carrier data gives 3G, and
        // no or unknown reachability gives NONE.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            nm = "NONE";
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            nm = "WIFI";
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            nm = "3G";
        else
            nm = "NONE";
    }

    public static void GetIPAddress()
    {
        // Tries Unity's reported address first. When that is null or empty, it falls back to the
        // first address DNS lists for this host.
        ip = Network.player.ipAddress;
        if (ip == null || ip == string.Empty)
        {
            try
            {
                string hostName = System.Net.Dns.GetHostName();
                if (hostName != null)
                {
                    System.Net.IPAddress[] ipAddresses = System.Net.Dns.GetHostAddresses(hostName);
                    if (ipAddresses.Length > 0)
                    {
                        ip = ipAddresses[0].ToString();
                    }
                }
                else
                {
                    ip = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any resolver error leaves ip empty and is logged rather than thrown.
                ip = string.Empty;
                Debug.LogError("GetIPAddress error=" + ex.Message);
            }
        }
    }

    public static void StartTalk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Recording is pointed at an audio folder under persistentDataPath.
            jo.Call("startTalk", Application.persistentDataPath + "/audio");
        }
    }

    public static void StopTalk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("stopTalk");
        }
    }

    public static void PlayTalk(string talkpath, string vcode)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("playTalk", talkpath);
        }
    }

    public static void StartPopMessage(int waitVigourTime, bool[] setMsgs)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes the streaming assets path, the wait time and the flag array to the activity's
            // openEvent method.
            jo.Call("openEvent", Application.streamingAssetsPath, waitVigourTime, setMsgs);
        }
    }
    /// <summary>
    /// 获取进程信息
    /// </summary>
    public static void GetProcessInfo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The null check and catch keep a failing Java call from propagating; the error goes
            // to OutLog instead.
            if (null != jo)
            {
                try
                {
                    jo.Call("getProcessMenInfo");
                }
                catch (Exception ex)
                {
                    OutLog.Error(null, "GetProcessInfo ERROR:" + ex.Message);
                }

            }
        }
    }
    /// <param name="bugMsg">填写的bug描述</param>
    public static void bugAlert(string bugMsg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (null != jo)
            {
                // CallStatic invokes a static Java method named unityBugAlert through the activity
                // object.
                jo.CallStatic("unityBugAlert", bugMsg);
            }
        }
    }

    public static void restartGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (null != jo)
            {
                jo.Call("restartGame");
            }
        }
    }
}
