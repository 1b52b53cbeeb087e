// Stand-in for the Unity engine: Screen, a fixed 720x1280 portrait phone screen, and SleepTimeout.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>There is no window to resize: does nothing.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
