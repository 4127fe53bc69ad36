using UnityEngine;

namespace Com.SDK
{
    /// <summary>
    /// Calls into the platform SDK and the state its answers (SDKCallback) leave. Each call goes to
    /// the current activity, on the Android platform only.
    /// </summary>
    public class SDKManager
    {
        public static bool isFNSDKInit = false;
        public static int fnPlatformId;
        public static string fnPlatformTag = string.Empty;
        public static string syChannel = string.Empty;
        public static string fnChannel = string.Empty;
        public static bool isUpdateFinish = false;
        public static bool isCommonLoadingFinish = false;
        public static bool isLogining = false;
        public static bool isLoginComplete = false;
        public static bool isNoSdcard = false;
        public static bool isCheckVersionFail = false;
        public static bool isYunvaSDKInit = false;
        public static int yunvaId;
        public static bool isLocationAvailable = false;

        /// <summary>
        /// 打开游戏统计
        /// </summary>
        public static void SDKActivityOpenLog()
        {
            CallActivity("SDKActivityOpenLog");
        }

        /// <summary>
        /// Starts the SDK init unless it already succeeded.
        /// </summary>
        public static void CheckFNSDKInit()
        {
            if (!isFNSDKInit)
            {
                FNSDKInit();
            }
        }

        public static void FNSDKInit()
        {
            CallActivity("FNSDKInit");
        }

        /// <summary>
        /// 检查更新, answered by NotNewVersion, CancelNormalUpdate and the other update callbacks.
        /// </summary>
        public static void SDKAutoUpdate()
        {
            CallActivity("SDKAutoUpdate");
        }

        public static void SDKLogin()
        {
            isLogining = true;
            CallActivity("SDKLogin");
        }

        /// <summary>
        /// Asks whether a feature is supported; the answer comes to ReceiveFuncSupport.
        /// </summary>
        public static void isSurportFunc(string funcId)
        {
            CallActivity("isSurportFunc", funcId);
        }

        public static void SDKActivityBeforeLoginLog()
        {
            CallActivity("SDKActivityBeforeLoginLog");
        }

        public static void SDKBeforeQuitGame()
        {
            CallActivity("SDKBeforeQuitGame");
        }

        public static void showPlatformExitDialog()
        {
            CallActivity("showPlatformExitDialog");
        }

        private static void CallActivity(string method, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call(method, args);
            }
        }
    }
}
