/*
 * A trigger slot on a back wall for one of three window positions. It counts colliders on the
 * "Window" layer as they enter and leave, and asks the wall to pick a matching mesh after every
 * change.
 */
using UnityEngine;

namespace Assets.Scripts.Rooms {
    public class WindowSlot : MonoBehaviour {
        public BackWall BackWall;
        public WindowPositions WindowPosition;

        /// <summary>
        /// Counts are used rather than flags. With two windows overlapping a slot, removing one
        /// leaves the count at 1, so the slot still shows as open.
        /// </summary>
        public void OnTriggerEnter(Collider collider) {
            if(collider.gameObject.layer == LayerMask.NameToLayer("Window")) {
                switch(WindowPosition) {
                    case WindowPositions.Left:
                        BackWall.LeftWindowOpenNumbers++;
                        break;
                    case WindowPositions.Right:
                        BackWall.RightWindowOpenNumbers++;
                        break;
                    // Center, and any other value, falls into this branch.
                    default:
                        BackWall.CenterWindowOpenNumbers++;
                        break;
                }
                BackWall.UpdateMesh();
            }
        }

        public void OnTriggerExit(Collider collider) {
            if(collider.gameObject.layer == LayerMask.NameToLayer("Window")) {
                switch(WindowPosition) {
                    case WindowPositions.Left:
                        BackWall.LeftWindowOpenNumbers--;
                        break;
                    case WindowPositions.Right:
                        BackWall.RightWindowOpenNumbers--;
                        break;
                    default:
                        BackWall.CenterWindowOpenNumbers--;
                        break;
                }
                BackWall.UpdateMesh();
            }
        }

        public enum WindowPositions {
            Left,
            Center,
            Right
        }
    }
}
