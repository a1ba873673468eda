/*
 * A spinner built on Ball: collisions can still add Fun, and they also spin a child part.
 * OnCollisionEnter2D adds spin speed. LateUpdate records the part's x position and turns the part
 * each frame while the speed decays.
 */
using UnityEngine;

namespace Assets.Scripts.Items
{
    public class Spinner : Ball
    {
        public Sprite centerPart;
        public Transform rotatedPart;

        public float rotationCurrSpeed;
        public float rotationMaxSpeed = 100f;
        public float rotationDrag = 0.98f;

        private float lastPos = 1;

        public override void Start()
        {
            base.Start();
            this.rotatedPart = this.transform.GetChild(0).GetComponent<SpriteRenderer>().transform;
            this.GetComponent<SpriteRenderer>().sprite = this.centerPart;
        }

        protected override void OnCollisionEnter2D(Collision2D collision)
        {
            base.OnCollisionEnter2D(collision);
            // Adds the impact speed with a sign opposite to the part's x movement since the last
            // LateUpdate; Mathf.Sign gives 1 for zero. For example, an impact of 30 while moving
            // right adds -30, and the result is clamped to ±100.
            this.rotationCurrSpeed +=
                collision.relativeVelocity.magnitude * -Mathf.Sign(this.rotatedPart.position.x - this.lastPos);
            this.rotationCurrSpeed = Mathf.Clamp(this.rotationCurrSpeed, -this.rotationMaxSpeed, this.rotationMaxSpeed);
        }

        public override void Activate()
        {
        }

        public void LateUpdate()
        {
            this.lastPos = this.rotatedPart.position.x;
            RotateSpinner();
        }

        void RotateSpinner()
        {
            this.rig.angularDrag = 100f;
            // The body itself never rotates; only rotatedPart turns, by rotationCurrSpeed degrees
            // per frame. The speed shrinks by 2% each frame: 100, then 98, then 96.04.
            this.rig.freezeRotation = true;

            this.rotationCurrSpeed *= this.rotationDrag;

            this.rotatedPart.rotation *= Quaternion.AngleAxis(this.rotationCurrSpeed, Vector3.forward);
        }
    }
}
