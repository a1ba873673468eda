// Stand-in for the bought sky-gradient asset (Talteto): the base of GradientSkyObject. It holds the gradient,
// builds a quad strip from -0.5 to 0.5 whose rows sit at the color keys' times (0 at the bottom) with
// the keys' colors as vertex colors, and remembers the gradient it was built from in cacheGradient.
using System;
using UnityEngine;

namespace Talteto
{
    public class GradientSkyCommon : MonoBehaviour
    {
        public Gradient gradient = new Gradient();

        [HideInInspector]
        public Gradient cacheGradient = new Gradient();

        protected void CreateDefaultGradient()
        {
            gradient = new Gradient();
            gradient.colorKeys = new[]
            {
                new GradientColorKey(new Color(0.75f, 0.9f, 1f), 0f),
                new GradientColorKey(new Color(0.2f, 0.45f, 0.85f), 1f)
            };
        }

        protected Mesh CreateMesh()
        {
            GradientColorKey[] keys = gradient.colorKeys;
            var vertices = new Vector3[keys.Length * 2];
            var colors = new Color[keys.Length * 2];
            var triangles = new int[Math.Max(keys.Length - 1, 0) * 6];
            for (int i = 0; i < keys.Length; i++)
            {
                float y = keys[i].time - 0.5f;
                vertices[i * 2] = new Vector3(-0.5f, y, 0f);
                vertices[i * 2 + 1] = new Vector3(0.5f, y, 0f);
                colors[i * 2] = keys[i].color;
                colors[i * 2 + 1] = keys[i].color;
                if (i > 0)
                {
                    int below = (i - 1) * 2;
                    int triangle = (i - 1) * 6;
                    triangles[triangle] = below;
                    triangles[triangle + 1] = below + 2;
                    triangles[triangle + 2] = below + 1;
                    triangles[triangle + 3] = below + 1;
                    triangles[triangle + 4] = below + 2;
                    triangles[triangle + 5] = below + 3;
                }
            }
            cacheGradient = new Gradient();
            cacheGradient.colorKeys = (GradientColorKey[])keys.Clone();
            var mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.triangles = triangles;
            return mesh;
        }

        protected void CreateMeshRenderer()
        {
            if (GetComponent<MeshRenderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
        }

        protected bool IsColorKeyApproxEqual(GradientColorKey a, GradientColorKey b)
        {
            const float tolerance = 0.001f;
            return Math.Abs(a.time - b.time) < tolerance
                && Math.Abs(a.color.r - b.color.r) < tolerance
                && Math.Abs(a.color.g - b.color.g) < tolerance
                && Math.Abs(a.color.b - b.color.b) < tolerance
                && Math.Abs(a.color.a - b.color.a) < tolerance;
        }
    }
}
