/*
 * A dropping that dirties a pony. A speed change above 20 between physics steps calls Activate.
 * Outside its 0.3-second cooldown and with a pony present, Activate plays a sound and has a 50%
 * chance to lower Hygiene by 1.
 */
namespace Assets.Scripts.Items
{
    using System;
    using Assets.Plugins.RichUnity.Audio;
    using Assets.Plugins.RichUnity.Timers;
    using static Assets.Scripts.Save.Data.InventoryData;
    using UnityEngine;

    public class Shit : Toy
    {
        private float previousVelocity;
        private SoundSource soundSource;

        private UnityEventTimer nextPlayTimer = new UnityEventTimer();

        public override void Start()
        {
            base.Start();
            this.soundSource = GetComponent<SoundSource>();
            this.nextPlayTimer.Looped = false;
            this.nextPlayTimer.TimeLimit = 0.3f;
        }

        void FixedUpdate()
        {
            var speed = this.rigidBody.velocity.magnitude;
            // This threshold is lower than the 25 used by Beanbag and Brush, so smaller jolts
            // count.
            if (Mathf.Abs(this.previousVelocity - speed) > 20)
            {
                this.Activate();
            }

            this.previousVelocity = speed;

            this.nextPlayTimer.Update(Time.deltaTime);
        }

        public override void Activate()
        {
            if (!this.nextPlayTimer.TimerOn)
            {
                if (this.pony != null)
                {
                    this.soundSource.PlaySound();
                    if (UnityEngine.Random.value <= 0.5f)
                    {
                        this.pony.AddProperty(this.pony.ponyData.Hygiene, -1);
                    }
                }

                // The cooldown starts whether or not a pony was hit.
                this.nextPlayTimer.Start();
            }
        }

        protected override bool IsColliderHasTrashTag(Collider2D collider)
        {
            // Adds Toilet-tagged colliders to whatever the base check accepts as trash.
            return base.IsColliderHasTrashTag(collider) || collider.CompareTag("Toilet");
        }
    }
}
