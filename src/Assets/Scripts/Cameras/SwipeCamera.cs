/*
 * Detects fast horizontal swipes of the mouse or a touch and steps the camera through a fixed list
 * of Positions using a SmoothMover. Update records where the press started and times it until
 * release. On release it checks the swipe's horizontal speed against HorizontalSpeed and its
 * vertical drift against a fraction of the screen height. A swipe that passes calls MoveLeft or
 * MoveRight, which change CurrentPositionIndex within bounds and call MoveToCurrentPosition.
 * FindCurrentPositionIndex resets the index to the Position nearest the camera's current x, so
 * later steps start from where the camera actually is.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    [RequireComponent(typeof(SmoothMover))]
    public class SwipeCamera : MonoBehaviour
    {
        private Vector3 startPosition = Vector3.zero;
        private Vector3 endPosition = Vector3.zero;
        public float HorizontalSpeed;
        /// <summary>
        /// This is a fraction of Screen.height: 0.1 on a 1080-pixel screen allows up to 108 pixels
        /// of vertical drift.
        /// </summary>
        public float VerticalLimitPercent;
        public Vector3[] Positions;
        private SmoothMover smoothMover;
        /// <summary>
        /// MoveLeft and MoveRight keep this between 0 and Positions.Length - 1.
        /// </summary>
        public int CurrentPositionIndex;
        private float swipeTime;
        private bool started;

        public void Awake()
        {
            smoothMover = GetComponent<SmoothMover>();
        }

        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            { 
                startPosition = Input.mousePosition;
                swipeTime = 0;
                started = true;
            }

            if (started)
            {
                swipeTime += Time.deltaTime;
            }

            if (started && Input.GetMouseButtonUp(0))
            {
                started = false;
                // A swipe that took no measurable time is ignored, which avoids dividing by zero
                // below.
                if (System.Math.Abs(swipeTime) > 1e-07f)
                {
                    endPosition = Input.mousePosition;
                    if (startPosition != endPosition)
                    {
                        float swipeLength = Mathf.Abs(endPosition.x - startPosition.x);
                        // Speed is in screen pixels per second: 300 pixels in 0.2 s gives 1500,
                        // which passes only if HorizontalSpeed is 1500 or less.
                        float speed = swipeLength / swipeTime;
                        if (!float.IsInfinity(speed) && !float.IsNegativeInfinity(speed))
                        {
                            float verticalSwipeLength = Mathf.Abs(endPosition.y - startPosition.y);
                            float verticalLimit = Screen.height * VerticalLimitPercent;
                            if (speed >= HorizontalSpeed && verticalSwipeLength <= verticalLimit)
                            {
                                // A drag toward larger x steps to a lower index, and a drag toward
                                // smaller x steps to a higher one.
                                if (startPosition.x < endPosition.x)
                                {
                                    MoveLeft();
                                }
                                else
                                {
                                    MoveRight();
                                }
                            }
                        }
                    }
                }
            }
        }

        public void FindCurrentPositionIndex()
        {
            float cameraPosition = transform.position.x;

            float[] positionOffsets = new float[Positions.Length];
            
            for (int i = 0; i < Positions.Length; i++)
            {
                positionOffsets[i] = Mathf.Abs(Positions[i].x - cameraPosition);
            }

            // Only x distances are compared. On a tie the first index wins, and an empty Positions
            // array leaves the index at 0.
            int minIndex = 0;
            float minDelta = float.MaxValue;
            for (int i = 0; i < positionOffsets.Length; i++)
            {
                if (positionOffsets[i] < minDelta)
                {
                    minDelta = positionOffsets[i];
                    minIndex = i;
                }
            }
            CurrentPositionIndex = minIndex;
        }

        public void MoveToCurrentPosition()
        {
            smoothMover.TargetPosition = Positions[CurrentPositionIndex];
            smoothMover.BeginMoving(true);
        }

        public void MoveLeft()
        {
            // At index 0 nothing happens, so a swipe past the first position is ignored.
            if(CurrentPositionIndex > 0)
            {
                CurrentPositionIndex--;
                MoveToCurrentPosition();
            }
        }

        public void MoveRight()
        {
            if(CurrentPositionIndex < Positions.Length - 1)
            {
                CurrentPositionIndex++;
                MoveToCurrentPosition();
            }
        }
    }
}
