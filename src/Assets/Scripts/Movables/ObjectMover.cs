using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.ItemsWindows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Movables
{
    /// <summary>
    /// Moves the selected piece of furniture. Selecting a piece begins its movement and shows the
    /// movement buttons: step left or right by the piece's MovementDistance within the borders,
    /// flip, apply or cancel. Apply is off while the piece overlaps another volume. Applying saves
    /// the piece's place; cancelling puts it back, and a piece that was just taken from the
    /// inventory goes back there. Ponies sitting on the piece move with it.
    /// </summary>
    public class ObjectMover : MonoBehaviour
    {
        public enum MovementDirections
        {
            Horizontal
        }

        public static ObjectMover Instance;

        /// <summary>
        /// Holder of the movement buttons, shown only while a piece is moved.
        /// </summary>
        public GameObject MovementUI;
        public Button MoveLeftButton;
        public Button MoveRightButton;
        public Button FlipButton;
        public Button ApplyButton;
        public Button CancelButton;

        public Transform LeftBorder;
        public Transform RightBorder;

        /// <summary>
        /// Prefab of the red mark shown where pieces overlap.
        /// </summary>
        public GameObject CollisionBadArea;

        /// <summary>
        /// Window the moved piece was placed from, which is opened again when placing is
        /// cancelled.
        /// </summary>
        public FurnitureWindow FurnitureWindow;

        public MovableObject ObjectToMove { get; private set; }
        public Vector3 ObjectStartPosition { get; private set; }
        public float ObjectStartFlipX { get; private set; }

        private SelectableObjectEvent selectableToMove;

        private void Awake()
        {
            Instance = this;

            MoveLeftButton.onClick.AddListener(MoveLeft);
            MoveRightButton.onClick.AddListener(MoveRight);
            FlipButton.onClick.AddListener(Flip);
            ApplyButton.onClick.AddListener(Apply);
            CancelButton.onClick.AddListener(Cancel);

            MovementUI.SetActive(false);
        }

        private void Update()
        {
            // A piece unselected from outside, such as by opening a store, is put back.
            if (ObjectToMove != null && SelectedManager.Instance.Selected != selectableToMove)
            {
                EndMovement(true);
            }
        }

        public void BeginMovement(MovableObject movableObject)
        {
            if (ObjectToMove == movableObject)
            {
                return;
            }

            if (ObjectToMove != null)
            {
                // The window a new piece was placed from belongs to the new piece, not to the one
                // put back here.
                FurnitureWindow furnitureWindow = FurnitureWindow;
                FurnitureWindow = null;
                EndMovement(true);
                FurnitureWindow = furnitureWindow;
            }

            ObjectToMove = movableObject;
            ObjectStartPosition = movableObject.ObjectPosition;
            ObjectStartFlipX = movableObject.FlipX;

            selectableToMove = movableObject.transform.parent.GetComponentInChildren<SelectableObjectEvent>();
            SelectedManager.Instance.Select(selectableToMove);
            // The piece keeps the selection until it is applied or cancelled.
            selectableToMove.UnselectAllowed = false;

            GameStateManager.Instance.State = GameStateManager.States.MoveEdit;

            MovementUI.SetActive(true);
            FlipButton.gameObject.SetActive(movableObject.Flippable);
            ApplyButton.interactable = !movableObject.Collided;
            UpdateMoveButtons();
        }

        /// <summary>
        /// Ends the movement, putting the piece back when restorePosition is set and saving its
        /// place otherwise.
        /// </summary>
        public void EndMovement(bool restorePosition)
        {
            MovableObject movableObject = ObjectToMove;
            if (movableObject == null)
            {
                return;
            }

            if (!restorePosition)
            {
                FurnitureManager.Instance.SavePiece(movableObject);
            }
            else if (movableObject.FurniturePieceData == null)
            {
                // The piece has never been placed, so it stays in the inventory.
                Destroy(movableObject.transform.parent.gameObject);
                if (FurnitureWindow != null)
                {
                    FurnitureWindow.OpenAsInventory();
                }
            }
            else
            {
                movableObject.RestoreProperties();
            }

            ObjectToMove = null;
            FurnitureWindow = null;
            MovementUI.SetActive(false);

            SelectableObjectEvent selectable = selectableToMove;
            selectableToMove = null;
            selectable.UnselectAllowed = true;
            selectable.UnselectIgnoringAllowance();

            GameStateManager.Instance.SetPlayState();
        }

        private void MoveLeft()
        {
            if (ObjectToMove.CanMoveLeft)
            {
                MoveBy(-ObjectToMove.MovementDistance);
            }
        }

        private void MoveRight()
        {
            if (ObjectToMove.CanMoveRight)
            {
                MoveBy(ObjectToMove.MovementDistance);
            }
        }

        private void Flip()
        {
            ObjectToMove.SwitchFlipX();
        }

        private void Apply()
        {
            EndMovement(false);
        }

        private void Cancel()
        {
            EndMovement(true);
        }

        /// <summary>
        /// Moves the ponies sitting on the moved piece by x along with it.
        /// </summary>
        public void MovePonies(float x)
        {
            foreach (SitAction sitAction in ObjectToMove.transform.parent.GetComponentsInChildren<SitAction>())
            {
                if (sitAction.Pony != null)
                {
                    sitAction.Pony.MoveBy(x, 0);
                }
            }
        }

        private void MoveBy(float x)
        {
            Vector3 position = ObjectToMove.ObjectPosition;
            position.x += x;
            ObjectToMove.ObjectPosition = position;
            MovePonies(x);

            ObjectToMove.UpdateCollisionBadArea();
            UpdateMoveButtons();
        }

        private void UpdateMoveButtons()
        {
            MoveLeftButton.interactable = ObjectToMove.CanMoveLeft;
            MoveRightButton.interactable = ObjectToMove.CanMoveRight;
        }
    }
}
