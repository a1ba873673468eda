/*
 * Drags a pony with a TargetJoint2D whose target is the drag point. The RequireComponent
 * attributes make sure the Rigidbody2D and the joint exist. Beginning a drag stops the pony from
 * flying, enables the joint, sets the DragPony game state and idles the pony unless it is dead or
 * asleep. Ending a drag restores flying, disables the joint and returns the game to Play.
 */
using Ponies;
using Assets.Scripts.Managers;
using UnityEngine;


namespace Assets.Scripts.Dragging
{
    using Pony = global::Ponies.Pony;
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(TargetJoint2D))]
    public class DraggablePony : DraggableObject
    {
        public Pony Pony { get; private set; }

        public override Vector2 Target
        {
            get
            {
                return TargetJoint.target;
            }
            set
            {
                TargetJoint.target = value;
            }
        }

        private TargetJoint2D TargetJoint { get; set; }

        /// <summary>
        /// The value is the vertical centre of the sprite's bounds in local units plus 0.5. For
        /// example, a centre at 0.3 gives 0.8.
        /// </summary>
        public override float DraggingOffsetY
        {
            get
            {
                return GetComponent<SpriteRenderer>().sprite.bounds.center.y + 0.5f;
            }
        }

        public override void Awake()
        {
            base.Awake();

            MovingAreaPercent = 0.5f;
            TargetJoint = GetComponent<TargetJoint2D>();
            // The Pony component must sit on this object's grandparent; if the hierarchy differs,
            // Pony is null and the drag methods fail.
            Pony = transform.parent.parent.GetComponent<Pony>();
        }

        public override void OnDragBegin()
        {
            if (CanDrag)
            {
                Pony.CanFly = false;
                TargetJoint.enabled = true;
                GrabPointer.Instance.Begin(this, true);

                if (GameStateManager.Instance != null)
                {
                    GameStateManager.Instance.State = GameStateManager.States.DragPony;
                }
                // Dead or sleeping ponies keep their state while carried; every other state is
                // replaced by Idle.
                if (Pony.ponyData.state != Ponies.State.Death
                    && Pony.ponyData.state != Ponies.State.Sleep)
                {
                    Pony.SetState(Ponies.State.Idle);
                }
            }
        }

        /// <summary>
        /// Unlike OnDragBegin, this does not check CanDrag, so it always restores flying, the joint
        /// and the Play state.
        /// </summary>
        public override void OnDragEnd()
        {
            Pony.CanFly = true;
            TargetJoint.enabled = false;
            GrabPointer.Instance.End();
            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.State = GameStateManager.States.Play;
            }
        }
    }
}
