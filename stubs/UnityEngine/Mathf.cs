// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine): float math helpers and one seedable random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // Max excluded; min when both are equal; a value in (max, min] when they are reversed (as Unity).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return s_Random.Next(minInclusive, maxExclusive);
            }
            return maxExclusive + 1 + s_Random.Next(0, minInclusive - maxExclusive);
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble is below 1, but draws within 2^-25 of it round to 1f, so max can come up.
            return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        internal static void ResetState()
        {
            s_Random = new System.Random();
        }
    }
}
