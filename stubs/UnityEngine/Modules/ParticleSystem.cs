// Stand-in for Unity's ParticleSystem: play state, a playback clock on scaled time, particle counts from emission and Emit, modules and collision events, nothing drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }

        /// <summary>
        /// These are fixed here, while Unity reads the emission rate and start lifetime from the
        /// system's modules, whose defaults are 10 particles per second and 5 seconds.
        /// </summary>
        const float Lifetime = 5f, RateOverTime = 10f;
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] int m_MaxNumParticles = 1000;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] bool m_EmissionEnabled = true;
        /// <summary>
        /// This is only stored and read back, so movement emits no particles here, unlike Unity's
        /// rate over distance.
        /// </summary>
        [SerializeField] MinMaxCurve m_RateOverDistance;
        State state;
        bool started;
        float clock, lastSync, emitStart, stopAt = float.PositiveInfinity, clearedAt = float.NegativeInfinity;
        readonly List<float> emitted = new List<float>();
        internal readonly List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();
        internal int collisionFrame = -1;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }

        void Awake() { if (m_PlayOnAwake) Play(false); }

        void Sync()
        {
            float now = Time.time, dt = Mathf.Max(0f, now - lastSync);
            lastSync = now;
            if (state != State.Paused) clock += dt * m_SimulationSpeed;
        }

        float EmissionEnd { get { return Mathf.Min(stopAt, m_Looping ? float.PositiveInfinity : emitStart + m_Duration); } }
        bool Emitting { get { return started && state != State.Stopped && clock < EmissionEnd; } }

        public int particleCount
        {
            get
            {
                Sync();
                int count = emitted.Count(d => d > clock);
                if (started && m_EmissionEnabled)
                {
                    float from = Mathf.Max(Mathf.Max(emitStart, clearedAt), clock - Lifetime), to = Mathf.Min(clock, EmissionEnd);
                    if (to > from) count += (int)(RateOverTime * (to - from));
                }
                return Mathf.Min(count, m_MaxNumParticles);
            }
        }
        public bool isPlaying { get { Sync(); return state == State.Playing && (Emitting || particleCount > 0); } }
        public bool isPaused { get { return state == State.Paused; } }
        public bool isStopped { get { return state == State.Stopped || state == State.Playing && !isPlaying; } }
        public float time
        {
            get
            {
                Sync();
                if (!started) return 0f;
                float t = Mathf.Min(clock, EmissionEnd) - emitStart;
                return m_Looping && m_Duration > 0f ? t % m_Duration : Mathf.Min(t, m_Duration);
            }
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(p => { p.Sync(); return p.Emitting || p.particleCount > 0; }); }

        public void Play(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren))
            {
                p.Sync();
                if (p.state == State.Paused) p.state = State.Playing;
                else if (!p.isPlaying)
                {
                    p.state = State.Playing; p.started = true;
                    p.emitStart = p.clock; p.stopAt = float.PositiveInfinity;
                }
            }
        }
        public void Stop(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) { p.Sync(); if (p.state != State.Stopped) { p.stopAt = Mathf.Min(p.stopAt, p.clock); p.state = State.Stopped; } }
        }
        public void Pause(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) { p.Sync(); if (p.state == State.Playing) p.state = State.Paused; }
        }
        public void Clear(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) { p.Sync(); p.emitted.Clear(); p.clearedAt = p.clock; }
        }
        /// <summary>
        /// Of the parameters only startLifetime takes effect, and each particle is just an expiry
        /// time on the clock. Unity also applies the position, velocity, size, colour and the other
        /// settings to each particle.
        /// </summary>
        public void Emit(EmitParams emitParams, int count)
        {
            Sync();
            for (int i = 0; i < count; i++) emitted.Add(clock + (emitParams.lifetimeSet ? emitParams.startLifetime : Lifetime));
        }

        public int GetSafeCollisionEventSize() { return collisionFrame == Time.frameCount ? collisions.Count : 0; }
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (collisionFrame == Time.frameCount) collisionEvents.AddRange(collisions.Where(c => c.other == go));
            return collisionEvents.Count;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.m_Duration; } set { system.m_Duration = value; } }
            public bool loop { get { return system.m_Looping; } set { system.m_Looping = value; } }
            public bool playOnAwake { get { return system.m_PlayOnAwake; } set { system.m_PlayOnAwake = value; } }
            public int maxParticles { get { return system.m_MaxNumParticles; } set { system.m_MaxNumParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.m_EmissionEnabled; } set { system.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverDistance { get { return system.m_RateOverDistance; } set { system.m_RateOverDistance = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct EmitParams
        {
            float lifetime;
            internal bool lifetimeSet;
            public Vector3 position { get; set; }
            public float rotation { get; set; }
            public Vector3 velocity { get; set; }
            public float angularVelocity { get; set; }
            public float startSize { get; set; }
            public Color startColor { get; set; }
            public uint randomSeed { get; set; }
            public float startLifetime { get { return lifetime; } set { lifetime = value; lifetimeSet = true; } }
        }
    }

    public struct ParticleCollisionEvent
    {
        internal GameObject other;
        public Vector3 intersection { get; internal set; }
    }
}
