// Stand-in for the game engine (UnityEngine): key/value preferences kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static readonly object sync = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        /// <summary>Drops what is in memory so the next read loads the saved file, as a restart does.</summary>
        public static void Reload()
        {
            lock (sync) { store = null; }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            lock (sync) { return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            lock (sync) { return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            lock (sync) { return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        }

        public static void SetInt(string key, int value)
        {
            // Ints, floats and strings live in separate maps here, so one key can hold a value of
            // each type at once, whereas the engine keeps one value per key and a Set of another
            // type replaces it.
            lock (sync) { Data.ints[key] = value; }
        }

        public static void SetFloat(string key, float value)
        {
            lock (sync) { Data.floats[key] = value; }
        }

        public static void SetString(string key, string value)
        {
            lock (sync) { Data.strings[key] = value; }
        }

        public static bool HasKey(string key)
        {
            lock (sync) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        }

        public static void DeleteKey(string key)
        {
            lock (sync)
            {
                Data.ints.Remove(key);
                Data.floats.Remove(key);
                Data.strings.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (sync)
            {
                store = new Store();
                Save();
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
            }
        }
    }
}
