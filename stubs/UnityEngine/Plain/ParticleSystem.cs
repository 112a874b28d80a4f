// Stand-in for Unity's ParticleSystem and the modules src touches. Holds only what src calls. Plain: no
// particles are simulated; the system keeps its settings (modules write through to it, as in Unity) and
// whether it is playing, and answers with Unity's defaults.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct Burst
        {
            public MinMaxCurve count { get; set; }
        }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSpeed { get => ps.m_StartSpeed; set => ps.m_StartSpeed = value; }
            public MinMaxCurve startSize { get => ps.m_StartSize; set => ps.m_StartSize = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public float radius { get => ps.m_Shape[0]; set => ps.m_Shape[0] = value; }
            public float angle { get => ps.m_Shape[1]; set => ps.m_Shape[1] = value; }
            public float randomDirectionAmount { get => ps.m_Shape[2]; set => ps.m_Shape[2] = value; }
            public float sphericalDirectionAmount { get => ps.m_Shape[3]; set => ps.m_Shape[3] = value; }
            public float normalOffset { get => ps.m_Shape[4]; set => ps.m_Shape[4] = value; }
            public Vector3 scale { get => ps.m_ShapeScale; set => ps.m_ShapeScale = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve x { get => ps.m_Velocity[0]; set => ps.m_Velocity[0] = value; }
            public MinMaxCurve y { get => ps.m_Velocity[1]; set => ps.m_Velocity[1] = value; }
            public MinMaxCurve z { get => ps.m_Velocity[2]; set => ps.m_Velocity[2] = value; }
        }

        public struct ForceOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve x { get => ps.m_Force[0]; set => ps.m_Force[0] = value; }
            public MinMaxCurve y { get => ps.m_Force[1]; set => ps.m_Force[1] = value; }
            public MinMaxCurve z { get => ps.m_Force[2]; set => ps.m_Force[2] = value; }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve limit { get => ps.m_Limit; set => ps.m_Limit = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public int burstCount => ps.m_Bursts.Length;
            public int GetBursts(Burst[] bursts)
            {
                int n = System.Math.Min(bursts.Length, ps.m_Bursts.Length);
                System.Array.Copy(ps.m_Bursts, bursts, n);
                return n;
            }
            public void SetBursts(Burst[] bursts) => ps.m_Bursts = (Burst[])bursts.Clone();
        }

        internal MinMaxCurve m_StartSpeed = 5f, m_StartSize = 1f;
        internal float[] m_Shape = { 1f, 25f, 0f, 0f, 0f };
        internal Vector3 m_ShapeScale = Vector3.one;
        internal MinMaxCurve[] m_Velocity = new MinMaxCurve[3], m_Force = new MinMaxCurve[3];
        internal MinMaxCurve m_Limit;
        internal Burst[] m_Bursts = new Burst[0];
        bool m_Playing;

        public MainModule main => new MainModule { ps = this };
        public ShapeModule shape => new ShapeModule { ps = this };
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule { ps = this };
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule { ps = this };
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };

        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float duration { get; set; } = 5f;

        /// <summary>
        /// Only the playing flag changes: nothing is emitted and child systems are left alone,
        /// whereas Unity's Play and Stop reach children by default.
        /// </summary>
        public void Play() => m_Playing = true;
        public void Stop() => m_Playing = false;
    }
}
