// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Cameras (written from the game's calls).
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Cameras
{
    /// <summary>
    /// Pans the camera sideways through the SmoothMover on the same object, its x kept between LowerBorder.x and
    /// UpperBorder.x; while MouseInputEnabled, dragging with the left button pans it (the camera on the same
    /// object converts the mouse movement to world units).
    /// </summary>
    public class SmoothPanningCamera : MonoBehaviour
    {
        public Vector2 LowerBorder;
        public Vector2 UpperBorder;
        public bool MouseInputEnabled = true;

        private SmoothMover smoothMover;
        private Camera cameraComponent;
        private bool dragging;
        private Vector3 lastMousePosition;

        private void Awake()
        {
            this.smoothMover = this.GetComponent<SmoothMover>();
            this.cameraComponent = this.GetComponent<Camera>();
        }

        public void MoveTo(Vector3 position)
        {
            position.x = Mathf.Clamp(position.x, this.LowerBorder.x, this.UpperBorder.x);
            this.smoothMover.TargetPosition = position;
            this.smoothMover.BeginMoving(true);
        }

        /// <summary>Moves from where the camera is heading (its position when still).</summary>
        public void MoveBy(Vector3 offset)
        {
            this.MoveTo(this.smoothMover.TargetPosition + offset);
        }

        private void Update()
        {
            if (!this.MouseInputEnabled)
            {
                this.dragging = false;
                return;
            }

            Vector3 mousePosition = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                this.dragging = true;
            }
            else if (this.dragging && Input.GetMouseButton(0))
            {
                if (mousePosition != this.lastMousePosition)
                {
                    // The world point under the cursor stays under it.
                    Vector3 delta = this.cameraComponent.ScreenToWorldPoint(this.lastMousePosition)
                        - this.cameraComponent.ScreenToWorldPoint(mousePosition);
                    this.MoveBy(new Vector3(delta.x, 0f, 0f));
                }
            }
            else
            {
                this.dragging = false;
            }
            this.lastMousePosition = mousePosition;
        }
    }

    /// <summary>Follows Target up and down, never above UpperPositionLimit.y.</summary>
    public class FollowingSideCamera : MonoBehaviour
    {
        public Transform Target;
        public Vector3 UpperPositionLimit;

        private void LateUpdate()
        {
            Vector3 position = this.transform.position;
            position.y = System.Math.Min(this.Target.position.y, this.UpperPositionLimit.y);
            this.transform.position = position;
        }
    }
}
