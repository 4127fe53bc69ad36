using UnityEngine;

/// <summary>
/// 服务器时间
/// The server time in seconds as of the last heartbeat reply, and the client clock at that moment.
/// </summary>
public class ServerTime
{
    public static uint serverTime;
    public static float clientTime;

    /// <summary>
    /// Takes the server's time in milliseconds.
    /// </summary>
    public static void checkServerTime(ulong serverMs)
    {
        serverTime = (uint)(serverMs / 1000);
        clientTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The server time now: the last server time plus the whole seconds passed on the client since.
    /// </summary>
    public static uint GetServerTimeReal()
    {
        return serverTime + (uint)(Time.realtimeSinceStartup - clientTime);
    }
}
