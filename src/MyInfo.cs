/// <summary>
/// 玩家自己的信息
/// </summary>
public class MyInfo
{
    /// <summary>
    /// Bytes of head images kept in the cache.
    /// </summary>
    public long cacheHeadSize;
}
