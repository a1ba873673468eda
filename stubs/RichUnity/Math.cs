// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Math (written from the game's calls).
using UnityEngine;

namespace Assets.Plugins.RichUnity.Math
{
    public static class Intersector
    {
        /// <summary>The overlap of two rects; zero width/height on an axis where they do not overlap.</summary>
        public static Rect Intersection(Rect a, Rect b)
        {
            float xMin = System.Math.Max(a.xMin, b.xMin);
            float yMin = System.Math.Max(a.yMin, b.yMin);
            float xMax = System.Math.Max(xMin, System.Math.Min(a.xMax, b.xMax));
            float yMax = System.Math.Max(yMin, System.Math.Min(a.yMax, b.yMax));
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }

    public static class Vector2Utils
    {
        /// <summary>The vector turned counterclockwise by angle degrees.</summary>
        public static Vector2 Rotate(this Vector2 v, float angle)
        {
            double radians = angle * System.Math.PI / 180.0;
            double cos = System.Math.Cos(radians), sin = System.Math.Sin(radians);
            return new Vector2((float) (v.x * cos - v.y * sin), (float) (v.x * sin + v.y * cos));
        }
    }

    public static class Vector3Utils
    {
        /// <summary>The angle in degrees (-180..180) from the x axis to the vector's x/y part, counterclockwise.</summary>
        public static float AngleX(this Vector3 v)
        {
            return (float) (System.Math.Atan2(v.y, v.x) * 180.0 / System.Math.PI);
        }
    }
}
