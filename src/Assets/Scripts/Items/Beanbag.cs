/*
 * A bumpable toy that plays a sound and sometimes raises a nearby pony's Fun. FixedUpdate watches
 * for sudden speed changes and calls Activate, and a half-second one-shot timer limits how often
 * Activate can act.
 */
namespace Assets.Scripts.Items
{
    using Assets.Plugins.RichUnity.Audio;
    using Assets.Plugins.RichUnity.Timers;
    using UnityEngine;

    public class Beanbag : Toy
    {
        private float previousVelocity;
        private SoundSource soundSource;

        private readonly UnityEventTimer nextPlayTimer = new UnityEventTimer();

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
            // This is the speed change between physics steps: for example, 30 down to 2 is 28,
            // which is above 25, so a hard bounce or catch triggers it.
            if (Mathf.Abs(this.previousVelocity - speed) > 25)
            {
                this.Activate();
            }

            this.previousVelocity = speed;

            this.nextPlayTimer.Update(Time.deltaTime);
        }

        public override void Activate()
        {
            // A call during a running cooldown does nothing, and the sound plays whether or not a
            // pony is present.
            if (!this.nextPlayTimer.TimerOn)
            {
                if (this.pony != null)
                {
                    if (UnityEngine.Random.value <= 0.5f)
                    {
                        this.pony.AddProperty(this.pony.ponyData.Fun, 1);
                    }
                }

                this.soundSource.PlaySound();
                this.nextPlayTimer.Start();
            }
        }
    }
}
