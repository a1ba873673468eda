/*
 * A toy whose collisions can raise a pony's Fun; Spinner builds on it. Start caches its
 * Rigidbody2D in rig, and each collision works out again which pony the toy touched.
 */
namespace Assets.Scripts.Items
{
    using System;
    using Assets.Plugins.RichUnity.Audio;
    using UnityEngine;
    using UnityEngine.Events;
    using Assets.Plugins.RichUnity.Timers;
    using static Assets.Scripts.Save.Data.InventoryData;
    using Ponies;

    public class Ball : Toy
    {
        public Rigidbody2D rig;

        public Ball()
        {
        }

        public override void Start()
        {
            base.Start();
            this.rig = base.GetComponent<Rigidbody2D>();
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            Transform parent = collision.transform.parent;
            if (parent != null)
            {
                // GetComponentInParent searches the collided object's parent and that parent's
                // ancestors, so a hit on anything without a Pony sets pony to null.
                this.pony = parent.GetComponentInParent<Pony>();
                if ((this.pony != null) && (UnityEngine.Random.value <= 0.2f))
                {
                    this.pony.AddProperty(this.pony.ponyData.Fun, 1);
                }
            }
        }

        public override void Activate()
        {
        }
    }
}
