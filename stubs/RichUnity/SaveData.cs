// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Save.Data (written from the game's calls).
using System;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save.Data
{
    /// <summary>Marks a class as saved data (what DataSaveManager.GetData returns).</summary>
    public interface IData
    {
    }

    /// <summary>A saveable colour; a new one is white.</summary>
    [Serializable]
    public class ColorData
    {
        public float r = 1f;
        public float g = 1f;
        public float b = 1f;
        public float a = 1f;

        public void Set(Color color)
        {
            this.r = color.r;
            this.g = color.g;
            this.b = color.b;
            this.a = color.a;
        }

        public static implicit operator Color(ColorData data)
        {
            return new Color(data.r, data.g, data.b, data.a);
        }

        public static implicit operator ColorData(Color color)
        {
            var data = new ColorData();
            data.Set(color);
            return data;
        }
    }

    [Serializable]
    public class Vector2Data
    {
        public float X;
        public float Y;
    }

    [Serializable]
    public class Vector3Data
    {
        public float X;
        public float Y;
        public float Z;

        public static implicit operator Vector3(Vector3Data data)
        {
            return new Vector3(data.X, data.Y, data.Z);
        }

        public static implicit operator Vector3Data(Vector3 vector)
        {
            return new Vector3Data { X = vector.x, Y = vector.y, Z = vector.z };
        }
    }
}
