/*
 * Keeps music and sound on/off switches in a static dictionary backed by PlayerPrefs, plus a guide
 * state and a play time. LoadSetting has to run before isOpenMusic, isOpenSound or SwitchState,
 * since their keys are missing until then and the indexer would throw. SaveSetting writes every
 * switch, and both setting playTime and calling ClearSetting trigger it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingCfg
{
    public const string MUSIC = "Music";
    public const string SOUND = "Sound";
    /// <summary>
    /// types and defaultState are parallel arrays: index 0 is Music and index 1 is Sound, both
    /// defaulting to true.
    /// </summary>
    private static string[] types = { MUSIC, SOUND };

    private static bool[] defaultState = { true, true };
    private static Dictionary<string, bool> switchStates = new Dictionary<string, bool>();

    public static bool isOpenMusic
    {
        get { return switchStates[MUSIC]; }
        set { switchStates[MUSIC] = value; }
    }

    public static bool isOpenSound
    {
        get { return switchStates[SOUND]; }
        set { switchStates[SOUND] = value; }
    }   
    /// <summary>
    /// 加载保存的设置
    /// </summary>
    public static void LoadSetting()
    {
        for (int i = 0; i < types.Length; i++)
        {
            string key = types[i];
			// Stored values are the bool's ToString text, "True" or "False", which bool.Parse
			// reads back. A missing or empty entry takes the default.
			string s = PlayerPrefs.GetString(GetKey(key));
			if (string.IsNullOrEmpty(s))
            {
                switchStates[key] = defaultState[i];
            }
            else
            {
                switchStates[key] = bool.Parse(s);
            }
        }
    }

    /// <summary>
    /// 保存当前设置
    /// </summary>
    public static void SaveSetting()
    {
        foreach (var item in switchStates)
        {
            PlayerPrefs.SetString(GetKey(item.Key), item.Value.ToString());
        } 
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Restores the default switches, marks the device as new and zeroes the guide state and play
    /// time, then saves. Writing _playTime directly skips the playTime setter, leaving a single
    /// save at the end.
    /// </summary>
    public static void ClearSetting()
    {
        for (int i = 0; i < types.Length; i++)
        {
            switchStates[types[i]] = defaultState[i];
        }
        World.isNewDevice = true;
        playState = 0;
        _playTime = 0;
        SaveSetting();
    }

    /// <summary>
    /// Prefixing Application.dataPath gives each install location its own keys, such as
    /// "&lt;dataPath&gt;:Music".
    /// </summary>
    private static string GetKey(string key)
    {
        return Application.dataPath+":"+key;
    }

    /// <summary>
    /// Null or unknown types read as off instead of throwing.
    /// </summary>
    public static bool GetSwitchState(string type)
    {
        if (type == null)
            return false;
        if (switchStates.ContainsKey(type))
        {
            return switchStates[type];
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Reads the current value before writing, so a type not loaded yet throws
    /// KeyNotFoundException.
    /// </summary>
    public static void SwitchState(string type)
    {
        switchStates[type] = !switchStates[type];
        UpdateState(type);
    }

    public static void ResetState(string type,bool state)
    {
        switchStates[type] = state;
        UpdateState(type);
    }

    private static void UpdateState(string type)
    {
    }

    private static bool _isNewDevice;
    
    private static int _playState = 0;

    //for record the state of guiding
    public static int playState {
        get {
            return _playState;
        }
        set {
            _playState = value;
        }
    }
    private static int _playTime;
    /// <summary>
    /// Every assignment saves all switch states to PlayerPrefs, although the play time itself is
    /// not among the values written.
    /// </summary>
    public static int playTime
    {
        get{
            return _playTime;
        }
        set{
            _playTime = value;
            SaveSetting();
        }
    }
}
