// Stand-in for UnityEngine's Mathf, Color, Rect and Random (Unity is not available here).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        internal static float Clamp01(float t) { return t < 0f ? 0f : t > 1f ? 1f : t; }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        static float Repeat(float t, float length)
        {
            return Math.Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }

        public static float PingPong(float t, float length)
        {
            return length - Math.Abs(Repeat(t, length * 2f) - length);
        }

        // Shortest signed difference between two angles in degrees.
        public static float DeltaAngle(float current, float target)
        {
            float d = Repeat(target - current, 360f);
            return d > 180f ? d - 360f : d;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
    }

    /// <summary>Nothing reads a rectangle's sides, so none are kept.</summary>
    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, unlike Unity's Rect, which stores them as x, y, width and
        /// height.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    // One seeded System.Random, so runs repeat; Engine.Reset seeds it again with 0.
    public static class Random
    {
        /// <summary>
        /// Unity seeds its generator differently on each run.
        /// </summary>
        static System.Random rng = new System.Random(0);

        static Random()
        {
            Engine.Resetting += () => rng = new System.Random(0);
        }

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // max is excluded.
        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min;
        }

        /// <summary>
        /// The result reaches min but never max, since NextDouble stays below 1; Unity's float
        /// Range can return max itself.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)rng.NextDouble();
        }
    }
}
