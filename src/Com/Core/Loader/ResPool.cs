/*
 * One shared cache mapping a url to its loaded engine object, queried by presence or by lookup.
 */
using System.Collections.Generic;

namespace Com.Core.Loader
{
    /// <summary>
    /// 资源池
    /// Resources already loaded, by their url.
    /// </summary>
    public class ResPool
    {
        public static readonly ResPool instance = new ResPool();

        private readonly Dictionary<string, UnityEngine.Object> loadedRes = new Dictionary<string, UnityEngine.Object>();

        public bool hasLoadedRes(string url)
        {
            return loadedRes.ContainsKey(url);
        }

        public UnityEngine.Object getLoaedRes(string url)
        {
            UnityEngine.Object res;
            // TryGetValue leaves res null when the url is absent, so null means not loaded.
            loadedRes.TryGetValue(url, out res);
            return res;
        }
    }
}
