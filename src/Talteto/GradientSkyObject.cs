/*
 * Draws a gradient sky on a mesh, including in edit mode. The shared mesh is rebuilt through
 * CreateMesh whenever the gradient's color keys differ from the cached gradient.
 */
using UnityEngine;

namespace Talteto
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class GradientSkyObject : GradientSkyCommon
    {
        [HideInInspector]
        public MeshFilter meshFilter;

        #region editor

        /// <summary>
        /// Runs when the component is added or reset in the editor. It sets up the default
        /// gradient, the mesh, a material on the Custom/VertexColorObject shader, and a 20×10
        /// scale.
        /// </summary>
        private void Reset()
        {
            CreateDefaultGradient();
            meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = CreateMesh();
            CreateMeshRenderer();
            Material mat = new Material(Shader.Find("Custom/VertexColorObject"));
            GetComponent<MeshRenderer>().sharedMaterial = mat;
            transform.localScale = new Vector3(20.0f, 10.0f, 1.0f);
        }

        #endregion

        void Update()
        {
            // A change in key count triggers an immediate rebuild; otherwise the per-key loop
            // could index past the end of the shorter cached array.
            if (gradient.colorKeys.Length != cacheGradient.colorKeys.Length)
            {
                meshFilter.sharedMesh = CreateMesh();
                return;
            }

            for (int i = 0; i < gradient.colorKeys.Length; i++)
            {
                // Keys are compared approximately, so tiny float differences do not trigger a
                // rebuild. The first mismatch rebuilds once and ends the loop.
                if (!IsColorKeyApproxEqual(gradient.colorKeys[i], cacheGradient.colorKeys[i]))
                {
                    meshFilter.sharedMesh = CreateMesh();
                    break;
                }
            }
        }
    }
}
