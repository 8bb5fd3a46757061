// Stand-in for UnityEngine.AudioSource and AudioClip: Play records the clip and the source plays for the clip's length; no sound is made.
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
        bool playing;
        float startTime;

        // A clip that does not loop ends after its length (in unscaled time, as audio ignores timeScale).
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || (Time.unscaledTime - startTime) * System.Math.Abs(pitch) >= clip.length)) playing = false;
                return playing;
            }
        }

        public void Play() { playing = clip != null; startTime = Time.unscaledTime; }

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
    }
}
