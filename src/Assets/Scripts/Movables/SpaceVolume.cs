/*
 * Tracks overlaps between trigger volumes tagged "SpaceVolume" while ObjectMover moves an object.
 * When the moved object enters another volume, that volume shows a marker and adds itself to the
 * moved object's collision list. The moved object then resizes every marker to its overlap.
 * Leaving hides the marker and removes the entry, and the apply button stays disabled while any
 * entry remains.
 */
using Assets.Plugins.RichUnity.Math;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Movables
{
    public class SpaceVolume : MonoBehaviour
    {
        /// <summary>
        /// Volumes the moved object currently overlaps, filled only by the other volumes' trigger
        /// handlers. It is created in Awake, so Collided needs Awake to have run.
        /// </summary>
        List<SpaceVolume> collidedObjects;
        GameObject collisionBadArea;

        public bool Collided
        {
            get
            {
                return collidedObjects.Count > 0;
            }
        }

        public BoxCollider BoxCollider { get; set; }

        /// <summary>
        /// Created lazily from ObjectMover's prefab as a child of this volume on first access, so
        /// even the exit handler can create it.
        /// </summary>
        public GameObject CollisionBadArea
        {
            get
            {
                if (collisionBadArea == null)
                {
                    collisionBadArea = Instantiate(ObjectMover.Instance.CollisionBadArea, this.transform);
                }
                return collisionBadArea;
            }
        }
        public virtual void Awake()
        {
            BoxCollider = GetComponent<BoxCollider>();
            collidedObjects = new List<SpaceVolume>();
        }

        /// <summary>
        /// Called on the moved object. For each overlapped volume it builds 2D rectangles from both
        /// colliders' sizes and world positions, dropping z. It then fits that volume's marker to
        /// the Intersector.Intersection of the two.
        /// </summary>
        public virtual void UpdateCollisionBadArea()
        {
            foreach (SpaceVolume volume in collidedObjects)
            {
                Vector3 volumeSize = volume.BoxCollider.size;
                Vector3 movableSize = BoxCollider.size;
                Rect volumeRect = new Rect { size = volumeSize, center = volume.transform.position };
                Rect movableRect = new Rect { size = movableSize, center = transform.position };
                Rect intersectionRect = Intersector.Intersection(volumeRect, movableRect);

                Vector3 scale = volume.CollisionBadArea.transform.localScale;
                // Rounded up, so an intersection width of 1.2 gives a marker x scale of 2; the z
                // scale is kept.
                scale.x = Mathf.Ceil(intersectionRect.width);
                scale.y = Mathf.Ceil(intersectionRect.height);
                volume.CollisionBadArea.transform.localScale = scale;

                // Only x and y move to the intersection centre; the marker keeps its own z.
                Vector3 position = volume.CollisionBadArea.transform.position;
                Vector2 center = intersectionRect.center;
                position.x = center.x;
                position.y = center.y;
                volume.CollisionBadArea.transform.position = position;
            }
        }
        public virtual void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "SpaceVolume")
            {
                MovableObject movableObject = other.gameObject.GetComponent<MovableObject>();

                // Only the object ObjectMover is moving counts, so volumes passing through each
                // other are ignored; the null check covers scenes without a mover.
                if (ObjectMover.Instance != null && movableObject == ObjectMover.Instance.ObjectToMove)
                {
                    // The marker is first placed at the mover's position, then
                    // UpdateCollisionBadArea refits every marker, this one included.
                    CollisionBadArea.transform.position = other.transform.position;
                    CollisionBadArea.SetActive(true);

                    movableObject.collidedObjects.Add(this);
                    movableObject.UpdateCollisionBadArea();
                    ObjectMover.Instance.ApplyButton.interactable = false;
                }
            }
        }

        public virtual void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "SpaceVolume")
            {
                // An active marker shows that this volume registered an overlap on enter, so only
                // then is the entry removed. The apply button comes back only when no overlaps
                // remain.
                if (CollisionBadArea.activeSelf)
                {
                    CollisionBadArea.SetActive(false);

                    MovableObject movableObject = other.gameObject.GetComponent<MovableObject>();
                    movableObject.collidedObjects.Remove(this);
                    if (!movableObject.Collided)
                    {
                        ObjectMover.Instance.ApplyButton.interactable = true;
                    }
                }
            }
        }
    }
}
