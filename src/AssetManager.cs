/*
 * Loads asset bundles and the assets inside them from a queue driven by the frame loop, caches the
 * results and delivers them through callbacks keyed by file, asset name and type; it also
 * downloads remote images one at a time. An asset request first checks the shared bundles and the
 * asset cache, then registers its callback under an asset key and joins
 * waitingLoadAssetBundleList. Update moves the head of that list into loadingAssetsBundleDic and
 * starts LoadAssetInAssetBundle, which loads the bundle, takes out the asset or scene, unloads the
 * bundle and fires every callback stored for the key. Bundles loaded through
 * LoadAndCacheSharedAsset stay open in sharedAssetDic and serve later requests directly. Image
 * downloads follow a parallel path: two URL queues, a per-URL callback table and the isLoadingHead
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Core.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetManager : MonoBehaviour
{
    private LoadAssetFinish<UnityEngine.Object> firstLoadCallback;
    /// <summary>
    /// Requests not yet started, in arrival order; Update takes index 0, and
    /// AddWaitingLoadAssetBundleLoader drops a request whose asset key is already waiting here.
    /// </summary>
    private List<AssetBundleLoader> waitingLoadAssetBundleList = new List<AssetBundleLoader>();
    /// <summary>
    /// Pending callbacks per asset key from GetAssetKey; several requests for one key are combined
    /// into one multicast delegate, and Callback removes and fires them all at once.
    /// </summary>
    private Dictionary<string, Delegate> cachedAssetsCallbackDic = new Dictionary<string, Delegate>();
    /// <summary>
    /// Bundles kept open by LoadAndCacheSharedAsset, by file name; LoadAsset serves any file found
    /// here synchronously from the open bundle, bypassing the queue.
    /// </summary>
    private Dictionary<string, AssetBundleLoader> sharedAssetDic = new Dictionary<string, AssetBundleLoader>();
    /// <summary>
    /// Assets kept after a load whose loader had isCache set, by asset key; a hit calls back at
    /// once without touching any bundle.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> cachedAssetDic = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Loads in progress by file name; Update starts a new one only while the count is below
    /// maxLoadingNum.
    /// </summary>
    private Dictionary<string, AssetBundleLoader> loadingAssetsBundleDic = new Dictionary<string, AssetBundleLoader>();
    /// <summary>
    /// When false, the public bundle loaders answer at once: the shared and plain loaders call back
    /// with null, and the map overload returns without calling back.
    /// </summary>
    private bool isLoadAssetBundel = true;            // 是否加载AB包
    /// <summary>
    /// With the value 1, each bundle load finishes before Update starts the next.
    /// </summary>
    private int maxLoadingNum = 1;

    private static volatile AssetManager instance = null;
    /// <summary>
    /// True while LoadHeadByWWW runs; Update starts no other image download until every exit path
    /// of that coroutine clears it.
    /// </summary>
    private bool isLoadingHead;
    /// <summary>
    /// URLs whose downloaded texture is stored in headDic; Update drains this queue before
    /// headLoadQueueNoCache.
    /// </summary>
    private Queue<string> headLoadQueue = new Queue<string>();
    /// <summary>
    /// URLs downloaded for their callbacks only; the texture is not stored in headDic.
    /// </summary>
    private Queue<string> headLoadQueueNoCache = new Queue<string>();
    /// <summary>
    /// Image URLs by ulong id, merged across AddHeadUrl calls with later values overwriting earlier
    /// ones.
    /// </summary>
    private Dictionary<ulong, string> headUrlDic = new Dictionary<ulong, string>();
    private Dictionary<string, UnityEngine.Object> headDic = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Callbacks per image URL waiting for a download, combined into one multicast delegate per
    /// URL.
    /// </summary>
    private Dictionary<string, Delegate> headCallbackDic = new Dictionary<string, Delegate>();
    /// <summary>
    /// Read by AddHeadUrl, which casts the entry for its key to LoadHeadUrlFinish.
    /// </summary>
    private Dictionary<uint, Delegate> callDic = new Dictionary<uint, Delegate>();
    private uint callbackType;
    // 单例模式
    #region Singleton

    public static AssetManager Instance
    {
        // Created on first access by adding the component to the scene object named "GameManager";
        // that object must exist at that point, because Find returns null otherwise and the
        // AddComponent call then fails.
        get
        {
            if (instance == null)
            {
                GameObject gameMgr = GameObject.Find("GameManager");
                instance = gameMgr.AddComponent<AssetManager>();
                instance.maxLoadingNum = 1;
            }
            return instance;
        }
    }
    #endregion

    //异步加载下一个AB资源
    private void Update()
    {
        // Starts at most one queued load per frame. With maxLoadingNum at 1 the loading table is
        // empty whenever this branch runs, so the ContainsKey check matters only for larger
        // limits; a request whose file is already loading is removed from the queue without being
        // started.
        if (waitingLoadAssetBundleList.Count > 0 && loadingAssetsBundleDic.Count < this.maxLoadingNum)
        {
            AssetBundleLoader loader = waitingLoadAssetBundleList[0];
            if (! loadingAssetsBundleDic.ContainsKey(loader.fileName))
            {
                lock (loadingAssetsBundleDic)
                {

                    loadingAssetsBundleDic.Add(loader.fileName, loader);
                }
                StartCoroutine(this.LoadAssetInAssetBundle(loader));

            }
            lock (waitingLoadAssetBundleList)
            {
                waitingLoadAssetBundleList.RemoveAt(0);
            }
        }
        // One image download runs at a time, and cached requests go before uncached ones.
        if (isLoadingHead == false && headLoadQueue.Count > 0)
        {
            StartCoroutine(LoadHeadByWWW(headLoadQueue.Dequeue()));
        }
        else if (isLoadingHead == false && headLoadQueueNoCache.Count > 0)
        {
            StartCoroutine(LoadHeadByWWW(headLoadQueueNoCache.Dequeue(),false));

        }
    }

    // 首次进入场景需要加载的资源信息
    public void FirstLoad(LoadAssetFinish<UnityEngine.Object> callback)
    {
        this.firstLoadCallback = callback;
    }

    // 加载公共的AssetBundle
    public void LoadAndCacheSharedAsset(string fileName, LoadAssetFinish<UnityEngine.Object> callback)
    {
        // With bundle loading off, the callback is called with null at once.
        if (isLoadAssetBundel == false)
        {
            callback(null);
            return;
        }

        string path = FileUtils.GetAssetBundlePath(fileName);
        AssetBundleLoader loader = new AssetBundleLoader(path, fileName, null, null, false, DownLoadState.Init, false, false);
        // Two calls made before the first load ends will both load the bundle; the check inside
        // LoadAndCacheAllAsset keeps only the first loader and unloads the other.
        if (! sharedAssetDic.ContainsKey(fileName))
            StartCoroutine(LoadAndCacheAllAsset(true, loader, callback));
        else
        {
            // An already shared file calls back synchronously with the open AssetBundle itself,
            // not an asset from it.
            if (callback != null)
                callback(sharedAssetDic[fileName].assetBundle);
        }
    }

    // 加载AssetBundle文件，如果还有其他依赖包，也会被加载
    public void LoadAssetBundle(string fileName, LoadAssetFinish<UnityEngine.Object> callback)
    {
        if (isLoadAssetBundel == false)
        {
            callback(null);
            return;
        }

        string path = FileUtils.GetAssetBundlePath(fileName);
        AssetBundleLoader loader = new AssetBundleLoader(path, fileName, null, null, false, DownLoadState.Init, false, false);
        // Each call loads the bundle anew; LoadAndCacheAllAsset passes the bundle to the callback
        // and unloads it as soon as the callback returns, so the callback must take what it needs
        // from it before returning.
        StartCoroutine(LoadAndCacheAllAsset(false, loader, callback));
    }

    /// <summary>
    /// Builds names from the map id: mapId 12 gives file "map_12.unity3d" and scene name "12".
    /// </summary>
    public void LoadSceneLevel(int mapId, LoadAssetFinish<GameObject> callback)
    {
        if (isLoadAssetBundel == false)
        {
            return;
        }

        string fileName = "map_" + mapId + ".unity3d";
        string assetName = mapId.ToString();
        LoadSceneLevel(fileName, assetName, callback);
    }

    public void LoadSceneLevel(string fileName, string assetName, LoadAssetFinish<GameObject> callback)
    {
        fileName = fileName.ToLower();
        string path = FileUtils.GetAssetBundlePath(fileName);
        // Goes through the private LoadAsset with isScene true, so LoadAssetInAssetBundle loads
        // the scene named assetName and passes null to the callback.
        this.LoadAsset<GameObject>(path, fileName, callback, assetName, false, true, true);
    }

    /// <summary>
    /// Defaults to synchronous asset loading inside the bundle, unlike LoadAsset&lt;T&gt;, whose
    /// default is asynchronous.
    /// </summary>
    public AssetBundleLoader LoadGameObject(string fileName, LoadAssetFinish<GameObject> callback, string assetName = null, bool cache = false, bool isAsyncLoad = false)
    {
        return this.LoadAsset<GameObject>(fileName, callback, assetName, cache, isAsyncLoad);
    }

    public AssetBundleLoader LoadAsset<T>(string fileName, LoadAssetFinish<T> callback, string assetName = null, bool cache = false, bool isAsyncLoad = true) where T : UnityEngine.Object
    {
        // Reduces a path to a bundle file name: "UI/Panels/Main.prefab" is lowered, idx is 9 and
        // idx2 is 14, so Substring(10, 4) gives "main" and the result is "main.unity3d". A name
        // without '.' is kept as given, slashes included.
        fileName = fileName.ToLower();
        int idx = fileName.LastIndexOf('/');
        int idx2 = fileName.LastIndexOf('.');
        if (idx2 > -1)
        {
            fileName = fileName.Substring(idx + 1, (idx2 - idx - 1));
            fileName += ".unity3d";
        }
        string path = FileUtils.GetAssetBundlePath(fileName);
        return this.LoadAsset<T>(path, fileName, callback, assetName, cache, false, isAsyncLoad);
    }

    /// <summary>
    /// Resolves a request in this order: shared bundle, asset cache, joining a running load,
    /// queuing. The first two call back synchronously before returning.
    /// </summary>
    private AssetBundleLoader LoadAsset<T>(string path, string fileName, LoadAssetFinish<T> callback, string assetName = null, bool cache = false, bool isScene = false, bool isAsyncLoad = true) where T : UnityEngine.Object
    {
        if (this.sharedAssetDic.ContainsKey(fileName))
        {
            // Loaded synchronously from the open shared bundle; a missing asset or one of another
            // type reaches the callback as null, and the result is not put in cachedAssetDic.
            UnityEngine.Object asset = LoadAsset(this.sharedAssetDic[fileName], assetName, typeof(T));
            if (callback != null)
            {
                T tAsset = asset as T;
                callback(tAsset);
            }
            return this.sharedAssetDic[fileName];
        }

        string assetKey = GetAssetKey(fileName, assetName, typeof(T));
        if (this.cachedAssetDic.ContainsKey(assetKey))
        {
            if (callback != null)
            {
                T tAsset = cachedAssetDic[assetKey] as T;
                callback(tAsset);
            }

            // The returned loader is created in the Cached state and is not queued; it only
            // describes the request.
            return new AssetBundleLoader(path, fileName, typeof(T), assetName, cache, DownLoadState.Cached, isScene, isAsyncLoad);
        }

        // The callback is registered before the in-progress check, so a load that is already
        // running for this asset delivers it when it finishes under the same key; another asset of
        // that file is queued.
        if (callback != null)
            this.AddCallback<T>(assetKey, callback);

        // A running load is joined only when its file, asset name and type give the same key; the
        // caller gets that running loader back.
        if (loadingAssetsBundleDic.ContainsKey(fileName) && GetAssetKey(fileName, loadingAssetsBundleDic[fileName].assetName, loadingAssetsBundleDic[fileName].assetType) == assetKey)
        {
            return loadingAssetsBundleDic[fileName];
        }

        // If a request with the same key is already waiting, AddWaitingLoadAssetBundleLoader drops
        // this loader and it is never started; the callback registered above still fires when the
        // waiting one finishes.
        AssetBundleLoader loader = new AssetBundleLoader(path, fileName, typeof(T), assetName, cache, DownLoadState.Init, isScene, isAsyncLoad);
        this.AddWaitingLoadAssetBundleLoader(loader);
        return loader;
    }

    #region private function

    /// <summary>
    /// Runs one load taken from the queue: bundle, then asset or scene, then unload, then removal
    /// from loadingAssetsBundleDic and the callbacks. Removing the file from that table is what
    /// lets Update start the next queued load.
    /// </summary>
    private IEnumerator LoadAssetInAssetBundle(AssetBundleLoader loader)
    {
        // 用于选择性的卸载依赖包
        List<AssetBundleLoader> dependLoaderList = new List<AssetBundleLoader>();

        // 加载AssetBundle中的内容
        yield return StartCoroutine(loader.LoadAssetBundle());

        string assetKey = GetAssetKey(loader.fileName, loader.assetName, loader.assetType);
        if (loader.isScene == false)
        {
            UnityEngine.Object asset = null;
            if (loader.isAsyncLoad == true)
            {
                // The request is null when the bundle did not reach the Loaded state; the asset
                // then stays null and the callbacks receive null.
                AssetBundleRequest request = LoadAssetAsync(loader, loader.assetName, loader.assetType);
                if (request != null)
                {
                    yield return request;
                    asset = request.asset;
                }
            }
            else
            {
                asset = LoadAsset(loader, loader.assetName, loader.assetType);
            }

            if (loader.isCache)
            {
                // A failed load stores null here as well, so later requests for the key get null
                // from the cache.
                this.cachedAssetDic[assetKey] = asset;
            }

            if (loader.state == DownLoadState.Loaded && loader.isDelayUnload == false)
            {
                // Unloading with false keeps assets already taken from the bundle valid; a loader
                // with isDelayUnload set keeps its bundle open.
                loader.UnloadAssetBundle(false);
                foreach (AssetBundleLoader abloader in dependLoaderList)
                {
                    abloader.UnloadAssetBundle(false);
                }
            }

            lock (loadingAssetsBundleDic)
            {
                loadingAssetsBundleDic.Remove(loader.fileName);
            }
            // The file leaves the loading table before the callbacks run, so a callback that asks
            // for the same asset again queues a fresh load instead of joining this finished one.
            this.Callback(assetKey, asset);
        }
        else
        {
            // Waits for the scene to load by name from the opened bundle, calls back with null,
            // and only then unloads the bundle and forces a full garbage collection.
            yield return StartCoroutine(LoadSceneLevel(loader, loader.assetName));
            this.Callback(assetKey, null);

            loader.UnloadAssetBundle(false);
            foreach (AssetBundleLoader abloader in dependLoaderList)
            {
                abloader.UnloadAssetBundle(false);
            }
            lock (loadingAssetsBundleDic)
            {
                loadingAssetsBundleDic.Remove(loader.fileName);
            }

            System.GC.Collect();
        }
    }

    /// <summary>
    /// When no asset name is given it is taken from the file name: "map_3.unity3d" gives idx -1 and
    /// idx2 5, so the name is "map_3"; a file name without '.' is used whole after its last '/'.
    /// </summary>
    private AssetBundleRequest LoadAssetAsync(AssetBundleLoader loader, string assetName, Type assetType)
    {
        AssetBundleRequest request = null;
        if (loader.state == DownLoadState.Loaded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                int idx = loader.fileName.LastIndexOf('/');
                int idx2 = loader.fileName.LastIndexOf('.');
                if (idx2 > -1)
                {
                    assetName = loader.fileName.Substring(idx + 1, (idx2 - idx - 1));
                }
                else
                {
                    assetName = loader.fileName.Substring(idx + 1, loader.fileName.Length - idx - 1);
                }
            }
            request = loader.assetBundle.LoadAssetAsync(assetName, assetType);
        }
        return request;
    }

    private IEnumerator LoadSceneLevel(AssetBundleLoader loader, string sceneName)
    {
        AsyncOperation loadLevel = SceneManager.LoadSceneAsync(sceneName);
        // Stores the operation on the loader, the same object LoadAsset returned to the caller, so
        // its progress can be read there.
        loader.loadSceneOperation = loadLevel;
        yield return loadLevel;
    }

    /// <summary>
    /// Duplicates are detected by asset key, so a second request for another asset in the same
    /// file is queued too.
    /// </summary>
    private void AddWaitingLoadAssetBundleLoader(AssetBundleLoader loader)
    {
        // Each request is compared with every waiting loader by asset key, so the cost grows with
        // the queue length.
        lock (waitingLoadAssetBundleList)
        {
            // 判断重复加入情况
            foreach (AssetBundleLoader abLoader in waitingLoadAssetBundleList)
            {
                if (GetAssetKey(abLoader.fileName, abLoader.assetName, abLoader.assetType) == GetAssetKey(loader.fileName, loader.assetName, loader.assetType))
                {
                    return;
                }
            }
            this.waitingLoadAssetBundleList.Add(loader);
        }
    }

    /// <summary>
    /// Callbacks for one key accumulate in registration order; Callback later invokes them in that
    /// order.
    /// </summary>
    private void AddCallback<T>(string assetKey, LoadAssetFinish<T> callback)where T : UnityEngine.Object
    {
        if (this.cachedAssetsCallbackDic.ContainsKey(assetKey) == false)
        {
            this.cachedAssetsCallbackDic[assetKey] = callback;
        }
        else
        {
            LoadAssetFinish<T> tmp = this.cachedAssetsCallbackDic[assetKey] as LoadAssetFinish<T>;
            tmp += callback;
            this.cachedAssetsCallbackDic[assetKey] = tmp;
        }
    }

    /// <summary>
    /// Takes the delegate out of the table before invoking, so a callback that registers again for
    /// the same key waits for the next load instead of being called in this pass. DynamicInvoke
    /// calls each entry by reflection because the table stores untyped Delegate; an exception from
    /// one callback is thrown wrapped in TargetInvocationException and the remaining callbacks are
    /// not called.
    /// </summary>
    private void Callback(string assetKey, UnityEngine.Object obj)
    {
        Delegate del = null;
        lock (cachedAssetsCallbackDic)
        {
            if (this.cachedAssetsCallbackDic.ContainsKey(assetKey))
            {
                del = this.cachedAssetsCallbackDic[assetKey];
                this.cachedAssetsCallbackDic.Remove(assetKey);
            }
        }

        if (del != null)
        {
            foreach (Delegate d in del.GetInvocationList())
            {
                d.DynamicInvoke(new object[]{obj});
            }
        }
    }

    /// <summary>
    /// Synchronous counterpart of LoadAssetAsync with the same default-name rule; returns null when
    /// the bundle is not Loaded or holds no matching asset.
    /// </summary>
    private UnityEngine.Object LoadAsset(AssetBundleLoader loader, string assetName, Type assetType)
    {
        UnityEngine.Object asset = null;
        if (loader.state == DownLoadState.Loaded)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                int idx = loader.fileName.LastIndexOf('/');
                int idx2 = loader.fileName.LastIndexOf('.');
                if (idx2 > -1)
                {
                    assetName = loader.fileName.Substring(idx + 1, (idx2 - idx - 1));
                }
                else
                {
                    assetName = loader.fileName.Substring(idx + 1, loader.fileName.Length - idx - 1);
                }
            }
            UnityEngine.Object obj = loader.assetBundle.LoadAsset(assetName, assetType);
            if (obj != null)
                asset = obj;
        }

        return asset;
    }

    /// <summary>
    /// Concatenates file name, asset name or "main" when it is null, and the short type name:
    /// ("ui.unity3d", "btn", GameObject) gives "ui.unity3dbtnGameObject". A null name and an asset
    /// literally named "main" therefore give the same key, while an empty name gives a different
    /// one.
    /// </summary>
    private string GetAssetKey(string fileName, string assetName, Type assetType)
    {
        string assetKey;
        if (assetName != null)
        {
            assetKey = fileName + assetName;
        }
        else
        {
            assetKey = fileName + "main";
        }

        assetKey += assetType.Name;
        return assetKey;
    }

    /// <summary>
    /// Loads a whole bundle and hands the AssetBundle itself to the callback. With cache set, the
    /// first loader for a file is kept in sharedAssetDic and a duplicate finishing later is
    /// unloaded and replaced by the stored one; without cache the bundle is unloaded once the
    /// callback returns. A failed load is logged and the callback is not called.
    /// </summary>
    private IEnumerator LoadAndCacheAllAsset(bool cache, AssetBundleLoader loader, LoadAssetFinish<UnityEngine.Object> callback)
    {
        yield return StartCoroutine(loader.LoadAssetBundle());

        if (loader.state == DownLoadState.Loaded)
        {
            if (cache == true)
            {
                lock (sharedAssetDic)
                {
                    if (!sharedAssetDic.ContainsKey(loader.fileName))
                        sharedAssetDic.Add(loader.fileName, loader);
                    else
                    {
                        loader.UnloadAssetBundle(false);
                        loader = sharedAssetDic[loader.fileName];
                    }
                }
            }

            if (callback != null)
            {
                callback(loader.assetBundle);
                if (cache == false)
                {
                    loader.UnloadAssetBundle(false);
                    loader = null;
                }
            }
        }
        else
        {
            OutLog.Error(this, "loading error: state=" + loader.state + ", file=" + loader.fileName);
        }
    }
    #endregion

    //接口
    public void StartCoroutineLoad(System.Collections.IEnumerator routine)
    {
        // Lets code outside a MonoBehaviour run a coroutine on this component.
        StartCoroutine(routine);
    }
    //接收所有的QQ文章的头像的url
    public void AddHeadUrl(Dictionary<ulong, string> UrlDic, uint key) 
    {
        foreach (KeyValuePair<ulong, string> n in UrlDic) {
            headUrlDic[n.Key] = n.Value;
        }
        // After merging, the whole accumulated table, not just this call's entries, goes to the
        // callback stored under key; that callback stays in callDic for later calls.
        if (headUrlDic.Count > 0 && callDic.ContainsKey(key)) {
            LoadHeadUrlFinish call = callDic[key] as LoadHeadUrlFinish;
            call(headUrlDic);
        }

    }
    //请求一个头像
    public void LoadHead(string url, LoadAssetFinish<UnityEngine.Object> callback)
    {
        // A cache hit calls back synchronously. Requesting the same uncached URL twice enqueues it
        // twice: the first download fires both callbacks, and the second finds no callbacks and
        // changes nothing.
        if (headDic.ContainsKey(url))
        {
            callback(headDic[url]);
        }
        else
        {
            this.headLoadQueue.Enqueue(url);
            this.AddHeadCallback<UnityEngine.Object>(url, callback);
        }
    }
    public void LoadImageNoCache(string url, LoadAssetFinish<UnityEngine.Object> callback)
    {
        // No cache lookup is made, so every call starts a fresh download.
        this.headLoadQueueNoCache.Enqueue(url);
        this.AddHeadCallback<UnityEngine.Object>(url, callback);
    }
    public UnityEngine.Object GetHeadFromCache(string url)
    {
        if (headDic.ContainsKey(url))
        {
            return headDic[url];
        }
        return null;
    }

    /// <summary>
    /// A failed download is retried once. If the retry fails too, the error is reported and the
    /// callbacks for the URL are not called and stay in headCallbackDic.
    /// </summary>
    IEnumerator LoadHeadByWWW(string url,bool isCache = true)
    {
        isLoadingHead = true;
        WWW www = new WWW(url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            HeadCallback(url, www.texture,isCache);
            www.Dispose(); www = null;
            isLoadingHead = false;
        }
        else
        {
            www.Dispose(); www = null;
            www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                HeadCallback(url, www.texture, isCache);
                www.Dispose(); www = null;
                isLoadingHead = false;
            }
            else
            {
                string error = www.error;
                // When the marker occurs, the error text is cut to end 11 characters after the
                // marker's start before being reported.
                int start = error.IndexOf("img.example/");
                if (start > -1)
                {
                    error = error.Substring(0, start+11);
                }
                OutLog.UploadErrorCode(CodeConst.C1210_DownloadImg_Failed, error);
                isLoadingHead = false;
                www.Dispose(); www = null;
            }
        }
    }

    /// <summary>
    /// Same accumulation as AddCallback, keyed by URL instead of asset key.
    /// </summary>
    private void AddHeadCallback<T>(string url, LoadAssetFinish<T> callback) where T : UnityEngine.Object
    {
        if (this.headCallbackDic.ContainsKey(url) == false)
        {
            this.headCallbackDic[url] = callback;
        }
        else
        {
            LoadAssetFinish<T> tmp = this.headCallbackDic[url] as LoadAssetFinish<T>;
            tmp += callback;
            this.headCallbackDic[url] = tmp;
        }
    }

    /// <summary>
    /// Runs the callbacks first and then caches; the texture is stored only when at least one
    /// callback was waiting. Its raw byte size is added to World.myInfo.cacheHeadSize, and the
    /// empty catch swallows any exception from that count, such as when obj is not a Texture2D.
    /// </summary>
    private void HeadCallback(string url, UnityEngine.Object obj,bool isCache = true)
    {
        Delegate del = null;
        lock (headCallbackDic)
        {
            if (this.headCallbackDic.ContainsKey(url))
            {
                del = this.headCallbackDic[url];
                this.headCallbackDic.Remove(url);
            }
        }

        if (del != null)
        {
            foreach (Delegate d in del.GetInvocationList())
            {
                d.DynamicInvoke(new object[] { obj });
            }
            if (isCache == true) {
                    headDic[url] = obj;
                try
                {
                    World.myInfo.cacheHeadSize += (obj as Texture2D).GetRawTextureData().Length;
                }
                catch { }
                
        }
        }
    }
}
