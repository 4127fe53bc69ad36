    /// <summary>
    /// BGP服务器头数量
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// The number of BGP server headers.
        /// </summary>
        private const int BGP_COUNT = 1;
    }
