// Stand-in for the Unity engine: renderers and the assets they show (Sprite, Texture, Material, Shader, Mesh)
// and UnityEngine.Rendering.SortingGroup, written from the game's calls. Nothing is drawn; they hold the values
// scripts set and read.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        /// <summary>The area of the texture, in pixels.</summary>
        public Rect rect { get; private set; }
        /// <summary>The sprite's extent in local units around its pivot.</summary>
        public Bounds bounds { get; private set; }

        /// <summary>pivot is relative to rect (0.5, 0.5 = centre); pixelsPerUnit texture pixels make one unit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            var center = new Vector3(size.x * (0.5f - pivot.x), size.y * (0.5f - pivot.y), 0f);
            return new Sprite
            {
                texture = texture,
                rect = rect,
                bounds = new Bounds(center, size),
            };
        }
    }

    public class Shader : Object
    {
        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        // The renderer whose own copy this is (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of source.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;

        /// <summary>Shown: enabled on an active object.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial;

        /// <summary>This renderer's own material: the first read replaces the shared one with a copy that belongs
        /// to this renderer (a copied renderer makes its own on its first read).</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    sharedMaterial.owner = this;
                }
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Sorts a renderer hierarchy as one unit.</summary>
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
