// Stand-in for UnityEngine.ParticleSystem and its modules: settings held, Play/Stop tracked; no particles are simulated.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct MinMaxCurve
    {
        public float constantMax;
        public MinMaxCurve(float constant) { constantMax = constant; }
        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public class ParticleSystem : Component
    {
        [Serializable]
        public class Settings
        {
            public bool loop = true, playOnAwake = true, emissionEnabled = true;
            public MinMaxCurve startLifetime = 5f, startSize = 1f, rateOverTime = 10f;
            public Mesh shapeMesh;
        }
        [SerializeField] Settings settings = new Settings();
        bool playing;
        float startTime;

        public struct MainModule
        {
            internal Settings s;
            public bool loop { get { return s.loop; } set { s.loop = value; } }
            public float startLifetimeMultiplier { get { return s.startLifetime.constantMax; } set { s.startLifetime.constantMax = value; } }
            public MinMaxCurve startSize { get { return s.startSize; } set { s.startSize = value; } }
            public float startSizeMultiplier { get { return s.startSize.constantMax; } set { s.startSize.constantMax = value; } }
        }

        public struct EmissionModule
        {
            internal Settings s;
            public bool enabled { get { return s.emissionEnabled; } set { s.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return s.rateOverTime; } set { s.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            internal Settings s;
            public Mesh mesh { get { return s.shapeMesh; } set { s.shapeMesh = value; } }
        }

        public MainModule main { get { return new MainModule { s = settings }; } }
        public EmissionModule emission { get { return new EmissionModule { s = settings }; } }
        public ShapeModule shape { get { return new ShapeModule { s = settings }; } }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        /// <summary>
        /// Play only records the start time and sets the playing flag. No particles are emitted or
        /// simulated, unlike in Unity.
        /// </summary>
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.startTime = Time.time; p.playing = true; } }

        void OnEnable() { if (settings.playOnAwake) Play(false); }
    }
}
