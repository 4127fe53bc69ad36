namespace Com.Core.Loader
{
    /// <summary>
    /// Stored and Cached follow Loaded; the two failure states tell a failed download apart from a
    /// failed save.
    /// </summary>
    public enum DownLoadState
    {
        /// <summary>
        /// 初始状态
        /// </summary>
        Init,
        /// <summary>
        /// 正在加载中
        /// </summary>
        Loading,
        /// <summary>
        /// 下载完成
        /// </summary>
        Loaded,
        /// <summary>
        /// 下载完成并保存
        /// </summary>
        Stored,
        /// <summary>
        /// 下载失败
        /// </summary>
        LoadFailure,
        /// <summary>
        /// 保存失败
        /// </summary>
        StoreFailure,
        /// <summary>
        /// 已经被缓存了
        /// </summary>
        Cached
    }
}
