/*
 * Keeps sound, music and sleep settings in statics backed by PlayerPrefs. Each property setter
 * writes its value through at once, and InitSettings loads the saved values through those setters.
 * SaveSettings writes all the values again and flushes them to storage.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettings {

	private static System.DateTime datetime;

	public static Dictionary<int,System.DateTime> messageHour=new Dictionary<int,System.DateTime>();
	public static bool background_load = true; 
	public static bool calculate_fps = true;
	public static bool show_fps = true;		  
	/// <summary>
	/// never_sleep is a plain field, so a change to it is stored only when SaveSettings runs.
	/// </summary>
	public static bool never_sleep = true;	  

	private static bool m_music_enable = true;
	public static bool sound_enable {
		get{
			return m_sound_enable;
		}
		set{
			m_sound_enable = value;
			PlayerPrefs.SetInt("setting_sound", m_sound_enable?1:0);
		}
	}

	public static bool music_enable {
		get{
			return m_music_enable;
		}
		set{
			m_music_enable = value;
			PlayerPrefs.SetInt("setting_bgm", m_music_enable?1:0);
		}
	}

	private static bool m_sound_enable = true; 
	/// <summary>
	/// These 1.0 defaults hold only until InitSettings runs, which uses 0.5 when no value was
	/// saved.
	/// </summary>
	private static float m_music_volume = 1.0f;
	private static float m_sound_volume = 1.0f;
	private static float m_voice_volume = 1.0f;
	public static float music_volume {
		get{
			return m_music_volume;
		}
		set{
			m_music_volume = value;
			PlayerPrefs.SetFloat("setting_bgm_volume", m_music_volume);
		}
	}
	
	public static float sound_volume {
		get{
			return m_sound_volume;
		}
		set{
			m_sound_volume = value;
			PlayerPrefs.SetFloat("setting_sound_volume", m_sound_volume);
		}
	}

	public static void InitSettings(){
		 // Loading through the setters also writes each music and sound value back, so those keys
		 // exist after the first run.
		 music_enable = PlayerPrefs.GetInt("setting_bgm", 1) == 1;
		 sound_enable = PlayerPrefs.GetInt("setting_sound", 1) == 1;
		 never_sleep = PlayerPrefs.GetInt("setting_avoidlock", 1) == 1;
		 music_volume = PlayerPrefs.GetFloat("setting_bgm_volume", 0.5f);
		 sound_volume = PlayerPrefs.GetFloat("setting_sound_volume", 0.5f);
	}
	
	public static void SaveSettings(){
		PlayerPrefs.SetInt("setting_bgm", music_enable?1:0);
		PlayerPrefs.SetInt("setting_sound", sound_enable?1:0);
		PlayerPrefs.SetInt("setting_avoidlock", never_sleep?1:0);
		PlayerPrefs.SetFloat("setting_sound_volume", m_sound_volume);
		PlayerPrefs.SetFloat("setting_bgm_volume", m_music_volume);
		// Flushes the pending PlayerPrefs writes to disk.
		PlayerPrefs.Save ();
	}

}
