// Stand-in for the game engine (UnityEngine): text assets, Resources and asset bundles read from plain files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Assets are read from plain files on disk rather than Unity's built formats: Resources.Load
    /// searches the data folder's Resources directory, bundles come from folders or zip archives,
    /// and each file's extension picks the asset type.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    /// <summary>Assets under the data folder's Resources, loaded by path without extension.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            // Among files with this base name and any extension, the first one whose asset fits
            // the requested type is returned, in the order Directory.GetFiles gives them.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (file.EndsWith(".meta")) continue;
                Object asset = AssetFiles.Load(Path.GetFileName(file), File.ReadAllBytes(file), systemTypeInstance);
                if (asset != null) return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This only forces a garbage collection and returns an operation that is already done,
            // whereas Unity frees unreferenced assets over later frames.
            GC.Collect();
            AsyncOperation op = new AsyncOperation();
            op.done = true;
            return op;
        }
    }

    /// <summary>Turns a file into an engine asset by its extension.</summary>
    internal static class AssetFiles
    {
        internal static Object Load(string fileName, byte[] bytes, Type type)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            Object asset;
            if (ext == ".prefab")
            {
                asset = Prefab.Parse(Encoding.UTF8.GetString(bytes));
            }
            else if (ext == ".wav")
            {
                asset = AudioClip.FromWav(bytes);
            }
            else if (ext == ".png" || ext == ".jpg")
            {
                Texture2D tex = Texture2D.FromImage(bytes);
                if (type == typeof(Sprite))
                {
                    Sprite sprite = new Sprite();
                    sprite.texture = tex;
                    asset = sprite;
                }
                else
                {
                    asset = tex;
                }
            }
            else
            {
                asset = new TextAsset(bytes);
            }
            asset.name = Path.GetFileNameWithoutExtension(fileName);
            return type == null || type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>A bundle is a folder or a zip file of asset files.</summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle bundle = new AssetBundle();
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    if (file.EndsWith(".meta")) continue;
                    bundle.files[Path.GetRelativePath(path, file).Replace('\\', '/')] = File.ReadAllBytes(file);
                }
            }
            else if (File.Exists(path))
            {
                bundle.ReadZip(File.ReadAllBytes(path));
            }
            else
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            bundle.name = Path.GetFileName(path);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The async loaders here do all their work at once and return requests already marked
            // done, unlike Unity, which completes them over later frames.
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.assetBundle = LoadFromFile(path);
            request.done = true;
            return request;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.ReadZip(binary);
            return bundle;
        }

        private void ReadZip(byte[] bytes)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.EndsWith("/")) continue;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        entry.Open().CopyTo(ms);
                        files[entry.FullName] = ms.ToArray();
                    }
                }
            }
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(files.Keys).ConvertAll(k => k.ToLowerInvariant()).ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        /// <summary>Matches an asset by its path or by its file name without extension, ignoring case; the asset keeps its file's name.</summary>
        public Object LoadAsset(string name, Type type)
        {
            string wanted = name.ToLowerInvariant();
            foreach (KeyValuePair<string, byte[]> file in files)
            {
                if (file.Key.ToLowerInvariant() != wanted && Path.GetFileNameWithoutExtension(file.Key).ToLowerInvariant() != wanted) continue;
                string key = file.Key + ":" + (type == null ? string.Empty : type.FullName);
                Object asset;
                if (!loaded.TryGetValue(key, out asset) || asset == null)
                {
                    asset = AssetFiles.Load(file.Key, file.Value, type);
                    loaded[key] = asset;
                }
                if (asset != null) return asset;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.asset = LoadAsset(name, type);
            request.done = true;
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // Unload(true) only flags each cached asset as destroyed; either way the cache and
            // file table are emptied, so later loads from this bundle return null.
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded.Values)
                {
                    if ((object)asset != null) asset.m_Destroyed = true;
                }
            }
            loaded.Clear();
            files.Clear();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle;
    }
}
