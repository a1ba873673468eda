/*
 * Base class for play items that act on a pony. It tracks the pony whose Pony-tagged collider
 * overlaps it, and subclasses read that pony when Activate runs. It caches the Rigidbody2D in
 * Start, so overrides must call base.Start.
 */
namespace Assets.Scripts.Items
{
    using Assets.Plugins.RichUnity.Audio;
    using Ponies;
    using static Assets.Scripts.Save.Data.InventoryData;
    using UnityEngine;

    public abstract class Toy : PlayItem
    {
        public Pony pony;
        protected Rigidbody2D rigidBody;

        /// <summary>
        /// Активация игрушки
        /// </summary>
        public abstract void Activate();

        public virtual void Start()
        {
            this.rigidBody = this.GetComponent<Rigidbody2D>();
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            base.OnTriggerEnter2D(collision);

            // Only a toy whose own collider is a trigger picks up a pony, but leaving a
            // Pony-tagged collider clears pony either way.
            if (!this.GetComponent<Collider2D>().isTrigger)
            {
                return;
            }

            if (collision.tag == "Pony")
            {
                this.pony = collision.transform.parent.GetComponent<Pony>();
            }
        }

        protected override void OnTriggerExit2D(Collider2D collision)
        {
            base.OnTriggerExit2D(collision);

            if (collision.tag == "Pony")
            {
                this.pony = null;
            }
        }
    }
}
