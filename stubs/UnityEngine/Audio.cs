// Stand-in for the game engine (UnityEngine): audio sources and clips; nothing reaches a sound device.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A clip's length is its data size divided by its byte rate, read from the WAV header, and a
    /// source only tracks when playing ends.
    /// </summary>
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>Length of a PCM WAV file from its header.</summary>
        internal static AudioClip FromWav(byte[] bytes)
        {
            AudioClip clip = new AudioClip();
            if (bytes.Length >= 44)
            {
                int byteRate = BitConverter.ToInt32(bytes, 28);
                int dataSize = BitConverter.ToInt32(bytes, 40);
                clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0;
            }
            return clip;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>Playing lasts the clip's length (over the pitch) of real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float spatialBlend;
        [NonSerialized]
        private float playingUntil = -1;

        /// <summary>Host: the clip playing or last played.</summary>
        public AudioClip LastPlayed { get; private set; }

        public bool isPlaying
        {
            get { return Time.realtimeSinceStartup < playingUntil; }
        }

        public void Play()
        {
            if (clip != null)
            {
                Begin(clip);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                Begin(clip);
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // volumeScale is ignored here.
            PlayOneShot(clip);
        }

        public void Stop()
        {
            playingUntil = -1;
        }

        private void Begin(AudioClip played)
        {
            // loop is ignored: playing ends after one clip length, unlike in Unity.
            float until = Time.realtimeSinceStartup + played.length / Math.Max(Math.Abs(pitch), 0.01f);
            playingUntil = Math.Max(playingUntil, until);
            LastPlayed = played;
        }
    }
}
