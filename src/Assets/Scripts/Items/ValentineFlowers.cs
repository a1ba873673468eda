/*
 * Flowers that burst with particles and a random-pitched sound when jolted. A speed change above
 * 25 between physics steps calls Activate, gated by a 0.5-second one-shot cooldown. A nearby pony
 * has a 50% chance to gain 1 Fun.
 */
namespace Assets.Scripts.Items
{
    using System;
    using Assets.Plugins.RichUnity.Audio;
    using Assets.Plugins.RichUnity.ParticleSystems;
    using Assets.Plugins.RichUnity.Timers;
    using static Assets.Scripts.Save.Data.InventoryData;
    using UnityEngine;

    public class ValentineFlowers : Toy
    {
        private float previousVelocity;
        private SoundSource soundSource;

        public BurstPS BurstPS;

        private UnityEventTimer nextPlayTimer = new UnityEventTimer();

        public override void Start()
        {
            base.Start();
            this.soundSource = GetComponent<SoundSource>();

            this.nextPlayTimer.Looped = false;
            this.nextPlayTimer.TimeLimit = 0.5f;
        }

        void FixedUpdate()
        {
            var speed = this.rigidBody.velocity.magnitude;
            if (Mathf.Abs(this.previousVelocity - speed) > 25)
            {
                this.Activate();
            }

            // Stored every step so the next comparison sees only one step's change.
            this.previousVelocity = speed;

            this.nextPlayTimer.Update(Time.deltaTime);
        }

        /// <summary>
        /// Активация игрушки
        /// </summary>
        public override void Activate()
        {
            // The effects play even with no pony; only the Fun bonus needs one.
            if (!this.nextPlayTimer.TimerOn)
            {
                if (this.pony != null)
                {
                    if (UnityEngine.Random.value <= 0.5f)
                    {
                        this.pony.AddProperty(this.pony.ponyData.Fun, 1);
                    }
                }

                this.soundSource.PlaySoundRandomPitch(1.2f, 1.5f, 0.2f, false);
                this.BurstPS.Burst();

                // The cooldown starts on every accepted activation, so bursts come at most once
                // every half second.
                this.nextPlayTimer.Start();
            }
        }
    }
}
