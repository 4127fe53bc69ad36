/*
 * Plays background music and sound effects for ids from the TSound table, with clips loaded from
 * an asset bundle or through ResManager and cached per id. Init creates or finds a far-away
 * "Sound" object with one listener and two sources, registers event handlers and enables Update.
 * Music goes through PlayMusic, LoadAudioClip and PlayMusicByObject, which starts the clip silent,
 * fades it up with a repeating timer and schedules SetNextMusicPlay three seconds before the end;
 * that repeats the track through a fade-out in volumeDown. Effects go through PlaySoundByObject
 * and MyPlaySound, whose completion timer returns spatial sources to sourcePool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Com.Data;
using System;

public class SoundManager
{
            /// <summary>
            /// Set by Init; until then Update returns at once.
            /// </summary>
            private static bool isInited = false;
            /// <summary>
            /// 3D sources waiting for reuse: PlaySoundComplete adds them and PlaySound3D takes
            /// them.
            /// </summary>
            public static Queue<AudioSource> sourcePool = new Queue<AudioSource>();
    protected static float PITCH_SPEED = 1f;
    /// <summary>
    /// Volume change per second in both fades. It is multiplied by Time.deltaTime on each timer
    /// tick, so 0.8 takes a full-volume track to silence in about 1.25 seconds of summed frame
    /// time.
    /// </summary>
    protected static float VOLUME_SPEED = 0.8f;
    protected static float SPEED_UP_PITCH_DIFF = 0;
    protected static float CurrentEatTimeInterval = 1;

    /// <summary>
    /// 监听器
    /// </summary>
    protected static AudioListener listener;

    /// <summary>
    /// 默认音效源
    /// </summary>
    protected static AudioSource defaultSoundSource;

    /// <summary>
    /// 默认背景声音源
    /// </summary>
    protected static AudioSource defaultMusicSource;

    /// <summary>
    /// 音效缓冲
    /// </summary>
    protected static Dictionary<int, AudioClip> audioClipBuffer = new Dictionary<int, AudioClip>();

    /// <summary>
    /// 背景音乐播放模式
    /// </summary>
    public enum PlayMusicMode
    {
        /// <summary>
        /// 单曲播放，只播放一首
        /// </summary>
        Single = 0,

        /// <summary>
        /// 单曲循环，顺序播放一首歌，直到停止播放，播放结束后重头开始
        /// </summary>
        Repeat,

        /// <summary>
        /// 顺序播放，播放完队列中最后一首歌后停止播放
        /// </summary>
        Order,

        /// <summary>
        /// 顺序循环，顺序播放队列中歌曲，播放完最后一首后从队列头开始，直到停止播放
        /// </summary>
        RepeatOrder,

        /// <summary>
        /// 随机播放，乱序
        /// </summary>
        Random,
    }

    /// <summary>
    /// 播放模式
    /// </summary>
    protected static PlayMusicMode musicMode = PlayMusicMode.Repeat;

    /// <summary>
    /// 当前背景声音id
    /// </summary>
    protected static int curMusic = -1;

    /// <summary>
    /// Checked by PlayMusicByObject and SetNextMusicPlay; StopMusic clears it.
    /// </summary>
    protected static bool isMusicPlaying = false;

    /// <summary>
    /// Ids of the fade-out, fade-in and repeat timers, kept so PlayMusic and StopMusic can cancel
    /// them.
    /// </summary>
    protected static uint volumeDownTimer;
    protected static uint volumeUpTimer;
    protected static uint nextPlayMusicTimer;

    private static float soundVolume;
    private static float musicVolume;

    private static float DefaultMusicVolume = 1;
    private static float DefaultSoundVolume = 1;
    private static float musicPitch = 1;

    /// <summary>
    /// Holds only one pending preload. A second PreloadMusic call replaces both the callback and
    /// the id, and LoadAudioClip clears the callback after calling it once.
    /// </summary>
    private static Action musicLoadedCallback;
    private static int musicLoadedId;

    public static float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            // Snaps values near the ends: 0.97 becomes 1, 0.03 becomes 0 and 0.5 stays. The result
            // is pushed to the default effect source when it exists.
            soundVolume = value > 0.95 ? 1f : value < 0.05 ? 0 : value;

            if (defaultSoundSource != null)
            {
                defaultSoundSource.volume = soundVolume;
            }
        }
    }

    public static float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value > 0.95 ? 1f : value < 0.05 ? 0 : value;
            if (defaultMusicSource != null)
            {
                defaultMusicSource.volume = musicVolume;
            }
        }
    }

    /// <summary>
    /// Update copies this value to the music source in every frame where the two differ.
    /// </summary>
    public static float MusicPitch
    {
        get { return musicPitch; }
        set
        {
            musicPitch = value;
            if (defaultMusicSource != null)
            {
                defaultMusicSource.pitch = MusicPitch;
            }
        }
    }

	/// <summary>
	/// 背景音乐初始化
	/// </summary>
	public static void Init()
	{
		// Reuses an existing "Sound" object. A new one is placed far from the scene with child
		// sources named "sound_source" and "music_source", the names the lookups below depend on.
		GameObject sound = GameObject.Find("Sound");
		if (sound == null)
		{
			sound = new GameObject("Sound");
			sound.transform.position = new Vector3(999999, 999999, 999999);
			sound.AddComponent<AudioListener>();

			GameObject soundObj = new GameObject("sound_source");
			soundObj.transform.parent = sound.transform;
			soundObj.AddComponent<AudioSource>();
			GameObject musicObj = new GameObject("music_source");
			musicObj.transform.parent = sound.transform;
			musicObj.AddComponent<AudioSource>();
		}

		listener = sound.GetComponent<AudioListener>();
		defaultSoundSource = sound.transform.FindChild("sound_source").gameObject.GetComponent<AudioSource>();
		defaultMusicSource = sound.transform.FindChild("music_source").gameObject.GetComponent<AudioSource>();
        defaultMusicSource.pitch = MusicPitch;
		// Replacing the cache drops any clips kept from an earlier Init.
		audioClipBuffer = new Dictionary<int, AudioClip>();

		musicMode = PlayMusicMode.Repeat;

        // Starting volumes come from the stored Setting values, clamped by the property setters.
        MusicVolume = Setting.musicVolume;
        SoundVolume = Setting.soundVolume;

        EventDispatcher.AddEventListener<ButtonClickSoundType>("Click_Button", PlayButtonSound);
        EventDispatcher.AddEventListener(GameEvent.UI_Open_LoginView, OpenLoginView);
        EventDispatcher.AddEventListener<float>(GameEvent.Sound_UpdatePitch, UpdatePitch);
        isInited = true;
	}

    /// <summary>
    /// 更新监听器
    /// </summary>
    public static void UpdateListener(bool state)
    {
        listener.enabled = state;
    }

	/// <summary>
	/// 音效的帧函数，检测背景声音音量，如果音量被调成0，则声音停止播放
	/// </summary>
	public static void Update()
	{
        if (!isInited)
        {
            return;
        }
        // Forces the music source silent whenever MusicVolume is 0, even if a fade has raised the
        // source's volume.
        if (MusicVolume == 0 && defaultMusicSource.volume != 0)
        {
            defaultMusicSource.volume = 0;
        }

        if (defaultMusicSource.pitch != MusicPitch)
            defaultMusicSource.pitch = MusicPitch;

        if (CurrentEatTimeInterval > 0)
            CurrentEatTimeInterval -= Time.deltaTime;
	}

    /// <summary>
    /// 切换背景音乐
    /// </summary>
    /// <param name="soundId">背景音乐id</param>
    public static void PlayMusic(int soundId)
    {
        // Cancels any fade and any pending repeat before the next track is chosen.
        TimerHeap.DelTimer(volumeDownTimer);
        TimerHeap.DelTimer(volumeUpTimer);
        TimerHeap.DelTimer(nextPlayMusicTimer);
        // Ids missing from TSound are ignored. Only positive ids are logged, so 0 or negative ids
        // return quietly.
        if (!TSound.Contains(soundId))
        {
            if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
            return;
        }
        isMusicPlaying = true;    
        TSound sound = TSound.GetData(soundId);
        // The target volume is the table volume times the stored setting, so 0.8 × 0.5 gives 0.4.
        DefaultMusicVolume = sound.volume * Setting.musicVolume;
        MusicVolume = DefaultMusicVolume;
        // curMusic starts at -1, so the first call loads and plays directly. Later calls,
        // including the repeat from SetNextMusicPlay, fade the current track out, and volumeDown
        // loads the new id once the source is silent.
        if (curMusic > 0)
        {
            curMusic = soundId;
            musicMode = PlayMusicMode.Repeat;
            volumeDownTimer = TimerHeap.AddTimer<int>(0, 30, volumeDown, soundId);
        }
        else
        {
            curMusic = soundId;
            musicMode = PlayMusicMode.Repeat;

            LoadAudioClip(soundId, defaultMusicSource, MusicVolume, PlayMusicByObject);
        }

    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public static void StopMusic()
    {
        // Cancels a running fade and the pending repeat; a clip still loading sees the cleared
        // flag and does not start.
        TimerHeap.DelTimer(volumeDownTimer);
        TimerHeap.DelTimer(volumeUpTimer);
        TimerHeap.DelTimer(nextPlayMusicTimer);
        isMusicPlaying = false;
        defaultMusicSource.Stop();
    }

    /// <summary>
    /// Loads and caches the clip without playing it. loadedCallback runs once LoadAudioClip has the
    /// clip, right away if it is already cached.
    /// </summary>
    public static void PreloadMusic(int soundId, Action loadedCallback = null)
    {
        musicLoadedCallback = loadedCallback;
        musicLoadedId = soundId;
        LoadAudioClip(soundId, defaultMusicSource, MusicVolume);
    }
    
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="soundId">音效id</param>
    public static void PlaySound(int soundId)
    {
        if (!TSound.Contains(soundId))
        {
            if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
            return;
        }    
        TSound sound = TSound.GetData(soundId);
        DefaultSoundVolume = sound.volume * Setting.soundVolume;
        SoundVolume = DefaultSoundVolume;
        LoadAudioClip(soundId, defaultSoundSource,SoundVolume, PlaySoundByObject);

    }

    /// <summary>
    /// 在指定位置播放音效
    /// </summary>
    /// <param name="soundId">音效编号</param>
    /// <param name="position">播放位置</param>
    public static void PlaySound3D(int soundId, Vector3 position)
    {
        if (!TSound.Contains(soundId))
        {
            if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
            return;
        }
        TSound sound = TSound.GetData(soundId);
        DefaultSoundVolume = sound.volume * Setting.soundVolume;
        SoundVolume = DefaultSoundVolume;

        // Reuses a pooled source when one is waiting. A new source is fully spatial, with linear
        // falloff from full volume at distance 0 to silence at 10 units.
        AudioSource source = null;
        if (sourcePool.Count > 0)
        {
            source = sourcePool.Dequeue();
        }
        else
        {
            GameObject soundObj = new GameObject("Source3D");
            source = soundObj.AddComponent<AudioSource>();

            source.minDistance = 0;
            source.maxDistance = 10;
            source.rolloffMode = AudioRolloffMode.Linear;
            source.spatialBlend = 1;
        }

        source.gameObject.transform.position = position;

        LoadAudioClip(soundId, source, SoundVolume, PlaySoundByObject);
    }

    /// <summary>
    /// 用已有的AudioSource播放定点音效
    /// </summary>
    public static void PlaySoundWithAudioSource(int soundId, AudioSource audioSource)
    {
        if (!TSound.Contains(soundId))
        {
            if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
            return;
        }
        TSound sound = TSound.GetData(soundId);
        DefaultSoundVolume = sound.volume * Setting.soundVolume;
        SoundVolume = DefaultSoundVolume;

        LoadAudioClip(soundId, audioSource, SoundVolume, PlaySoundByObject);
    }
    

    /// <summary>
    /// 停止音效播放
    /// </summary>
    public static void StopSound()
    {
        // Only the default effect source is stopped; 3D and caller-supplied sources play on.
        if (defaultSoundSource.isPlaying)
        {
            defaultSoundSource.Stop();
        }
    }
 
    /// <summary>
    /// 播放Unity引擎资源类型声音
    /// </summary>
    /// <param name="clipObject">Unity引擎资源</param>
    /// <param name="audioSource">声音源</param>
    /// <param name="volume">音量</param>
    private static void PlaySoundByObject(UnityEngine.Object clipObject, AudioSource audioSource, float volume)
    {    
        // Accepts either a clip or a GameObject whose AudioSource holds the clip; a null clip on
        // that source plays nothing.
        if (clipObject == null)
        {   
            OutLog.Error(null, "animation clip Object is null!");
            return;
        }
        if (clipObject is AudioClip)
        {
            MyPlaySound(audioSource, clipObject as AudioClip, volume);
        }
        else
        {
            AudioClip clip = (clipObject as GameObject).GetComponent<AudioSource>().clip;
            if (clip != null)
            {
                MyPlaySound(audioSource, clip, volume);
            }
        }
    }


    /// <summary>
    /// Runs on each tick of the fade-out timer. Once the music source reaches 0 it deletes the
    /// timer, stops the track and loads the id captured when the timer was added, which
    /// PlayMusicByObject then starts from silence.
    /// </summary>
    private static void  volumeDown(int soundId)
    {
        defaultMusicSource.volume -= VOLUME_SPEED * Time.deltaTime;

        if (defaultMusicSource.volume <= 0)
        {
            TimerHeap.DelTimer(volumeDownTimer);         
            defaultMusicSource.Stop();
            LoadAudioClip(soundId, defaultMusicSource, MusicVolume,PlayMusicByObject);
            return;
        }
    }

    /// <summary>
    /// Raises the source toward MusicVolume by VOLUME_SPEED per second and deletes its own timer on
    /// reaching the target. With MusicVolume at 0 it stops at once and leaves the source silent.
    /// </summary>
    private static void VolumeUp()
    {
        if (MusicVolume <= 0)
        {
            TimerHeap.DelTimer(volumeUpTimer);
            return;
        }
        defaultMusicSource.volume += VOLUME_SPEED * Time.deltaTime;
        if (defaultMusicSource.volume >= MusicVolume)
        {
            TimerHeap.DelTimer(volumeUpTimer);
        }
    }

    /// <summary>
    /// Checks the id again, serves cached clips at once, and otherwise loads by the table path. In
    /// bundle mode the preload callback fires before action; in file mode it fires after action and
    /// caching. Only AudioClip results are cached, so a GameObject result is loaded again on the
    /// next request.
    /// </summary>
    private static void LoadAudioClip(int soundId, AudioSource audioSource, float volume, Action<UnityEngine.Object, AudioSource, float> action = null)
    {
        if (!TSound.Contains(soundId))
        {
            if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
            return;
        }
        TSound sound = TSound.GetData(soundId);
        // Cached clips play straight away and still fire the pending preload callback of this id.
        if (audioClipBuffer.ContainsKey(soundId))
        {
            if (musicLoadedCallback != null && soundId == musicLoadedId)
            {
                musicLoadedCallback();
                musicLoadedCallback = null;
            }
            if (action != null)
                action(audioClipBuffer[soundId], audioSource,volume);
            return;
        }

        if (AppStart.UseAssetbundle)
        {
            // The bundle name is the table path with ".unity3d" appended.
            AssetManager.Instance.LoadAsset<AudioClip>(sound.path + ".unity3d", delegate(AudioClip obj)
            {
                if (musicLoadedCallback != null && soundId == musicLoadedId)
                {
                    musicLoadedCallback();
                    musicLoadedCallback = null;
                }
                if (action != null)
                    action(obj, audioSource, volume);
                    
                if(obj is AudioClip && !audioClipBuffer.ContainsKey(soundId))
                    audioClipBuffer.Add(soundId, obj as AudioClip);
            },null,false,true);
        }
        else
        {
            UnityEngine.Object soundObj = ResManager.Instance.LoadSound(sound.path);
            if (action != null)
                action(soundObj, audioSource, volume);

            if (soundObj is AudioClip && !audioClipBuffer.ContainsKey(soundId))
                audioClipBuffer.Add(soundId, soundObj as AudioClip);
            //加载完如果有回掉，调用回掉
            if (musicLoadedCallback != null && soundId == musicLoadedId)
            {
                musicLoadedCallback();
                musicLoadedCallback = null;
            }
        }
    }

    private static uint pitchTimerId = 0;
    private static void PlayMusicByObject(UnityEngine.Object clipObject, AudioSource audioSource, float volume)
    {
        uint maxLength = 0;
        // Returns without playing when StopMusic ran after the load began.
        if (!isMusicPlaying)
            return;
        if (clipObject is AudioClip)
        {
            // Starts at volume 0 so that VolumeUp can fade the track in.
            MyPlaySound(audioSource, clipObject as AudioClip, 0);
            audioSource.volume = 0;
            // Repeat delay in milliseconds: a 65.4 s clip casts to 65, giving 65000 − 3000 =
            // 62000, so SetNextMusicPlay runs three seconds before the clip ends and leaves room
            // for the fade-out.
            maxLength = (uint)(clipObject as AudioClip).length * 1000 - 3000;
            nextPlayMusicTimer = TimerHeap.AddTimer(maxLength, 0, SetNextMusicPlay);
            TimerHeap.DelTimer(volumeUpTimer);
            volumeUpTimer = TimerHeap.AddTimer(0, 30, VolumeUp);
        }
        else
        {
            AudioClip clip = (clipObject as GameObject).GetComponent<AudioSource>().clip;
            if (clip != null)
            {
                MyPlaySound(audioSource, clip, 0);
                audioSource.volume = 0;
                maxLength = (uint)clip.length*1000 - 3000;
                nextPlayMusicTimer = TimerHeap.AddTimer(maxLength, 0, SetNextMusicPlay);
                TimerHeap.DelTimer(volumeUpTimer);
                volumeUpTimer = TimerHeap.AddTimer(0, 30, VolumeUp);

            }
        }
    }

    protected static void SetNextMusicPlay()
    {
        // Only Repeat acts; in Single and the other modes playback ends with the clip. Init and
        // PlayMusic both set the mode to Repeat.
        switch (musicMode)
        {
            case PlayMusicMode.Single:
                return;

            case PlayMusicMode.Repeat:
                if(isMusicPlaying)
                    PlayMusic(curMusic);
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// play sounds with volume 1 and pitch 1
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clip"></param>
    private static void MyPlaySound(AudioSource source, AudioClip clip)
    {
        MyPlaySound(source, clip, 1, 1);
    }

    private static void MyPlaySound(AudioSource source, AudioClip clip, float volume)
    {
        MyPlaySound(source, clip, volume, 1);
    }

    /// <summary>
    /// play sounds with given volume and pitch directly
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clip"></param>
    /// <param name="volume"></param>
    /// <param name="pitch"></param>
    private static void MyPlaySound(AudioSource source, AudioClip clip, float volume, float pitch)
    {       
        // PlayOneShot lets overlapping sounds share one source. The timer set to the clip length
        // in milliseconds hands the source to PlaySoundComplete for pooling.
        source.volume = volume;
        source.pitch = pitch;
        source.PlayOneShot(clip);
        TimerHeap.AddTimer<AudioSource>((uint)(clip.length*1000), 0, PlaySoundComplete, source);
    }

    private static void PlaySoundComplete(AudioSource source)
    {
        // Only the 3D sources made by PlaySound3D join the pool; the shared sources and a source
        // passed to PlaySoundWithAudioSource stay with their owners.
        if (source == defaultSoundSource || source == defaultMusicSource || source.gameObject.name != "Source3D")
            return;
        sourcePool.Enqueue(source);
    }

    #region 功能按钮音效

    /// <summary>
    /// 按钮音效类型
    /// </summary>
    public enum SurpriseSoundType
    {
        /// <summary>
        /// 微弱触碰
        /// </summary>
        Weak = 1,
        /// <summary>
        /// 一般的触碰
        /// </summary>
        Middle = 2,
        /// <summary>
        /// 强烈的触碰
        /// </summary>
        Strong = 3,
    }

    /// <summary>
    /// 播放按钮音效
    /// </summary>
    /// <param name="type"></param>
    private static void PlayButtonSound(ButtonClickSoundType type)
    {
        // Every listed click type maps to the same id. None or an unlisted type leaves soundId at
        // 0 and plays nothing.
        int soundId = 0;
        switch (type)
        {
            case ButtonClickSoundType.None:
                return ;
            case ButtonClickSoundType.Weak:
                soundId = 240000;
                break;
            case ButtonClickSoundType.Middle:
                soundId = 240000;
                break;
            case ButtonClickSoundType.Strong:
                soundId = 240000;
                break;
            case ButtonClickSoundType.Open:
                soundId = 240000;
                break;
            case ButtonClickSoundType.Close:
                soundId = 240000;
                break;
        }

        // A click is dropped while the default effect source is still playing, and before data is
        // initialized, when TSound would read as empty.
        if (soundId > 0 && !defaultSoundSource.isPlaying)
        {
            if (!TDataController.Instance.isInitedData)
                return;

            if (!TSound.Contains(soundId))
            {
                if (soundId > 0) OutLog.Error(null, "not exist soundId=" + soundId);
                return;
            }
            TSound sound = TSound.GetData(soundId);
            DefaultSoundVolume = sound.volume * Setting.soundVolume;
            SoundVolume = DefaultSoundVolume;
            LoadAudioClip(soundId, defaultSoundSource, SoundVolume, PlaySoundByObject);
        }

    }
    #endregion
    /// <summary>
    /// Opening the login view resets the pitch to 1, while Sound_UpdatePitch events set any value;
    /// both are applied at once and again by Update.
    /// </summary>
    private static void OpenLoginView()
    {
        MusicPitch = 1;
    }

    private static void UpdatePitch(float pitch)
    {
        MusicPitch = pitch;
	}
}
