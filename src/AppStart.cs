using System.Collections;
using UnityEngine;

/// <summary>
/// 启动与更新检测
/// Holds the run settings and checks for updates: the CDN config is downloaded and handed to
/// GameConfig, then OnCheckUpdateOver is raised and the login screen opens. A failed download is
/// reported and the game goes no further.
/// </summary>
public class AppStart : MonoBehaviour
{
    /// <summary>
    /// 0 develop, 1 4399, 2 fengniao (see SDKConst).
    /// </summary>
    public static int RunMode = 0;
    public static int ServerType = 0;
    public static bool UseAssetbundle = true;
    public static UrlCfg cfg;
    public static bool IsFormalServer = false;

    public System.Action OnCheckUpdateOver;

    void Start()
    {
        StartCoroutine(CheckUpdate());
    }

    IEnumerator CheckUpdate()
    {
        GameConfig.AddSchedule(GameConfig.SC_DOWN_REMOTE_CONFIG);
        WWW www = new WWW(GameConfig.CONFIG_PATH);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            OutLog.UploadErrorCode(CodeConst.C1000_LoadCfgFail, www.error);
            yield break;
        }
        GameConfig.InitConfig(www.text);
        if (OnCheckUpdateOver != null)
        {
            OnCheckUpdateOver();
        }
        // 打开登录界面: the handlers above added CoroutineUtil and started Lua; ServerListView closes DefaultView.
        Singleton<DefaultView>.Instance.OpenView();
        Singleton<ServerListView>.Instance.OpenView();
        EventDispatcher.TriggerEvent(GameEvent.UI_Open_LoginView);
        // Start-up loading is over: the platform's NotNewVersion may now start its login.
        Com.SDK.SDKManager.isCommonLoadingFinish = true;
    }
}
