/*
 * Logging helpers prefix each message with its level and, when given, the owning object, then
 * write through Unity's log. While alive, the component also listens to the engine's log stream
 * and counts exceptions and errors, including those this class writes with LogError.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏日志
/// Writes game log lines and counts the errors and exceptions the engine reports once this
/// component is running; viewDebugStr is the text the FPS overlay shows.
/// </summary>
public class OutLog : MonoBehaviour
{
    public static int exceptCount = 0;
    public static int errorCount = 0;
    public static bool reportBug = false;
    public static string viewDebugStr = string.Empty;

    private static readonly object viewLock = new object();

    void Awake()
    {
        // Counting starts here; messages logged before Awake are not counted.
        Application.logMessageReceived += OnLogMessage;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static event from keeping this destroyed component referenced.
        Application.logMessageReceived -= OnLogMessage;
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            exceptCount++;
        }
        else if (type == LogType.Error)
        {
            errorCount++;
        }
    }

    public static void Important(string msg)
    {
        Important(msg, true);
    }

    public static void Important(string msg, bool isUpload)
    {
        UnityEngine.Debug.Log("[Important] " + msg);
    }

    public static void ImportantFormat(string format, params object[] args)
    {
        Important(string.Format(format, args));
    }

    public static void Info(object obj, string msg)
    {
        UnityEngine.Debug.Log("[Info] " + Owner(obj) + msg);
    }

    public static void Debug(object obj, string msg)
    {
        UnityEngine.Debug.Log("[Debug] " + Owner(obj) + msg);
    }

    public static void Error(object obj, string msg)
    {
        UnityEngine.Debug.LogError("[Error] " + Owner(obj) + msg);
    }

    /// <summary>
    /// 界面调试信息
    /// </summary>
    public static void ViewDebug(string msg)
    {
        lock (viewLock)
        {
            // Newest message first; the lock keeps concurrent callers from losing each other's
            // line.
            viewDebugStr = msg + "\n" + viewDebugStr;
        }
        UnityEngine.Debug.Log("[View] " + msg);
    }

    /// <summary>
    /// 上报错误码
    /// </summary>
    public static void UploadErrorCode(string code, string msg)
    {
        // CodeConst turns the code into its display text; going through LogError also raises
        // errorCount.
        UnityEngine.Debug.LogError("[ErrorCode] " + code + " " + CodeConst.GetCodeShowMsg(code, msg));
    }

    private static string Owner(object obj)
    {
        // A null owner gives no prefix; otherwise the object's ToString followed by a colon.
        return obj == null ? string.Empty : obj + ": ";
    }
}
