/*
 * On Awake, hands the inspector-set EndPosition to the attached SmoothMover and starts it moving
 * there.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    public class MainMenuCamera : MonoBehaviour
    {
        public Vector3 EndPosition;

        public void Awake()
        {
            SmoothMover smoothMover = GetComponent<SmoothMover>();
            smoothMover.TargetPosition = EndPosition;
            smoothMover.BeginMoving(true);
        }
    }
}
