// Stand-in for the Unity engine: Input. There is no keyboard, mouse or touch screen here: nothing is ever pressed.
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
        public static bool GetKeyUp(KeyCode key) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static Vector3 mousePosition { get { return new Vector3(0f, 0f, 0f); } }

        public static int touchCount { get { return 0; } }

        /// <summary>No touches exist, so every index is out of bounds, as in Unity.</summary>
        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
