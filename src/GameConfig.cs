/*
 * Holds global paths and flags, and builds the runtime download and cache paths from key=value
 * config text. InitConfig must run after versionType is set and before any derived path is read,
 * because those paths stay null until then. AddSchedule timestamps numbered startup steps into a
 * shared dictionary that callers read back through GetSchedules.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameConfig{
	/// <summary>
	/// The file-time suffix makes the URL differ on each launch, so a cache cannot serve an old
	/// copy.
	/// </summary>
	public static string CONFIG_PATH = "http://cdnres.example/android_cn/config.cfg?t=" + DateTime.Now.ToFileTimeUtc();

	public static string LOCAL_VERSION_PATH = "version";
	public static  string CDN_RES_PATH = "http://10.0.4.14:9203/stable/";

	public static string REMOTE_VERSION_PATH;
	public static string CACHE_VERSION_PATH;
	public static string REMOTE_UPDATES_PATH;
	public static string GAMECORE_PATH;
	public static string versionType = VERSION_STABLE;
	public static bool useCacheResource = false;

	/// <summary>
	/// On Android, Application.dataPath is the package file, so together with FILE_SYMBOL this
	/// forms a jar URL into its assets folder.
	/// </summary>
	public static readonly string LocalBundlePath = Application.dataPath + "!/assets/Assetbundles/";

	public static readonly string FILE_SYMBOL = "jar:file://";
	public static string LOCAL_GAMECORE_PATH;

	public static string CACHE_PATH;

	private static Dictionary<string, string> configs = new Dictionary<string, string>();

	public static bool inited = false;

    public static string programVer;

    public static GameVersion curentResVersion;
    public static GameVersion curentProgramVersion;

	public static void InitConfig(string configText){
		inited = true;
		
		configs.Clear ();
		System.IO.StringReader sr = new System.IO.StringReader (configText);
		string line = string.Empty;
		while((line = sr.ReadLine()) != null){
			if(string.IsNullOrEmpty(line)){
				continue;
			}
			// Only the text between the first and second '=' becomes the value, so a value that
			// contains '=' is cut short. A non-empty line without '=' throws, and a repeated key
			// keeps its last value.
			string[] values = line.Split ('=');
			configs [values [0]] = values [1];
		}

		LOCAL_GAMECORE_PATH = FILE_SYMBOL + LocalBundlePath + "gamecore.data";
		CACHE_PATH = Application.persistentDataPath + GetConfig ("cache_path")  + "/";
		Debug.Log ("CACHE_PATH:"+ CACHE_PATH);
		// The key depends on versionType; e.g. the default stable gives "stable_cdnres_path".
		CDN_RES_PATH = GetConfig (versionType + "_cdnres_path");
		REMOTE_VERSION_PATH = CDN_RES_PATH + "/version.cfg?t=" + DateTime.Now.ToFileTimeUtc();
		CACHE_VERSION_PATH = CACHE_PATH + "/version.cfg";
		REMOTE_UPDATES_PATH = CDN_RES_PATH + "/updates.cfg?t=" + DateTime.Now.ToFileTimeUtc();
		GAMECORE_PATH = CACHE_PATH + "/gamecore.data";
	}

    public static void SetProgramVersion(string ver)
    {
        programVer = ver;
    }

    private static string RelpaceParams(string value) {
        value = value.Replace("${ver}", programVer);
        return value;
	}

	private static string GetConfig(string key){
		string value = string.Empty;
		// A missing key leaves value null, which the path concatenations in InitConfig treat as
		// empty.
		configs.TryGetValue (key, out value);
		return value;
	}



	/* 构建设置 */
	public const string VERSION_DEV = "dev";
	public const string VERSION_STABLE = "stable";
	public const string VERSION_BETA = "beta";
	public static bool showIcon = true;
	public static bool patchTestMode = false;
	
	public static bool isTestMember = false;

	public static bool isTestLogin = false;

	/*  初始化阶段 静态检查步骤 */
	public static int SC_GAME_SETUP = 0;
	public static int SC_CHECK_NETWORK = 1;
	public static int SC_INIT_LOCAL_VER = 2;
	public static int SC_DOWN_REMOTE_CONFIG = 3;
	public static int SC_DOWN_REMOTE_VER = 4;
	public static int SC_CHECK_LOCAL_CACHE = 5;
	public static int SC_COPY_LOCALASSETS_TO_CACHE = 6;
	public static int SC_CHECK_APK_UPDATE = 7;
	public static int SC_CHECK_RES_UPDATE = 8;
	public static int SC_DOWN_UPDATES_TXT = 9;
	public static int SC_DOWN_RES_LIST = 10;
	public static int SC_LOAD_GAMESTART = 11;

	private static Dictionary<int, float> schedules = new Dictionary<int, float>();
	public static void AddSchedule(int key){
		if (schedules.ContainsKey (key)) {
			Debug.LogError ("重复添加步骤统计" + key);
		} else {
			// The first call for a step wins; a repeat only logs an error, so the stored time is
			// when the step was first reached.
			schedules [key] = Time.realtimeSinceStartup;
		}
	}

	public static Dictionary<int, float> GetSchedules(){
		// Returns the live dictionary, so callers see later steps and can modify it.
		return schedules;
	}
	public static Dictionary<int, float>.Enumerator GetSchedulesEnumerator(){
		return schedules.GetEnumerator ();
	}
}
