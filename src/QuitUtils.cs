/*
 * Once isCheckQuite is turned on, checks every frame for two quit triggers. More than 100
 * exceptions counted by OutLog freezes game time and hands over to Lua's main.ErrorQuit.
 * Otherwise, the Android back key either shows the SDK's own exit dialog or freezes time and calls
 * main.EscapeQuit.
 */
using UnityEngine;
using LuaFramework;
using Com.SDK;

/// <summary>
/// 退出逻辑
/// </summary>
public class QuitUtils : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
        CheckQuitClick();
    }

    public static bool isCheckQuite = false;

    public void CheckQuitClick()
    {
        if (!isCheckQuite)
        {
            return;
        }
        if (OutLog.exceptCount > 100)
        {
            // This branch runs again every frame while the count stays above 100, so the Lua
            // function is called repeatedly.
            Time.timeScale = 0;
            SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.ErrorQuit");
        }
        // 安卓返回键
        else if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (AppStart.RunMode == SDKConst.SDK_FN && SDKConst.isSurportPlatformExitDialog)
            {
                SDKManager.showPlatformExitDialog();
            }
            else
            {
                Time.timeScale = 0;
                SingletonMonoBehaviour<LuaManager>.Instance.CallFunction("main.EscapeQuit");
            }
        }

    }

    
}
