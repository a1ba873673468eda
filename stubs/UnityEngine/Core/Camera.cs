// Stand-in for the Unity engine: Camera (main camera; screen/world conversions, always orthographic as in a 2D game),
// written from the game's calls.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the height of the view, in world units.</summary>
        private const float OrthographicSize = 5f;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component component in Engine.Components)
                {
                    if (component is Camera camera && !camera.destroyed && !camera.gameObject.isPrefab && camera.isActiveAndEnabled
                        && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float WorldUnitsPerPixel
        {
            get { return 2f * OrthographicSize / Screen.height; }
        }

        /// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = this.WorldUnitsPerPixel;
            var local = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
            return this.transform.position + this.transform.rotation * local;
        }

        /// <summary>A world point to screen pixels (z: distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float k = this.WorldUnitsPerPixel;
            Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }
}
