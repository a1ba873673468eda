/*
 * A brush that cleans a pony when jolted. FixedUpdate calls Activate on a speed change above 25,
 * and a 0.5-second cooldown gates it. A successful brush raises Hygiene and removes one bubble
 * stack from the pony's BubbleContainer.
 */
namespace Assets.Scripts.Items
{
    using Assets.Plugins.RichUnity.Audio;
    using Assets.Plugins.RichUnity.Timers;
    using UnityEngine;

    public class Brush : Toy
    {
        private float previousVelocity;

        private SoundSource soundSource;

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

                    // Soap makes brushing more effective: success is 75% on a soaped pony and 50%
                    // otherwise. Dec does nothing when no stacks are showing.
                    float chance = pony.BubbleContainer.IsSoaped ? 0.75f : 0.5f;

                    if (UnityEngine.Random.value <= chance)
                    {
                        this.pony.AddProperty(this.pony.ponyData.Hygiene, 1);
                        this.pony.BubbleContainer.Dec();
                    }
                }

                // The cooldown starts even without a pony, so the next jolt within 0.5 s is
                // ignored.
                this.nextPlayTimer.Start();
            }
        }
    }
}
