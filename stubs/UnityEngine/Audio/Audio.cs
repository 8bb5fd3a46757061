// Stand-in for UnityEngine.AudioSource and AudioClip: Play records the clip and the source plays for the clip's length; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        bool playing, paused;
        float startTime, pausedAt;

        float Elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - startTime; } }
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || Elapsed * System.Math.Abs(pitch) >= clip.length)) playing = false;
                return playing && !paused;
            }
        }
        public float time
        {
            get { if (!isPlaying && !paused || clip == null) return 0f; float t = Elapsed * System.Math.Abs(pitch); return loop && clip.length > 0f ? t % clip.length : t; }
            set { startTime = Time.unscaledTime - value / System.Math.Max(System.Math.Abs(pitch), 1e-4f); }
        }

        public void Play() { playing = clip != null; paused = false; startTime = Time.unscaledTime; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) oneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { startTime += Time.unscaledTime - pausedAt; paused = false; } }

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
    }
}
