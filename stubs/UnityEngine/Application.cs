// Stand-in for the game engine (UnityEngine): platform, data paths and settings of the running program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which reports the device it runs on, platform and reachability here are parsed
    /// from settings, ignoring case, so an unknown name throws, and the platform defaults to
    /// Android.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>
    /// Settings come from the host (player arguments) or from environment variables named
    /// GAME_&lt;NAME&gt; (GAME_PLATFORM, GAME_DATA_PATH, ...); data paths default to the repository's Assets folder.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static event LogCallback logMessageReceived;

        public static bool runInBackground;
        public static int targetFrameRate = -1;

        public static void SetSetting(string name, string value)
        {
            settings[name] = value;
        }

        public static string GetSetting(string name, string defaultValue)
        {
            string value;
            if (settings.TryGetValue(name, out value)) return value;
            value = Environment.GetEnvironmentVariable("GAME_" + name.ToUpperInvariant());
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), GetSetting("platform", "Android"), true); }
        }

        public static string dataPath
        {
            get { return GetSetting("data_path", DefaultAssets()); }
        }

        public static string persistentDataPath
        {
            get { return GetSetting("persistent_data_path", dataPath + "/PersistentData"); }
        }

        public static string streamingAssetsPath
        {
            get { return GetSetting("streaming_assets_path", dataPath + "/StreamingAssets"); }
        }

        public static NetworkReachability internetReachability
        {
            get { return (NetworkReachability)Enum.Parse(typeof(NetworkReachability), GetSetting("reachability", "ReachableViaLocalAreaNetwork"), true); }
        }

        public static string loadedLevelName
        {
            get { return Engine.ActiveScene ?? string.Empty; }
        }

        public static bool isPlaying
        {
            // Fixed at true, unlike Unity, where this is false in the editor outside play mode.
            get { return true; }
        }

        public static void Quit()
        {
            // Quit only logs and sets Engine.QuitRequested here, whereas a Unity player closes.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        /// <summary>The nearest Assets folder above the program, else one in the working directory.</summary>
        private static string DefaultAssets()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Assets");
                if (Directory.Exists(candidate))
                {
                    return candidate.Replace('\\', '/');
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }
    }
}
