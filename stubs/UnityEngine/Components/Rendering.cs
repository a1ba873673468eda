// Stand-in for the Unity engine: renderers and the assets they show (Sprite, Texture, Material, Shader, Mesh)
// and UnityEngine.Rendering.SortingGroup, written from the game's calls. Nothing is drawn; they hold the values
// scripts set and read.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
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

        /// <summary>pivot is relative to rect (0.5, 0.5 = centre); 100 texture pixels make one unit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var size = new Vector3(rect.width / 100f, rect.height / 100f, 0f);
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
        public Color color = Color.white;
        public Texture2D mainTexture;

        // The renderer whose own copy this is (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
        }

        /// <summary>A copy of source.</summary>
        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Color[] colors;
        public int[] triangles;
    }

    public class Renderer : Component
    {
        public int sortingOrder;

        /// <summary>Shown: on an active object.</summary>
        public bool isVisible => gameObject.activeInHierarchy;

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
