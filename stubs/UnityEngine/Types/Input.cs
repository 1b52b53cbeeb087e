// Stand-in for the Unity engine: Input. There is no keyboard or mouse: only the touch screen of a phone, where
// the host puts a finger down for one frame (Host.Touch); nothing else is ever pressed.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public enum TouchPhase
    {
        Began = 0,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // the frame in which the host's finger goes down, and where
        internal static int touchFrame = -1;
        internal static Vector2 touchPosition;

        public static bool GetKeyUp(KeyCode key) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static Vector3 mousePosition { get { return new Vector3(0f, 0f, 0f); } }

        public static int touchCount { get { return Time.frameCount == touchFrame ? 1 : 0; } }

        /// <summary>The touch that began this frame; any other index is out of bounds, as in Unity.</summary>
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount || index < 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = touchPosition, phase = TouchPhase.Began };
        }
    }
}
