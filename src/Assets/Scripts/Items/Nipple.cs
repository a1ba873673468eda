/*
 * A pacifier toy that a pony can suck. StartSuck attaches it to the pony's Mouth, turns its
 * physics off and calls Activate. Activate starts a looping one-second timer whose end event runs
 * Suck. LateUpdate keeps the toy pinned to the mouth, and StopSuck undoes all of this. The sucking
 * flag is the shared state that the start, stop, follow and trigger handling all check.
 */
namespace Assets.Scripts.Items
{
    using Assets.Plugins.RichUnity.Audio;
    using Assets.Plugins.RichUnity.Timers;
    using static Assets.Scripts.Save.Data.InventoryData;
    using Ponies;
    using Ponies.Appearance;
    using UnityEngine;

    public class Nipple : Toy, ISuckable
    {
        public SoundBundle nippleSoundBundle;
        private SoundSource soundSource;
        private Animator animator;
        private bool sucking;

        private Transform mouth;

        private UnityEventTimer nextSuckTimer = new UnityEventTimer();

        protected override void Awake()
        {
            base.Awake();
            this.animator = GetComponent<Animator>();
            this.sucking = false;
        }

        public override void Start()
        {
            base.Start();
            this.soundSource = GetComponent<SoundSource>();

            this.nextSuckTimer.TimeLimit = 1;
            // Each time the timer ends it fires Suck; Activate turns looping on, so Suck repeats
            // every second until StopSuck.
            this.nextSuckTimer.EndedEvent.AddListener(this.Suck);
        }

        void Update()
        {
            this.nextSuckTimer.Update(Time.deltaTime);
        }

        public override void Activate()
        {
            this.pony.StartSuck(this.transform);

            this.nextSuckTimer.Looped = true;
            this.nextSuckTimer.Start();
        }

        public void StartSuck()
        {
            // Only an Idle pony that is not already sucking something can start.
            if (this.pony != null && this.pony.ponyData.state == State.Idle && !this.sucking)
            {
                if (this.pony.Sucking)
                {
                    return;
                }

                // Assumes the pony has a Mouth child; LateUpdate follows this transform.
                this.mouth = pony.GetComponentInChildren<Mouth>().transform;

                // A trigger collider and a kinematic body with zeroed velocity stop physics from
                // moving the toy while it rides on the mouth.
                this.GetComponent<Collider2D>().isTrigger = true;
                this.rigidBody.isKinematic = true;
                this.rigidBody.velocity = Vector2.zero;
                this.rigidBody.angularVelocity = 0;

                this.Activate();

                this.sucking = true;
                // The sorting order is picked from the pony's z position; StopSuck sets it back to
                // 800.
                this.GetComponent<SpriteRenderer>().sortingOrder = this.pony.Position.z > 5 ? 599 : 601;
            }
        }

        public void StopSuck()
        {
            if (this.pony != null && this.sucking)
            {
                this.DisableAnimator();

                this.transform.localScale = new Vector3(1, 1, 1);
                this.pony.StopSuck(this.transform);
                this.transform.position = new Vector3(transform.position.x, transform.position.y, PonyConstants.PlayLayerZ);

                this.nextSuckTimer.Looped = false;
                // Ends the timer without firing EndedEvent, so no final Suck runs after release.
                this.nextSuckTimer.EndNoEvent();

                this.sucking = false;
                this.GetComponent<SpriteRenderer>().sortingOrder = 800;
            }
        }

        public void LateUpdate()
        {
            if (this.sucking)
            {
                // The pony stays undraggable for the whole time it is sucking.
                if (this.pony.DragEnabled)
                {
                    this.pony.DragEnabled = false;
                }

                var pos = this.mouth.transform.position;
                // Sits at a slightly smaller z than the mouth. This runs in LateUpdate so it
                // follows where the mouth ended up after this frame's Updates.
                pos.z -= 0.01f;
                this.transform.position = pos; 
                this.transform.rotation = this.mouth.transform.rotation;
            }
        }

        public void Suck()
        {
            this.animator.enabled = true;
            soundSource.SoundClip = nippleSoundBundle.GetRandomSound(); 
            soundSource.PlaySound();

            this.pony.SetMood(Mood.Good);
        }

        public void DisableAnimator()
        {
            this.animator.enabled = false;
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            // Skipped while sucking so the pony reference cannot change in the middle of a suck.
            if (!this.sucking)
            {
                base.OnTriggerEnter2D(collision);
            }
        }

        protected override void OnTriggerExit2D(Collider2D collision)
        {
            // Skipping this keeps Toy from setting pony to null on exit, since LateUpdate
            // dereferences pony every frame while sucking.
            if (!this.sucking)
            {
                base.OnTriggerExit2D(collision);
            }
        }
    }
}
