// Stand-in for the Unity engine: Time. Each frame is a fixed step of 0.05 s (times timeScale), so runs repeat
// exactly; the wall clock is never read.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.05f;
        internal const double Epsilon = 1e-6;   // slack for comparing sums of steps
        internal static double scaled, unscaled; // kept in double so sums of steps do not drift

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float time { get { return (float)scaled; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance()
        {
            frameCount++;
            unscaled += Step;
            scaled += (double)Step * timeScale;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
