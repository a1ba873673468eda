// Stand-in for the Unity engine: Mathf, UnityEngine.Random (seedable) and LayerMask.NameToLayer, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        // Halves go to the even neighbour.
        public static float Round(float f) => (float)Math.Round(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        /// <summary>t is clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>Goes 0 -> length -> 0 as t grows by 2 * length.</summary>
        public static float PingPong(float t, float length)
        {
            float period = length * 2f;
            float repeated = Clamp(t - Floor(t / period) * period, 0f, period);
            return length - Abs(repeated - length);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Makes the following numbers repeatable.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>0..1.</summary>
        public static float value => (float)generator.NextDouble();

        /// <summary>min inclusive, max exclusive; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /// <summary>Between min and max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)generator.NextDouble();
        }
    }

    public struct LayerMask
    {
        // The layers the game's scripts name.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Pony", 8 },
            { "BackgroundPony", 9 },
            { "Window", 10 },
        };

        /// <summary>The layer index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}
