// Stand-in for the game engine (UnityEngine): screen size (a setting) and device information.
using System;

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width
        {
            get { return int.Parse(Application.GetSetting("screen_width", "1280")); }
        }

        public static int height
        {
            get { return int.Parse(Application.GetSetting("screen_height", "720")); }
        }

        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceModel
        {
            get { return Application.GetSetting("device_model", Environment.MachineName); }
        }

        public static DeviceType deviceType
        {
            // This reports only Handheld or Desktop, while Unity also reports Console on consoles.
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? DeviceType.Handheld : DeviceType.Desktop; }
        }

        public static string deviceUniqueIdentifier
        {
            // This is the machine name, not the hardware-derived identifier Unity gives.
            get { return Environment.MachineName; }
        }
    }
}
