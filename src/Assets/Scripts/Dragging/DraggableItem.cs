/*
 * Makes a play item draggable through physics. On Awake it adds a dynamic Rigidbody2D and a
 * disabled SpringJoint2D, and the joint's connected anchor acts as the drag target. Beginning a
 * drag anchors the joint at the item, enables it and raises drag so the item follows the target
 * closely. Ending a drag turns the joint off, damps the item's speed and lets it fall. While the
 * item is held, it checks whether the item is in the top fifth of the screen and shows or hides
 * the to-inventory UI when that changes. Releasing it there moves its PlayItem into the Inventory
 * and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Ponies;
using Assets.Scripts.Managers;
using Assets.Scripts.Items;
using Assets.Scripts.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Dragging
{
    public class DraggableItem : DraggableObject
    {
        /// <summary>
        /// The joint has no connected body, so its connected anchor is a world-space point that the
        /// spring pulls the item toward.
        /// </summary>
        public override Vector2 Target
        {
            get
            {
                return Joint.connectedAnchor;
            }
            set
            {
                Joint.connectedAnchor = value;
            }
        }

        public UnityEvent OnDragBeginEvent = new UnityEvent();
        public UnityEvent OnDragEndEvent = new UnityEvent();

        private SpringJoint2D Joint { get; set; }

        private Rigidbody2D rigidBody;

        public override void Awake()
        {
            base.Awake();
                        
            MovingAreaPercent = 0.3f;
            // Zero drag and a gravity scale of 1.5 make a released item fall freely; the higher
            // drag is applied only while it is held.
            rigidBody = gameObject.AddComponent<Rigidbody2D>();
            rigidBody.drag = 0;
            rigidBody.bodyType = RigidbodyType2D.Dynamic;
            rigidBody.gravityScale = 1.5f;
            rigidBody.interpolation = RigidbodyInterpolation2D.Interpolate;

            // A distance of 0.005, zero damping and a frequency of 20 make a very stiff spring.
            // The joint stays disabled until a drag begins.
            Joint = gameObject.AddComponent<SpringJoint2D>();
            Joint.autoConfigureDistance = false;
            Joint.distance = 0.005f;
            Joint.dampingRatio = 0;
            Joint.frequency = 20;
            Joint.enabled = false;
        }

        public override void OnDragBegin()
        {
            if (CanDrag)
            {
                // The anchor is moved to the item's current position before the joint is enabled,
                // so the item is not pulled toward an old target.
                Target = transform.position;
                // The spring itself has zero damping, so a drag of 100 keeps the held item from
                // oscillating around the target.
                rigidBody.drag = 100f;
                Joint.enabled = true;

                GrabPointer.Instance.Begin(this, false);

                if (GameStateManager.Instance != null)
                {
                    GameStateManager.Instance.State = GameStateManager.States.DragItem;
                }
                // While it is held, the collider is a trigger, so the item passes through other
                // colliders instead of pushing them.
                GetComponent<Collider2D>().isTrigger = true;
                GetComponent<Rigidbody2D>().isKinematic = false;
                GetComponent<Rigidbody2D>().angularVelocity = 0;
                OnDragBeginEvent.Invoke();
            }
        }

        public override void OnDragEnd()
        {
            if(CanDrag)
            {
                Joint.enabled = false;
                // Releasing keeps a quarter of the current velocity, so a throw at 8 units/s
                // continues at 2 units/s before gravity takes over.
                rigidBody.velocity = rigidBody.velocity * 0.25f;
                rigidBody.drag = 0;
    
                GrabPointer.Instance.End();
    
                if (GameStateManager.Instance != null)
                {
                    GameStateManager.Instance.State = GameStateManager.States.Play;
                }
                GetComponent<Collider2D>().isTrigger = false;
                OnDragEndEvent.Invoke();
                // This flag holds the result of the last WhileDragging check, so the item's
                // position at release decides whether it goes back to the inventory.
                if (itemCanBeReturned)
                {
                    PlayItem playItem = GetComponent<PlayItem>();
                    PlayItemsManager.Instance.Remove(playItem);
                    Inventory.Instance.AddPlayItem(playItem);
                    ToInventoryUI.Instance.Hide();
                    // The PlayItem is removed from the manager and added to the inventory before
                    // its GameObject is destroyed.
                    Destroy(gameObject);
                }

            }
    }

        public override void WhileDragging()
        {
            base.WhileDragging();

            // The previous value is compared with the new one, so the UI is shown or hidden only
            // when the state changes, not on every call.
            bool prevCanBeReturned = itemCanBeReturned;
            itemCanBeReturned = ItemInToInventoryArea();

            if (prevCanBeReturned != itemCanBeReturned)
            {
                if (prevCanBeReturned)
                    ToInventoryUI.Instance.Hide();
                else
                    ToInventoryUI.Instance.Show();
            }
        }

        private bool ItemInToInventoryArea()
        {
            Vector3 pos = transform.position;
            // The threshold is the world y of the screen row at four fifths of the height, for
            // example pixel row 800 on a 1000-pixel screen. The depth equals the camera's distance
            // from z = 0.
            if (pos.y > Camera.main.ScreenToWorldPoint(
                     new Vector3(0, Screen.height - Screen.height / 5f, 
                         -Camera.main.transform.position.z)).y)
            {
                PlayItem playItem = GetComponent<PlayItem>();
                // Any item that is not Food qualifies; a Food item qualifies only when IsFull is
                // true.
                return (!(playItem is Food) || (playItem as Food).IsFull);
            }
            return false;
        }

        private bool itemCanBeReturned = false;
    }
}
