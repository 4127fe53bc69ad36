/*
 * Describes one bundle request and loads it. The constructor records what is wanted.
 * LoadAssetBundle, run as a coroutine, opens the file at path and moves state from Loading to
 * Loaded or LoadFailure. UnloadAssetBundle releases the opened bundle.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Com.Core.Loader
{
    /// <summary>
    /// One asset bundle request: where the bundle is, which asset of which type is wanted, and how
    /// it is kept. LoadAssetBundle opens the bundle and ends Loaded or LoadFailure.
    /// </summary>
    public class AssetBundleLoader
    {
        public string path;
        public string fileName;
        public Type assetType;
        public string assetName;
        public bool isCache;
        public bool isScene;
        public bool isAsyncLoad;
        /// <summary>
        /// Not taken by the constructor, so it stays false until set directly.
        /// </summary>
        public bool isDelayUnload;
        public DownLoadState state;
        public AssetBundle assetBundle;
        public AsyncOperation loadSceneOperation;

        public AssetBundleLoader(string path, string fileName, Type assetType, string assetName, bool isCache, DownLoadState state, bool isScene, bool isAsyncLoad)
        {
            this.path = path;
            this.fileName = fileName;
            this.assetType = assetType;
            this.assetName = assetName;
            this.isCache = isCache;
            this.state = state;
            this.isScene = isScene;
            this.isAsyncLoad = isAsyncLoad;
        }

        /// <summary>
        /// Must be driven by StartCoroutine: the yield waits for the async open, and only after it
        /// are assetBundle and state written.
        /// </summary>
        public IEnumerator LoadAssetBundle()
        {
            state = DownLoadState.Loading;
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
            yield return request;
            assetBundle = request.assetBundle;
            // A null bundle from the request is the only LoadFailure case here.
            state = assetBundle != null ? DownLoadState.Loaded : DownLoadState.LoadFailure;
        }

        public void UnloadAssetBundle(bool unloadAllLoadedObjects)
        {
            if (assetBundle != null)
            {
                assetBundle.Unload(unloadAllLoadedObjects);
                // Dropping the reference makes a second call a no-op.
                assetBundle = null;
            }
        }
    }
}
