/*
 * Receives the platform and voice SDK's callbacks, each a string payload, then updates shared
 * static state on SDKManager, SDKConst and PhoneUtil and forwards most events to Lua functions
 * under SDKProxy or NotifyPanel. Startup runs through FnSdkInitSuccess or FnSdkInitFailed, then
 * the update-check handlers, which all end in AutoUpdateEnd, then the login handlers. Multi-field
 * payloads are split on SDK separators and read by fixed index, so a payload with too few fields
 * throws at that index. SDKConst holds the function ids, the support flags that ReceiveFuncSupport
 * writes and the mode-to-name mapping.
 */
using UnityEngine;

namespace Com.SDK
{
	public class SDKCallback : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it points at whichever instance woke last; static helpers reach the
		/// component through it.
		/// </summary>
		public static SDKCallback Instance;
		/// <summary>
		/// Counts failed SDK init attempts for this instance; it is never reset, so the limit
		/// covers the whole session.
		/// </summary>
		private int tryTime = 0;

		void Awake ()
		{
			Instance = this;
		}

		public void FnSdkInitSuccess (string msg)
		{
			if (World.isDebug) {
				OutLog.ViewDebug ("FnSdkInitSuccess:" + msg);
			}
			OutLog.Important ("game start:sdk init complete");
			// The payload needs at least seven fields: field 0 must parse as an int, and fields 1
			// to 6 are copied as they are. With fewer fields this throws after isFNSDKInit is
			// already true, and timeScale is not restored.
			string[] splitResult = msg.Split (SDK.SDK_SPLIT);
			SDKManager.isFNSDKInit = true;
			SDKManager.fnPlatformId = int.Parse (splitResult [0]);
			SDKManager.fnPlatformTag = splitResult [1];
			PhoneUtil.deviceID = splitResult [2];
			PhoneUtil.phoneBrand = splitResult [3];
			PhoneUtil.phoneType = splitResult [4];
			SDKManager.syChannel = splitResult [5];
			SDKManager.fnChannel = splitResult[6];
			// Puts scaled time back to normal speed once the SDK is up.
			Time.timeScale=1;
		}

		public void FnSdkInitFailed (string msg)
		{
			if (World.isDebug) {
				OutLog.ViewDebug ("FnSdkInitFailed:" + msg);
			}
			// A new init attempt is queued on every failure, including the one that quits: tryTime
			// goes 1, 2, 3, 4, so the fourth failure calls Application.Quit.
			TimerHeap.AddTimer (2000, 0, SDKManager.FNSDKInit);
			tryTime ++;
			if (tryTime > 3) {
				OutLog.Important ("SDK初始化异常 退出");
				Application.Quit ();
			}
			OutLog.Important ("game start:sdk init fail!!!");
		}

		public void SdkExitComplete (string msg)
		{
			if (World.isDebug) {
				OutLog.Important ("game start:sdk exit complete");
			}
			Application.Quit ();
		}

		public void NotNewVersion (string msg)
		{
			OutLog.Important ("game start:version is lastest new");
			// Set even when login is deferred, so the update result is recorded whichever branch
			// runs.
			SDKManager.isUpdateFinish = true;
			// Login starts here only if common loading has already finished and no login is in
			// progress. Otherwise this callback only records isUpdateFinish.
			if (SDKManager.isCommonLoadingFinish && !SDKManager.isLogining) {
				SDKManager.SDKLogin ();
				// The ids "1" to "8" queried here match the funcId cases that ReceiveFuncSupport
				// writes into the SDKConst flags.
				SDKManager.isSurportFunc (SDKConst.FUNC_showPlatformExitDialog);
				SDKManager.isSurportFunc (SDKConst.FUNC_hideFloatBar);
				SDKManager.isSurportFunc (SDKConst.FUNC_logout);
				SDKManager.isSurportFunc (SDKConst.FUNC_showBBS);
				SDKManager.isSurportFunc (SDKConst.FUNC_showFloatBar);
				SDKManager.isSurportFunc (SDKConst.FUNC_showGameCenter);
				SDKManager.isSurportFunc (SDKConst.FUNC_showUserCenter);
				SDKManager.isSurportFunc (SDKConst.FUNC_switchUser);
			}
			// Runs on every path, logged in or not, so the post-update step always follows a
			// version result.
			AutoUpdateEnd ();
		}
		/// <summary>
		/// 渠道切换账户回调
		/// </summary>
		public void AccountSetCallBack (string msg)
		{
			OutLog.Important ("game start:AccountSetCallBack:" + msg);
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.AccountSetCallBack");
		}

		public void NotSDCard (string msg)
		{
			OutLog.Important ("check update:no sdcard");
			SDKManager.isNoSdcard = true;
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.NotSDCard");
		}

		public void CancelForceUpdate (string msg)
		{
			OutLog.Important ("check update:cancel force update");
			// A declined forced update ends the game, while a declined normal update (below)
			// carries on as if updated.
			ForceQuitGame ();
		}

		public void CancelNormalUpdate (string msg)
		{
			OutLog.Important ("check update:cancel normal update");
			AutoUpdateEnd ();
		}

		public void CheckVersionFailure (string msg)
		{
			OutLog.Important ("check update:check version failure");
			LuaFramework.LuaManager.Instance.CallFunction ("NotifyPanel.ShowMiddleAutoClose", "版本检测失败");
			// Version-check failure is not fatal: the flag is recorded, a notice is shown and
			// startup continues through AutoUpdateEnd.
			SDKManager.isCheckVersionFail = true;
			AutoUpdateEnd ();
		}

		/// <summary>
		/// Shared end point for NotNewVersion, CancelNormalUpdate and CheckVersionFailure.
		/// </summary>
		void AutoUpdateEnd ()
		{
			OutLog.Important ("AutoUpdateEnd");
			SDKManager.SDKActivityBeforeLoginLog ();
		}

		public void NetWorkError (string msg)
		{
			OutLog.Important ("check update:network error");
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.NetWorkError");
		}

		public void SsjjsyException (string msg)
		{
			OutLog.Important ("check update:SsjjsyException:" + msg);
		}

		public void LoginComplete (string msg)
		{
			// The flag is set before the split, so a payload with fewer than three fields still
			// marks login complete and then throws before Lua is told.
			SDKManager.isLoginComplete = true;
			OutLog.ImportantFormat ("LoginComplete {0}", msg);
			string[] strArray = msg.Split (SDK.SDK_SPLIT);
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LoginComplete", strArray [0], strArray [1], strArray [2]);
		}

		public void LoginFailed (string msg)
		{
			if (World.isDebug) {
				OutLog.ImportantFormat ("game start:login LoginFailed = {0}", msg);
			}
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LoginFailed");
		}

		public void LoginSwitchUserComplete (string msg)
		{
			OutLog.Important ("game start:login switch user complete");
		}

		public void LogoutComplete (string msg)
		{
			OutLog.Important ("game start:logout complete");
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LogoutComplete");
		}
		/// <summary>
		/// 强制更新进入loading
		/// </summary>
		public static void OnForceUpdateLoading ()
		{
			if (World.isDebug) {
				OutLog.Important ("game start:OnForceUpdateLoading complete");
			}
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.OnForceUpdateLoading");
		}

		public void LoginError (string errmsg)
		{
			if (World.isDebug) {
				OutLog.ImportantFormat ("LoginError:{0}", errmsg);
			}
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LoginError");
		}

		public void LoginCancel (string msg)
		{
			if (World.isDebug) {
				OutLog.ImportantFormat ("LoginCancel {0}", msg);
			}
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LoginCancel");
		}

		public void LoginException (string msg)
		{
			if (World.isDebug) {
				OutLog.ImportantFormat ("LoginException {0}", msg);
			}
			OutLog.Important ("LoginException");
		}

		public void QuitGame ()
		{
			OutLog.Important ("Application quit called");
			// The editor on Windows and Independent run mode quit directly. Every other case hands
			// the quit to SDKManager.SDKBeforeQuitGame.
			if (Application.platform == RuntimePlatform.WindowsEditor || AppStart.RunMode == RunMode.Independent) {
				Application.Quit ();
			} else {
				SDKManager.SDKBeforeQuitGame ();
			}
		}

		public void ForceQuitGame ()
		{
			OutLog.Important ("Application force quit called");
			Application.Quit ();
		}

		public void ReceiveFuncSupport (string text)
		{
			OutLog.ImportantFormat ("ReceiveFuncSupport: {0}", text);
			// The payload is an id and a value split on SDK.EQUAL_TAG. For example, fields "3" and
			// "1" set isSurportShowBBS to true. Any value other than exactly "1" gives false, ids
			// outside 1 to 8 change nothing, and a missing second field throws.
			string[] strArray = text.Split (SDK.EQUAL_TAG);
			int funcId = int.Parse (strArray [0]);
			bool value = strArray [1] == "1";
			switch (funcId) {
			case 1:
				SDKConst.isSurportHideFloatBar = value;
				break;
			case 2:
				SDKConst.isSurportLogout = value;
				break;
			case 3:
				SDKConst.isSurportShowBBS = value;
				break;
			case 4:
				SDKConst.isSurportShowFloatBar = value;
				break;
			case 5:
				SDKConst.isSurportShowGameCenter = value;
				break;
			case 6:
				SDKConst.isSurportPlatformExitDialog = value;
				break;
			case 7:
				SDKConst.isSurportShowUserCenter = value;
				break;
			case 8:
				SDKConst.isSurportSwitchUser = value;
				break;
			}
		}

		public void DebugInfo (string text)
		{
			if (World.isDebug) {
				OutLog.Important (text);
			}
		}

		public void YVSDkInitSuccess (string text)
		{
			OutLog.Important ("YVSDkInitSuccess");
			SDKManager.isYunvaSDKInit = true;
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.YVSDkInitSuccess");
		}

		public void YVSDkLoginSuccess (string text)
		{
			string[] strArray=text.Split(SDK.SDK_SPLIT);
			// A first field that is not an int throws here, before the log and the Lua
			// notification.
			SDKManager.yunvaId=int.Parse(strArray[0]);
			
			if (World.isDebug) {
				OutLog.Important ("YVSDkLoginSuccess");
			}
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.YVSDkLoginSuccess");
		}

		public void YVSDkVoiceMicSuc (string text)
		{
			OutLog.ImportantFormat ("YVSDkVoiceMicSuc = {0}", text);
			int result = int.Parse (text);
			// Only a result of 1 reaches Lua. Other integers are just logged above, and a
			// non-integer payload throws at the parse.
			if (result == 1) {
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.YVSDkVoiceMicSuc");
			}
		}

		public void Notify (string text)
		{
			// Null or empty text shows nothing.
			if (!string.IsNullOrEmpty (text)) {
				LuaFramework.LuaManager.Instance.CallFunction ("NotifyPanel.ShowMiddleAutoClose", text);
			}

		}

		public void YVSDkVoiceMicFail (string text)
		{
			OutLog.ImportantFormat ("YVSDkVoiceMicFail = {0}", text);
		}
		/// <summary>
		/// 实时语音文本回调
		/// </summary>
		public void YVSDkRealTimeVoiceMsgNotify (string text)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.YVSDkRealTimeVoiceMsgNotify",text);
		}

		/// <param name="text">Text.</param>
		public void YVSDkVoiceDeviceUnavailable (string text)
		{
			LuaFramework.LuaManager.Instance.CallFunction("NotifyPanel.ShowMiddleAutoClose", text);
		}

		public void LocationChanged (string text)
		{
			string[] strArray = text.Split (SDK.SPLIT_TAG);
			// The Lua function receives the fields split on SDK.SPLIT_TAG as an array.
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LocationChanged", strArray);
		}

		public void GetGPSState (string text)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.GPSState", text);
		}

		public void GetLocationState (string text)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.LocationState", text);
		}
		/// <summary>
		/// 语音识别不可用。
		/// </summary>
		public void SpeechUnAvailable (string text)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.SpeechUnAvailable", text);
		}
		/// <summary>
		/// 语音识别结果
		/// </summary>
		public void SpeechRecognizeResult (string text)
		{
			string[] errorInfo = text.Split (SDK.SDK_SPLIT);
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.SpeechRecognizeResult", errorInfo);
		}

		public void SpeechVolumeChanged (string text)
		{
			// The volume must be an integer string; Lua receives the parsed int.
			int volumepass = int.Parse (text);
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.SpeechVolumeChanged", volumepass);
		}

		public void UploadVoiceSucc (string vcode)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.UploadVoiceSucc", vcode);
		}

		public void UploadVoiceFail (string vcode)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.UploadVoiceFail", vcode);
		}

		public void DownloadVoiceSucc (string url)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.DownloadVoiceSucc", url);
		}

		public void DownloadVoiceFail (string msg)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.DownloadVoiceFail", msg);
		}

		public void SpeechEndTalk (string msg)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.SpeechEndTalk");
		}

		public void PlayTalkComplete (string msg)
		{
			LuaFramework.LuaManager.Instance.CallFunction ("SDKProxy.PlayTalkComplete");
		}

		public void LocationAvailable (string text)
		{
			// The payload is ignored; this callback only sets the flag.
			SDKManager.isLocationAvailable = true;
		}

		public void ReceiveQuitGame (string text)
		{
			Application.Quit ();
		}

		public void ReceiveDeviceID (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveDeviceID={0}", str);
			PhoneUtil.deviceID = str;
		}

		public void ReceiveOperator (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveOperator={0}", str);
			PhoneUtil.mno = str;
		}

		public void ReceiveNetWorkType (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveNetWorkType={0}", str);
			PhoneUtil.nm = str;
		}

		public void ReceiveWeithAndHeight (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveWeithAndHeight={0}", str);
			PhoneUtil.screen = str;
		}

		public void ReceiveOSVersion (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveOSVersion={0}", str);
			PhoneUtil.os_version = str;
		}

		public void ReceiveOSName (string str)
		{
			OutLog.ImportantFormat ("game start:ReceiveOSName={0}", str);
			PhoneUtil.os = str;
		}

		public void ReceivePhoneBrand (string str)
		{
			OutLog.ImportantFormat ("game start:ReceivePhoneBrand={0}", str);
			PhoneUtil.phoneBrand = str;
		}

		public void ReceivePhoneType (string str)
		{
			OutLog.ImportantFormat ("game start:ReceivePhoneType={0}", str);
			PhoneUtil.phoneType = str;
		}

		public void ReceiveProcessInfo (string str)
		{
			// The raw list is kept on PhoneUtil before scanning, so it is stored even when no tool
			// matches.
			PhoneUtil.processInfo = str;

			bool result = false;
			string resultStr = string.Empty;
			// Lowercasing first makes the marker check and package matching ignore case.
			string temp = str.ToLower ();
			string[] tempList = temp.Split ('\n');
			foreach (string item in tempList) {
				//1532|com.android.launcher3|应用启动器
				if (item.IndexOf ("splitline") > -1) {
					// Lines from the first one containing the marker onward are not checked.
					break;
				}
				string[] tempIteml = item.Split ('|');

				// Each line is read as id|package|label. For the sample line above, the first
				// field is "1532", not "0", so it is skipped. Only lines whose first field is
				// exactly "0" and that have a package field are checked.
				if (tempIteml == null || tempIteml.Length < 2) {
					continue;
				}
				if (tempIteml [0] != "0") {
					continue;
				}
				string tempPackage = tempIteml [1];
				Com.Data.TCheatTool checkitem = Com.Data.TCheatTool.CheckIsCheatTool (tempPackage);
				if (checkitem != null) {
					result = true;
					// Every matching line is appended in full after the tool's name, one per line,
					// so a single log entry lists all matches.
					resultStr += string.Format ("{0}（{1}）\n", checkitem.name, item);
				}
			}
			// Cheat tools found are reported through the important log.
			if (result) {
				OutLog.Important ("cheat tool:" + resultStr);
			}
		}
	}

	public class SDKConst
	{
		/// <summary>
		/// Mode numbers that getSdkName maps to a name.
		/// </summary>
		public const int SDK_DEVELOP = 0;
		public const int SDK_4399 = 1;
		public const int SDK_FN = 2;
		public const int SDK_IOS = 3;
		public const int SDK_IOS_JAILBREAK = 4;
		/// <summary>
		/// Function ids passed to SDKManager.isSurportFunc. As numbers they are the cases in
		/// SDKCallback.ReceiveFuncSupport.
		/// </summary>
		public const string FUNC_hideFloatBar = "1";
		public const string FUNC_logout = "2";
		public const string FUNC_showBBS = "3";
		public const string FUNC_showFloatBar = "4";
		public const string FUNC_showGameCenter = "5";
		public const string FUNC_showPlatformExitDialog = "6";
		public const string FUNC_showUserCenter = "7";
		public const string FUNC_switchUser = "8";

		/// <summary>
		/// 是否支持显示用户中心界面
		/// </summary>
		public static bool isSurportShowUserCenter = true;
		/// <summary>
		/// 是否支持显示游戏中心（公告板）
		/// </summary>
		public static bool isSurportShowGameCenter = true;
		/// <summary>
		/// 是否支持显示悬浮球界面
		/// </summary>
		public static bool isSurportShowFloatBar = true;
		/// <summary>
		/// 是否支持隐藏悬浮球界面
		/// </summary>
		public static bool isSurportHideFloatBar = true;
		/// <summary>
		/// 是否支持登出
		/// </summary>
		public static bool isSurportLogout = true;
		/// <summary>
		/// 是否支持登出，重新进入登录界面
		/// </summary>
		public static bool isSurportSwitchUser = true;
		/// <summary>
		/// 是否支持退出（退游界面）
		/// </summary>
		public static bool isSurportPlatformExitDialog = true;
		/// <summary>
		/// 是否支持论坛界面
		/// </summary>
		public static bool isSurportShowBBS = true;
		public static int PLATFORM_4399 = 1;
		///uc编号，飞牛平台特殊专用
		public static int PLATFORM_UC		= 5;
		/// <summary>
		/// 91编号，飞牛平台特殊专用
		/// </summary>
		public static int PLATFORM_91		= 7;
		/// <summary>
		/// 当乐编号，飞牛平台特殊专用
		/// </summary>
		public static int PLATFORM_DN		= 8;  
		/// <summary>
		/// 乐逗编号，飞牛平台特殊专用
		/// </summary>
		public static int PLATFORM_LEDOU		= 10; //乐豆  
		/// <summary>
		/// 小米编号，飞牛平台特殊专用
		/// </summary>
		public static int PLATFORM_XIAOMI	= 14; //小米

		public static string getSdkName	(int mode)
		{
			// Mode 0 falls through to mode 1 and returns the same name. Any value outside 0 to 4
			// returns "unknow".
			switch (mode) {
			case SDKConst.SDK_DEVELOP:
			case SDKConst.SDK_4399:
				return "4399";
			case SDKConst.SDK_FN:
				return "fn";
			case SDKConst.SDK_IOS:
				return "ios_cn";
			case SDKConst.SDK_IOS_JAILBREAK:
				return "root_cn";
			default:
				return "unknow";
			}
		}
	}
}
