/*
 * Tests SoundManager music changes, 2D sounds, 3D source pooling and button click sounds, each on
 * a fresh scene. Playback is driven by Run, which steps the engine in 0.1 s frames and then ticks
 * the timer heap. This is needed because fades step by deltaTime and the heap's timers advance
 * only when ticked, as in Main.Update. Log messages are captured to check missing sound ids.
 * Dispose removes the click listener that SoundManager.Init leaves in the static EventDispatcher
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Com.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : IDisposable
    {
        private readonly List<string> log = new List<string>();

        public SoundTests()
        {
            Application.logMessageReceived += Log;
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        /// <summary>
        /// SoundManager.Init's click listener stays in the global dispatcher; it goes with this
        /// test's scene, so that clicks in later scenes without a GameManager do not reach it.
        /// </summary>
        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            // eventTable is a private static dictionary read through reflection. Removing the
            // "Click_Button" key drops every click listener held there, not only the one
            // SoundManager added.
            IDictionary listeners = (IDictionary)typeof(EventDispatcher).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (listeners)
            {
                listeners.Remove("Click_Button");
            }
        }

        /// <summary>Tables loaded, a fresh scene with the GameManager, full volumes and SoundManager.Init.</summary>
        private static void Scene()
        {
            Tables.Load();
            TestEnv.Reset();
            new GameObject("GameManager");
            // Both volume settings are 1, so the checks below can compare against fixed values
            // such as 0.8, 0.5 and 0.6.
            Setting.musicVolume = 1;
            Setting.soundVolume = 1;
            SoundManager.Init();
        }

        private static AudioSource Source(string name)
        {
            // FindChild looks only at direct children of the Sound object, where the music and
            // sound sources sit.
            return GameObject.Find("Sound").transform.FindChild(name).GetComponent<AudioSource>();
        }

        /// <summary>Frames of 0.1 s (the fades step by deltaTime), the timer heap ticked after each as Main.Update does.</summary>
        private static bool Run(Func<bool> condition, int maxFrames = 40)
        {
            // The condition is checked right after each step, so it can succeed on the first
            // frame. The default of 40 frames is 4 s of deltaTime. The sleep lets real time pass
            // before the heap is ticked, and the method returns false if the condition never held.
            for (int i = 0; i < maxFrames; i++)
            {
                Engine.Step(0.1f);
                if (condition()) return true;
                Thread.Sleep(31);
                TimerHeap.Tick();
            }
            return false;
        }

        [Fact]
        public void PlayMusic_starts_the_clip_silent_and_the_volume_timer_raises_it()
        {
            Scene();
            AudioSource music = Source("music_source");
            SoundManager.PlayMusic(100001);
            Assert.True(Run(() => music.isPlaying));
            // The clip starts silent, and the volume timer then raises it to 0.8 for track 100001.
            Assert.Equal(0f, music.volume);
            Assert.True(Run(() => music.volume >= 0.8f));
            Assert.Equal(0.8f, SoundManager.MusicVolume, 3);
            SoundManager.StopMusic();
        }

        [Fact]
        public void A_second_PlayMusic_fades_the_first_out_then_starts_the_new_clip()
        {
            Scene();
            AudioSource music = Source("music_source");
            SoundManager.PlayMusic(100001);
            Assert.True(Run(() => music.isPlaying && music.volume >= 0.8f));

            SoundManager.PlayMusic(100002);
            List<float> fade = new List<float>();
            // Volumes are sampled each frame until the old clip stops. They must fall from the
            // first sample and end at or below 0 before the new clip starts from 0 and rises to
            // 0.5.
            Assert.True(Run(() => { fade.Add(music.volume); return !music.isPlaying; }));
            Assert.True(fade.Count > 2 && fade[1] < fade[0] && fade[fade.Count - 1] <= 0);

            Assert.True(Run(() => music.isPlaying));
            Assert.Equal(0f, music.volume);
            Assert.True(Run(() => music.volume >= 0.5f));
            Assert.Equal(0.5f, SoundManager.MusicVolume, 3);
            SoundManager.StopMusic();
        }

        [Fact]
        public void StopMusic_during_a_track_change_fade_or_a_first_load_keeps_the_music_stopped()
        {
            Scene();
            AudioSource music = Source("music_source");
            SoundManager.PlayMusic(100001);
            Assert.True(Run(() => music.isPlaying && music.volume >= 0.8f));
            SoundManager.PlayMusic(100002);
            // Two frames into the fade; stopping here must keep the fade from starting the queued
            // track.
            Run(() => false, 2);
            SoundManager.StopMusic();
            Assert.False(Run(() => music.isPlaying));

            // No track played yet, so the clip loads straight away; stopped before it is loaded.
            Scene();
            // The private static curMusic is set to -1 by reflection to give the no-track state
            // that the comment above describes.
            typeof(SoundManager).GetField("curMusic", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
            music = Source("music_source");
            SoundManager.PlayMusic(100001);
            SoundManager.StopMusic();
            Assert.False(Run(() => music.isPlaying));
        }

        [Fact]
        public void PlaySound_plays_a_table_id_and_logs_a_missing_one()
        {
            Scene();
            AudioSource sound = Source("sound_source");
            SoundManager.PlaySound(999999);
            Assert.Contains(log, l => l.Contains("not exist soundId=999999"));
            // An id missing from the table is only logged, and the sound source stays silent for
            // three frames.
            Assert.False(Run(() => sound.isPlaying, 3));

            SoundManager.PlaySound(240001);
            Assert.True(Run(() => sound.isPlaying));
            // Track 240001 plays at 0.6.
            Assert.Equal(0.6f, sound.volume, 3);
            // The player's dump shows what each source plays.
            Assert.Contains("sound_source [AudioSource \"hit\" playing volume 0.60]", Player.Commands.Dump());
        }

        [Fact]
        public void PlaySound3D_pools_its_source_after_the_clip_length()
        {
            Scene();
            // The pool is emptied first, so a source found in it afterwards can only have come
            // from this call.
            SoundManager.sourcePool.Clear();
            SoundManager.PlaySound3D(240001, new Vector3(1, 2, 0));
            GameObject go = GameObject.Find("Source3D");
            AudioSource source = go.GetComponent<AudioSource>();
            Assert.Equal(new Vector3(1, 2, 0), go.transform.position);
            // A spatialBlend of 1 makes the source fully 3D.
            Assert.Equal(1f, source.spatialBlend);

            Assert.True(Run(() => source.isPlaying));
            Assert.DoesNotContain(source, SoundManager.sourcePool);
            // While playing, the source is out of the pool. It must return within 20 frames, or 2
            // s of deltaTime, once the clip length has passed.
            Assert.True(Run(() => SoundManager.sourcePool.Contains(source), 20));
        }

        [Fact]
        public void PlaySoundWithAudioSource_keeps_the_callers_source_out_of_the_3D_pool()
        {
            Scene();
            SoundManager.sourcePool.Clear();
            GameObject gun = new GameObject("Gun");
            gun.transform.position = new Vector3(5, 5, 0);
            AudioSource own = gun.AddComponent<AudioSource>();
            SoundManager.PlaySoundWithAudioSource(240001, own);
            Assert.True(Run(() => own.isPlaying));
            // A caller's own source plays the clip but never enters the pool. The later
            // PlaySound3D therefore cannot reuse it, and Gun stays at (5, 5, 0).
            Assert.False(Run(() => SoundManager.sourcePool.Count > 0, 20));

            SoundManager.PlaySound3D(240001, new Vector3(1, 2, 0));
            Assert.Equal(new Vector3(5, 5, 0), gun.transform.position);
        }

        [Fact]
        public void A_MyButton_click_raises_the_click_sound_unless_its_type_is_None()
        {
            Scene();
            AudioSource sound = Source("sound_source");
            GameObject go = new GameObject("Button");
            MyButton button = go.AddComponent<MyButton>();
            button.OnClick = g => { };

            button.soundType = ButtonClickSoundType.None;
            EventSystem.Click(go, 1);
            // With None, nothing plays for three frames. With Weak, sound_source plays at the
            // volume of table entry 240000.
            Assert.False(Run(() => sound.isPlaying, 3));

            button.soundType = ButtonClickSoundType.Weak;
            EventSystem.Click(go, 1);
            Assert.True(Run(() => sound.isPlaying));
            Assert.Equal(TSound.GetData(240000).volume, sound.volume);
        }
    }
}
