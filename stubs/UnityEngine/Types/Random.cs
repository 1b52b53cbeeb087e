// Stand-in for the Unity engine: Random. Seeded with a fixed number so every run draws the same values.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rng = new System.Random(12345);

        /// <summary>An int in [min, max): max is excluded; equal bounds give min.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return rng.Next(min, max);
            return rng.Next(max + 1, min + 1);
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)rng.NextDouble();
        }
    }
}
