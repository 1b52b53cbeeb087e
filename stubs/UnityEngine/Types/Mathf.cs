// Stand-in for the Unity engine: Mathf, float maths with Unity's rounding and clamping rules.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static int Min(int a, int b) { return Math.Min(a, b); }

        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        /// <summary>Rounds to the nearest int; a value halfway between goes to the even one, as in Unity.</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        /// <summary>Linear interpolation with t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>Like Lerp, but goes the short way round when the angles wrap at 360 degrees.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f)
                delta -= 360f;
            return a + delta * Clamp01(t);
        }

        /// <summary>Moves current toward target by at most maxDelta, never past it.</summary>
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
                return target;
            return current + Math.Sign(target - current) * maxDelta;
        }

        private static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        private static float Repeat(float t, float length)
        {
            float r = t - (float)Math.Floor(t / length) * length;
            return r < 0f ? 0f : (r > length ? length : r);
        }
    }
}
