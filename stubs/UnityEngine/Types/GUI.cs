// Stand-in for the Unity engine: GUI (immediate-mode on-screen widgets). Nothing is drawn or pressed here.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
