/*
 * Reads and writes player preferences through PlayerPrefs, using the Type enum name as each key,
 * such as "MusicVolume". Each property reads storage on every get and writes on every set, with no
 * caching. Defaults apply when a key is missing: 1 for both volumes, 50 for percent and off for
 * guided.
 */
using System;
using UnityEngine;

/// <summary>
/// About player setting, such as sound effect, music, graph quality, pixel of the device.
/// </summary>
public class Setting
{
    public enum Type
    {
        MusicVolume,
        SoundVolume,
        Guided,
        Percent,
    }

    public static bool musicOn { get { return true; } }

    public static float musicVolume
    {
        get { return loadSetting(Type.MusicVolume,1f); }
        set { saveSetting(Type.MusicVolume, value); }
    }
    public static bool soundOn { get { return true; } }

    public static float soundVolume
    {
        get { return loadSetting(Type.SoundVolume,1f); }
        set { saveSetting(Type.SoundVolume, value); }
    }

    /// <summary>
    /// Stored under its own key, apart from soundVolume.
    /// </summary>
    public static int percent
    {
        get { return loadSetting(Type.Percent, 50); }
        set { saveSetting(Type.Percent, value); }
    }
    /// <summary>
    /// Stored as the int 1 or 0, and any stored value other than 1 reads as false.
    /// </summary>
    public static bool guided { get { return 1 == loadSetting(Type.Guided,0); } set { saveSetting(Type.Guided, value ? 1 : 0); } }
    /// <summary>
    /// The overload is chosen by the type of the default, so each property picks an int or float
    /// read through its literal, as 1f and 50 show.
    /// </summary>
    private static int loadSetting(Type key, int defaultValue)
    { 
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }
    private static float loadSetting(Type key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key.ToString(), defaultValue);
    }
    private static string loadSetting(Type key, string defaultValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    private static void saveSetting(Type key, int value) {
        PlayerPrefs.SetInt(key.ToString(), value);
    }
    private static void saveSetting(Type key, float value)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
    }
    private static void saveSetting(Type key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }
}
