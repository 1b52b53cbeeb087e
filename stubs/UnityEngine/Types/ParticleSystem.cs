// Stand-in for the Unity engine: ParticleSystem. No particles are made; it keeps its play state and settings.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxCurve startSize = new MinMaxCurve(1f, 1f);

        public ParticleSystem()
        {
        }

        public bool isPlaying { get { return playing; } }

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        /// <summary>A view of the system's main settings; writing through it changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public float constantMin { get; set; }
            public float constantMax { get; set; }
        }
    }
}
