/*
 * Holds process-wide login fields, web parameters and platform flags, and reads the build name and
 * hash from the bundled version text asset. The login fields start empty or zero and are plain
 * statics that other code fills in before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDefine
{
    public static bool AndroidLocalDebug = false;
    public static bool useSDKLogin = true;
    public static bool useBrowercache = true;
	public static Dictionary<string, string> webparams = null;

	public static string rootPath;

	//登录报文
	public static string clientId = string.Empty;
	public static string ticket = string.Empty;
	public static byte account_type = 0;
	public static string account_name = string.Empty;
	public static uint timestamp = 0;
	public static byte fcm = 0;
	public static byte is_hard = 0;
	public static uint platform_id = 0;
	public static string platform_name = string.Empty;
	public static uint server_id = 0;
	public static string server_name = string.Empty;
	public static bool is_debug = false;
	public static bool is_merge = false;
	public static uint opentime = 0;
    //静态检查步骤
    public static int SC_PLAY_MOVIE = 30;
    public static int SC_LOAD_LOCAL_BUNDLE_VERSION = 31;
    public static int SC_LOAD_GAME_PRE_SOURCE = 32;
    public static int SC_SHOW_LOGIN_SCENE = 33;
    public static int SC_START_SHOW_LOGIN = 34;
    public static int SC_SDK_LOGIN_SUCC = 35;
    public static int SC_PHP_AUTH_SUCC = 36;
	public static int SC_SOCKET_CONNECT = 37;
	public static int SC_SHOW_CREATE_UI = 38;
	public static int SC_CREATE_ROLE_SUCC = 39;
	public static int SC_LOAD_ENTERGAME_SOURCE = 40;
    public static int SC_ENTER_GAME = 41;

	public static Color grayColor = Color.gray;
	public static Vector3 loadOffset = new Vector3(0, 0, 700);

	public static readonly string WEB_PARAM_CDN = "cdn";
	public static readonly string WEB_PARAM_PLATFORM = "platform";
	public static readonly string WEB_PARAM_UID = "uid";
	public static readonly string WEB_PARAM_FNPID = "fnpid";
	public static readonly string WEB_PARAM_FLAG = "flag";
	public static readonly string WEB_PARAM_NAME = "name";
	public static readonly string WEB_PARAM_TIME = "time";
	public static readonly string WEB_PARAM_PAYPATH = "pay_path";
	public static readonly string WEB_PARAM_VERSION = "version";
	public static readonly string WEB_PARAM_GAME_ADDR = "game_addr";
	public static readonly string WEB_PARAM_SERVER_NAME = "server_name";
	/// <summary>
	/// Returns an empty string when no parameters were set or the key is absent, so callers cannot
	/// tell either case apart from a stored empty value.
	/// </summary>
	public static  string GetWebParam(string key){
		if (webparams != null && webparams.ContainsKey (key)) {
			return webparams [key];
		}
		return string.Empty;
	}
	public static GameVersion version;
	public static string GetLocalVersion(){
		// Expects the asset named by GameConfig.LOCAL_VERSION_PATH to hold key=value lines: the
		// first gives the build name, the fourth gives the hash, and lines two and three are
		// skipped. For example "name=7", two lines, then "x=h1" gives "h1 v7". A missing asset or
		// a line without '=' throws.
		TextAsset txtAsset = Resources.Load(GameConfig.LOCAL_VERSION_PATH) as TextAsset;
		System.IO.StringReader sr = new System.IO.StringReader (txtAsset.text);
		string buildName = sr.ReadLine ().Split ('=')[1];
		sr.ReadLine ();
		sr.ReadLine ();
		string cppHash = sr.ReadLine ().Split ('=')[1];
		return cppHash+ " v" + buildName;
	}

	//取版本号
	public static string GetVersionCode()
	{
		TextAsset txtAsset = Resources.Load(GameConfig.LOCAL_VERSION_PATH) as TextAsset;
		System.IO.StringReader sr = new System.IO.StringReader (txtAsset.text);
		string buildName = sr.ReadLine ().Split ('=')[1];
		sr.ReadLine ();
		// These reads do not affect the result; only the first line is used.
		sr.ReadLine ();
		return buildName;
	}

	/// <summary>
	/// These are fixed answers that report an Android build wherever the code actually runs.
	/// </summary>
	public static bool UNITY_EDITOR{get{return false;}}
	public static bool UNITY_ANDROID{get{return true;}}
	public static bool UNITY_IPHONE{get{return false;}}
	public static bool UNITY_STANDALONE_WIN{get{return false;}}
	public static bool UNITY_WEBPLAYER{get{return false;}}
}
