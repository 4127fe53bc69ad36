/// <summary>
/// 客户端更新
/// </summary>
public class ClientUpdate
{
    /// <summary>
    /// The newest resource version known to the client.
    /// </summary>
    public static string LatestStreamVersion = string.Empty;
}
