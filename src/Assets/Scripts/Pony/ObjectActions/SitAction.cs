namespace Assets.Scripts.Pony.ObjectActions
{
    using Assets.Scripts.Dragging;
    using Ponies;
    using UnityEngine;

    /// <summary>
    /// Seat on a piece of furniture, with a trigger collider. A pony let go by the pointer over
    /// the seat sits down on it; picking the sitting pony up again, or Undo, makes it stand up.
    /// </summary>
    public class SitAction : MonoBehaviour
    {
        /// <summary>
        /// The pony sitting here, or null.
        /// </summary>
        public Pony Pony { get; private set; }

        /// <summary>
        /// The pony whose collider is inside the seat.
        /// </summary>
        private Pony ponyOver;

        /// <summary>
        /// The pony held by the pointer in the previous frame.
        /// </summary>
        private DraggablePony heldPony;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Pony"))
            {
                ponyOver = collision.transform.GetComponentInParent<Pony>();
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag("Pony") && collision.transform.GetComponentInParent<Pony>() == ponyOver)
            {
                ponyOver = null;
            }
        }

        private void Update()
        {
            DraggablePony held = GrabPointer.Instance.DraggableObject as DraggablePony;
            if (held != null && !held.Dragging)
            {
                held = null;
            }

            if (Pony != null)
            {
                if (held != null && held.Pony == Pony)
                {
                    Undo();
                }
            }
            else if (heldPony != null && held != heldPony && heldPony.Pony == ponyOver && ponyOver.SittingPlace == null)
            {
                // The pony held over the seat has just been let go.
                Pony = ponyOver;
                Pony.SetOnFurniture(this);
            }

            heldPony = held;
        }

        /// <summary>
        /// Makes the sitting pony stand up and frees the seat.
        /// </summary>
        public void Undo()
        {
            Pony pony = Pony;
            Pony = null;
            pony.SetFromFurniture();
        }
    }
}
