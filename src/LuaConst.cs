using UnityEngine;


public static class LuaConst
{
    /// <summary>
    /// lua逻辑代码目录
    /// </summary>
    public static string luaDir = Application.dataPath + "/LuaFramework/Lua";
    /// <summary>
    /// 框架lua代码
    /// </summary>
    public static string toluaDir = Application.dataPath + "/LuaFramework/ToLua/Lua";
    /// <summary>
    /// 手机运行时lua文件下载目录
    /// 可以设置为任意可读写目录
    /// </summary>
    public static string osDir = "Android";
    /// <summary>
    /// 手机运行时lua文件下载目录
    /// </summary>
    public static string luaResDir = string.Format("{0}/{1}/Lua", Application.persistentDataPath, osDir);

    /// <summary>
    /// 后台Zbs制作的目录
    /// </summary>
    public static string zbsDir = luaResDir + "/mobdebug/";

    public static bool openLuaSocket = true;
    /// <summary>
    /// The ZeroBrane debugger needs LuaSocket, so enabling it with openLuaSocket false would leave
    /// it unable to connect.
    /// </summary>
    public static bool openZbsDebugger = false;
}
