// Stand-in for UnityEngine.ParticleSystem and its modules: settings held, Play/Stop tracked; no particles are simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    [Serializable]
    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constantMin, constantMax;
        public float constant { get { return constantMax; } set { constantMax = value; } }
        public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; }
        public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public class ParticleSystem : Component
    {
        internal class Settings
        {
            public bool loop = true, playOnAwake = true, emissionEnabled = true, shapeEnabled = true;
            public float duration = 5f, simulationSpeed = 1f;
            public MinMaxCurve startLifetime = 5f, startSize = 1f, startSpeed = 5f, rateOverTime = 10f;
            public Color startColor = Color.white;
            public Mesh shapeMesh;
        }
        internal Settings settings = new Settings();
        bool playing, paused;
        float startTime;

        public struct MainModule
        {
            internal Settings s;
            public bool loop { get { return s.loop; } set { s.loop = value; } }
            public bool playOnAwake { get { return s.playOnAwake; } set { s.playOnAwake = value; } }
            public float duration { get { return s.duration; } set { s.duration = value; } }
            public float simulationSpeed { get { return s.simulationSpeed; } set { s.simulationSpeed = value; } }
            public MinMaxCurve startLifetime { get { return s.startLifetime; } set { s.startLifetime = value; } }
            public float startLifetimeMultiplier { get { return s.startLifetime.constantMax; } set { s.startLifetime.constantMax = value; } }
            public MinMaxCurve startSize { get { return s.startSize; } set { s.startSize = value; } }
            public float startSizeMultiplier { get { return s.startSize.constantMax; } set { s.startSize.constantMax = value; } }
            public MinMaxCurve startSpeed { get { return s.startSpeed; } set { s.startSpeed = value; } }
            public Color startColor { get { return s.startColor; } set { s.startColor = value; } }
        }

        public struct EmissionModule
        {
            internal Settings s;
            public bool enabled { get { return s.emissionEnabled; } set { s.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return s.rateOverTime; } set { s.rateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return s.rateOverTime.constantMax; } set { s.rateOverTime.constantMax = value; } }
        }

        public struct ShapeModule
        {
            internal Settings s;
            public bool enabled { get { return s.shapeEnabled; } set { s.shapeEnabled = value; } }
            public Mesh mesh { get { return s.shapeMesh; } set { s.shapeMesh = value; } }
        }

        public MainModule main { get { return new MainModule { s = settings }; } }
        public EmissionModule emission { get { return new EmissionModule { s = settings }; } }
        public ShapeModule shape { get { return new ShapeModule { s = settings }; } }

        // A system that does not loop stops by itself after its duration and the particles' lifetime.
        public bool isPlaying
        {
            get
            {
                if (playing && !paused && !settings.loop && Time.time - startTime >= settings.duration + settings.startLifetime.constantMax) playing = false;
                return playing && !paused;
            }
        }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !isPlaying && !paused; } }
        public float time { get { return playing ? Time.time - startTime : 0f; } }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { if (!p.playing || !p.paused) p.startTime = Time.time; p.playing = true; p.paused = false; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; }
        }
        public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.playing) p.paused = true; }
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }

        void OnEnable() { if (settings.playOnAwake) Play(false); }
    }
}
