using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Cameras;
using Assets.Scripts.Rooms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Switches the two zoom buttons between step zoom and the zoomed-out swipe view across rooms.
    /// It keeps its own state, so buttons should not be rewired from outside.
    /// </summary>
    public class CameraZoomer : MonoBehaviour
    {
        public static CameraZoomer Instance;

        public int ZoomNumber;
        public int ZoomIndex;
        public Vector3 ZoomPositionOffset;
        public Button ZoomUpButton;
        public Button ZoomDownButton;

        private SmoothPanningCamera smoothPanningCamera;

        public bool DistanceZoomEnabled;

        private UnityAction zoomUpAction;
        private UnityAction zoomDownAction;
        private UnityAction distanceZoomUpAction;
        private UnityAction distanceZoomDownAction;
        
        /// <summary>
        /// Smooth time in seconds during inter-distance zooming
        /// </summary>
        public float DistanceZoomSmoothTime;
        private float oldSmoothTime;

        private GameStateManager.States oldState;
        public UnityEvent OnStopZooming = new UnityEvent();

        private bool zooming;
        private float zoomingTime;
        private Vector3 oldPosition;
        /// <summary>
        /// Y and Z positions of camera when distance zoom is enabled
        /// </summary>
        public Vector2 ZoomedYZ;
        public Rooms.Rooms Rooms;

        void Awake()
        {
            Instance = this;
        }

        private SmoothMover smoothMover;

        // Use this for initialization
        private void Start()
        {
            smoothPanningCamera = Camera.main.GetComponent<SmoothPanningCamera>();
            smoothMover = Camera.main.GetComponent<SmoothMover>();

            zoomUpAction = ZoomUp;
            zoomDownAction = ZoomDown;
            distanceZoomUpAction = DistanceZoomUp;
            distanceZoomDownAction = DistanceZoomDown;

            SetZoomUpAction();
            SetZoomDownAction();
            UpdateButtons();
        }

        public void Update()
        {
            if (zooming)
            {
                zoomingTime += Time.deltaTime;
                // The animation is treated as finished after one SmoothTime interval, not when the
                // camera actually arrives.
                if (zoomingTime >= smoothMover.SmoothTime)
                {
                    zooming = false;
                    zoomingTime = 0;
                    OnStopZooming.Invoke();
                    // Listeners are added for a single zoom only, so they are cleared once they
                    // have fired.
                    OnStopZooming.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// Sets zoom up action to zoom buttons
        /// </summary>
        public void SetZoomUpAction()
        {
            ZoomUpButton.onClick.RemoveAllListeners();
            ZoomUpButton.onClick.AddListener(zoomUpAction);
        }

        /// <summary>
        /// Sets zoom down action to zoom buttons
        /// </summary>
        public void SetZoomDownAction()
        {
            ZoomDownButton.onClick.RemoveAllListeners();
            ZoomDownButton.onClick.AddListener(zoomDownAction);
        }

        /// <summary>
        /// Sets distance zoom up action to zoom buttons
        /// </summary>
        public void SetDistanceZoomUpAction()
        {
            ZoomUpButton.onClick.RemoveAllListeners();
            ZoomUpButton.onClick.AddListener(distanceZoomUpAction);
        }

        /// <summary>
        /// Sets distance zoom down action to zoom buttons
        /// </summary>
        public void SetDistanceZoomDownAction()
        {
            ZoomDownButton.onClick.RemoveAllListeners();
            ZoomDownButton.onClick.AddListener(distanceZoomDownAction);
        }

        /// <summary>
        /// Used as a distance zoom up action
        /// </summary>
        public void DistanceZoomUp()
        {
            //Reset interface
            SetZoomUpAction();
            ZoomDownButton.interactable = true;
            var swipeCamera = Camera.main.GetComponent<SwipeCamera>();
            swipeCamera.enabled = false;
            // Goes back to the height and depth saved before zooming out, but keeps the room the
            // swipe view ended on.
            Vector3 position = oldPosition;
            position.x = swipeCamera.transform.position.x;
            OnStopZooming.AddListener(OnDistanceZoomedUp);
            //Disable zoom buttons - they will be enabled after zoom animation will end
            ZoomUpButton.interactable = false;
            ZoomDownButton.interactable = false;
            //Enable not-animatable controll and start animation
            smoothPanningCamera.enabled = true;
            smoothPanningCamera.MoveTo(position);
            zooming = true;
        }

        /// <summary>
        /// Used as a distance zoom down action
        /// </summary>
        public void DistanceZoomDown()
        {
            //Reset interface
            SetDistanceZoomUpAction();
            // This must be stored before the swipe camera takes over, because DistanceZoomUp
            // returns to this position.
            oldPosition = smoothMover.TargetPosition;
            var swipeCamera = Camera.main.GetComponent<SwipeCamera>();
            //Disable not-animatable controll
            smoothPanningCamera.enabled = false;
            swipeCamera.enabled = true;

            //Update positions for swipe controll
            var roomsLeft = Rooms.LeftRoomsNumber;
            var roomsRight = Rooms.RightRoomsNumber;
            var width = Rooms.BackWallWidth;
            // One slot per room plus the centre room, ordered from left to right. Example: 2 left,
            // 1 right, width 10 gives x = -20, -10, 0, 10.
            var positions = new Vector3[roomsLeft + roomsRight + 1];

            var index = 0;
            for (int i = 0; i < roomsLeft; i++)
            {
                positions[index] = new Vector3(width * -(roomsLeft - i), ZoomedYZ.x, ZoomedYZ.y);
                index++;
            }
            positions[index] = new Vector3(0, ZoomedYZ.x, ZoomedYZ.y);
            index++;
            for (int i = 0; i < roomsRight; i++)
            {
                positions[index] = new Vector3(width * (i + 1), ZoomedYZ.x, ZoomedYZ.y);
                index++;
            }
            swipeCamera.Positions = positions;
            swipeCamera.FindCurrentPositionIndex();
            swipeCamera.MoveToCurrentPosition(); 
            
            
            // OnDistanceZoomedUp puts this back; calling zoom-out twice before that would
            // overwrite the saved time.
            oldSmoothTime = smoothMover.SmoothTime;
            smoothMover.SmoothTime = DistanceZoomSmoothTime;
            OnStopZooming.AddListener(OnDistanceZoomedDown);

            var gameState = GameStateManager.Instance;
            // OnDistanceZoomedUp restores this state when leaving the swipe view.
            oldState = gameState.State;
            gameState.State = GameStateManager.States.DistanceZoom;

            ZoomUpButton.interactable = false;
            ZoomDownButton.interactable = false;
            zooming = true;
        }

        /// <summary>
        /// Used after distance zoom up animation. Resets values to default
        /// </summary>
        public void OnDistanceZoomedUp()
        {
            smoothMover.SmoothTime = oldSmoothTime;
            ZoomUpButton.interactable = true;
            ZoomDownButton.interactable = true;
            GameStateManager.Instance.State = oldState;
        }

        /// <summary>
        /// Used after distance zoom down animation. Resets values to default
        /// </summary>
        public void OnDistanceZoomedDown()
        {
            ZoomUpButton.interactable = true;
            // Zoom-down stays off because the view is already zoomed out as far as it goes.
            ZoomDownButton.interactable = false;
        }

        /// <summary>
        /// Used for enabling zoom
        /// </summary>
        public void EnableDistanceZoom()
        {
            DistanceZoomEnabled = true;
            UpdateButtons();
        }

        /// <summary>
        /// Used for disabling zoom
        /// </summary>
        public void DisableDistanceZoom()
        {
            DistanceZoomEnabled = false;
            UpdateButtons();
        }

        /// <summary>
        /// Zooms camera up
        /// </summary>
        public void ZoomUp()
        {
            if (ZoomIndex < ZoomNumber)
            {
                smoothPanningCamera.MoveBy(ZoomPositionOffset);
                ZoomIndex++;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Zooms camera down
        /// </summary>
        public void ZoomDown()
        {
            if (ZoomIndex > 0)
            {
                smoothPanningCamera.MoveBy(-ZoomPositionOffset);
                ZoomIndex--;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Resets zoom
        /// </summary>
        public void ResetZoom()
        {
            // Moves back by ZoomIndex offsets so the camera returns to index 0 however far it had
            // zoomed.
            smoothPanningCamera.MoveBy(ResetZoomVector);
            ZoomIndex = 0;
            UpdateButtons();
        }

        /// <summary>
        /// Sets zoom to specified index
        /// </summary>
        /// <param name="index"></param>
        public void SetZoom(int index)
        {
            // Starts from index 0, then adds index steps. Example: from 3 to 1 moves by -2
            // offsets.
            var vector = ResetZoomVector;
            for (int i = 0; i < index; i++)
            {
                vector += ZoomPositionOffset;
            }
            smoothPanningCamera.MoveBy(vector);
            ZoomIndex = index;
            UpdateButtons();
        }

        /// <summary>
        /// Vector that contains the movement for reseting zoom
        /// </summary>
        public Vector3 ResetZoomVector
        {
            get
            {
                var vector = Vector3.zero;
                for (int i = 0; i < ZoomIndex; i++)
                {
                    vector -= ZoomPositionOffset;
                }
                return vector;
            }
        }

        /// <summary>
        /// Updates zoom button status
        /// </summary>
        private void UpdateButtons()
        {
            // At index 0 with distance zoom on, zoom-down is rewired to open the swipe view;
            // at any other index it is rewired back to a normal step.
            if (ZoomIndex >= ZoomNumber)
            {
                ZoomUpButton.interactable = false;
                ZoomDownButton.interactable = true;
                SetZoomDownAction();
            }
            else if (ZoomIndex <= 0)
            {
                if (!DistanceZoomEnabled)
                {
                    ZoomUpButton.interactable = true;
                    ZoomDownButton.interactable = false;
                }
                else
                {
                    ZoomUpButton.interactable = true;
                    ZoomDownButton.interactable = true;
                    SetDistanceZoomDownAction();
                }
            }
            else
            {
                ZoomUpButton.interactable = true;
                ZoomDownButton.interactable = true;
                SetZoomDownAction();
            }
        }
    }
}
