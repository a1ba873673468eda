using Assets.Plugins.RichUnity.Cameras;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Dragging
{
    /// <summary>
    /// Object the player drags with the pointer. A press on its collider begins the drag in the
    /// Play state (Begin can also be called directly); each frame Target follows the pointer,
    /// projected at the object's depth, until the button is released. While dragging, the camera
    /// does not pan with the pointer itself but follows the object when the pointer is near a side
    /// of the screen.
    /// </summary>
    public abstract class DraggableObject : MonoBehaviour
    {
        /// <summary>
        /// Camera speed, in world units per second, with the pointer at the very side of the
        /// screen.
        /// </summary>
        private const float CameraMovingSpeed = 8f;

        public bool CanDrag = true;

        /// <summary>
        /// Part of each screen half, counted from its outer side, in which the held pointer moves
        /// the camera; 0.5 gives the outer quarter of the screen on each side.
        /// </summary>
        public float MovingAreaPercent;

        public bool Dragging { get; private set; }

        /// <summary>
        /// The point the pointer pulls.
        /// </summary>
        public abstract Vector2 Target { get; set; }

        /// <summary>
        /// Height above the object's position, along its up axis, where the pointer holds it; none
        /// by default.
        /// </summary>
        public virtual float DraggingOffsetY { get; }

        private Camera mainCamera;
        private SmoothPanningCamera panningCamera;

        public virtual void Awake()
        {
            mainCamera = Camera.main;
        }

        private void OnMouseDown()
        {
            if (GameStateManager.Instance == null || GameStateManager.Instance.State == GameStateManager.States.Play)
            {
                Begin();
            }
        }

        private void Update()
        {
            if (!Dragging)
            {
                return;
            }

            if (Input.GetMouseButtonUp(0))
            {
                End();
                return;
            }

            Vector3 pointer = Input.mousePosition;
            pointer.z = transform.position.z - mainCamera.transform.position.z;
            Target = mainCamera.ScreenToWorldPoint(pointer);

            WhileDragging();
        }

        public void Begin()
        {
            if (Dragging || !CanDrag)
            {
                return;
            }

            Dragging = true;
            panningCamera = mainCamera.GetComponent<SmoothPanningCamera>();
            if (panningCamera != null)
            {
                panningCamera.MouseInputEnabled = false;
            }
            OnDragBegin();
        }

        /// <summary>
        /// Lets the object go; does nothing when it is not being dragged.
        /// </summary>
        public void End()
        {
            if (!Dragging)
            {
                return;
            }

            Dragging = false;
            if (panningCamera != null)
            {
                panningCamera.MouseInputEnabled = true;
            }
            OnDragEnd();
        }

        public abstract void OnDragBegin();

        public abstract void OnDragEnd();

        /// <summary>
        /// Runs every dragged frame after Target has followed the pointer.
        /// </summary>
        public virtual void WhileDragging()
        {
            if (panningCamera == null)
            {
                return;
            }

            float area = MovingAreaPercent / 2;
            float pointerX = mainCamera.ScreenToViewportPoint(Input.mousePosition).x;
            // -1 at the left side of the screen, 1 at the right side, 0 outside the moving area.
            float panStrength = 0;
            if (pointerX < area)
            {
                panStrength = (pointerX - area) / area;
            }
            else if (pointerX > 1 - area)
            {
                panStrength = (pointerX - (1 - area)) / area;
            }

            if (panStrength != 0)
            {
                panningCamera.MoveBy(new Vector3(panStrength * CameraMovingSpeed * Time.deltaTime, 0, 0));
            }
        }
    }
}
