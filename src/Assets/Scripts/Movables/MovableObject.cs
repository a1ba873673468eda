/*
 * A furniture piece that ObjectMover can shift sideways in MovementDistance steps between two
 * borders and mirror horizontally. Its position is the parent transform's position, and mirroring
 * flips the x scale of the parent's Body child.
 */
using Assets.Scripts.Managers;
using static Assets.Scripts.Save.Data.FurnitureData;
using UnityEngine;

namespace Assets.Scripts.Movables
{
    public class MovableObject : SpaceVolume
    {
        public bool Flippable;

        public ObjectMover.MovementDirections MovementDirection;
        public int MovementDistance;

        private Transform bodyTransform;

        public FurniturePieceData FurniturePieceData;        

        public void BeginMovement()
        {
            ObjectMover.Instance.BeginMovement(this);
        }

        public void EndMovement(bool restorePosition)
        {
            // Does nothing when no ObjectMover instance exists.
            if(ObjectMover.Instance != null)
                ObjectMover.Instance.EndMovement(restorePosition);
        }

        public float FlipX
        {
            get => bodyTransform.localScale.x;
            set { var locScale = bodyTransform.localScale; locScale.x = value; bodyTransform.localScale = locScale; }
        }
        
        public void SwitchFlipX()
        {
            FlipX = -FlipX;
        }

        public bool CanMoveLeft
        {
            // The collider's left edge after one more step must stay strictly right of LeftBorder:
            // position 5, width 2 and distance 1 give 5 - 1 - 1 = 3.
            get => ObjectPosition.x - BoxCollider.size.x / 2 - MovementDistance > ObjectMover.Instance.LeftBorder.position.x;
        }

        public bool CanMoveRight
        {
            get => ObjectPosition.x + BoxCollider.size.x / 2 + MovementDistance < ObjectMover.Instance.RightBorder.position.x;
        }

        public void RestoreProperties()
        {
            var objectMover = ObjectMover.Instance;

            // MovePonies gets the offset from the current position to the start position, for
            // example -3 from x 5 back to 2, before the object itself moves back.
            objectMover.MovePonies(objectMover.ObjectStartPosition.x - ObjectPosition.x);
            ObjectPosition = objectMover.ObjectStartPosition;

            FlipX = objectMover.ObjectStartFlipX;
        }

        public Vector3 ObjectPosition
        {
            get => transform.parent.position;
            set => transform.parent.position = value;
        }

        public override void Awake()
        {
            base.Awake();

            // Body is looked up under the parent after base.Awake, and FlipX needs it to exist.
            bodyTransform = transform.parent.transform.Find("Body");
        }

        public void Update()
        {
           
        }
    }
}
