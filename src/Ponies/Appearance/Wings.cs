/*
 * Runs a pony's wings with two random repeating timers, ticked in Update. One timer turns the idle
 * flapping animation on and off while the pony is not flying. The other starts or ends a flight
 * whenever CanFly allows. While flying, FixedUpdate pushes the Head rigidbody up with a force
 * chosen by the pony's age in StartFly. Body sets CanFly and calls Die, Ressurect and BuryFly.
 */
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Ponies.Appearance
{
    public class Wings : MonoBehaviour
    {
        public Body Body;
        public Rigidbody2D Head;

        private Animator animator;

        private UnityEventTimersBundle<string> wingsTimerBundle = new UnityEventTimersBundle<string>();

        /// <summary>
        /// Only the flight timer reads this flag. Body's CanFly setter also ends a flight when it
        /// is cleared.
        /// </summary>
        public bool CanFly { get; set; }

        private bool isFlying;
        private float flyingForce;

        /// <summary>
        /// Setting the property always calls StartFly or StopFly, even if the value is unchanged.
        /// </summary>
        public bool IsFlying
        {
            get { return isFlying; }
            set
            {
                isFlying = value;
                if (isFlying)
                {
                    StartFly();
                }
                else
                {
                    StopFly();
                }
            }
        }

        void Awake()
        {
            // The animator must be fetched before IsFlying is set, because that setter calls
            // StopFly, which uses it.
            animator = GetComponent<Animator>();
            IsFlying = false;
            CanFly = true;
            flyingForce = 0;
            InstantiateTimers();
        }

        void InstantiateTimers()
        {
            bool isMoving = false;
            wingsTimerBundle.InstantiateTimer(PonyConstants.WingsMovingTimerName,
                                              true,
                                              Random.Range(5f, 15f),
                                              true,
                                              () =>
                                              {
                                                  // While flying, the callback returns before setting
                                                  // a new TimeLimit, so the flapping timer keeps its
                                                  // previous interval.
                                                  if (IsFlying)
                                                  {
                                                      return;
                                                  }

                                                  isMoving = !isMoving;
                                                  Moving(isMoving);

                                                  // Turning flapping on schedules the next toggle in 2
                                                  // to 5 s, and turning it off schedules it in 5 to 15
                                                  // s.
                                                  wingsTimerBundle[PonyConstants.WingsMovingTimerName].TimeLimit = Random.Range(
                                                      isMoving ? 2f : 5f,
                                                      isMoving ? 5f : 15f);
                                              }
                );

            wingsTimerBundle.InstantiateTimer(PonyConstants.FlyingTimerName,
                                              true,
                                              Random.Range(35f, 50f),
                                              true,
                                              () =>
                                              {
                                                  // When flight is not allowed, nothing is toggled and
                                                  // the interval is left as it was.
                                                  if (!CanFly)
                                                  {
                                                      return;
                                                  }

                                                  IsFlying = !IsFlying;

                                                  // After taking off, the next toggle lands the pony
                                                  // in 5 to 15 s. After landing, the next flight comes
                                                  // in 35 to 50 s.
                                                  wingsTimerBundle[PonyConstants.FlyingTimerName].TimeLimit = Random.Range(
                                                      IsFlying ? 5f : 35f,
                                                      IsFlying ? 15f : 50f);
                                              }
                );
        }

        private void Moving(bool moving)
        {
            animator.enabled = moving;
            if (moving)
            {
                // Each time idle flapping starts, it gets a new random speed from 0.2 to 0.7.
                // Flight always resets the speed to 1.
                animator.speed = Random.Range(0.2f, 0.7f);
            }
        }

        void StartFly()
        {
            // The Pony is taken from three levels up the hierarchy. Babies get 62.5, while child,
            // teen and adult all get 72.1. An age not listed keeps the previous flyingForce.
            Pony pony = transform.parent.parent.parent.GetComponent<Pony>();
            switch (pony.ponyData.age)
            {
                case Age.Baby:
                    flyingForce = 62.5f;
                    break;

                case Age.Child:
                    flyingForce = 72.1f;
                    break;

                case Age.Teen:
                    flyingForce = 72.1f;
                    break;

                case Age.Adult:
                    flyingForce = 72.1f;
                    break;
            }
            animator.enabled = true;
            animator.speed = 1f;
        }

        void StopFly()
        {
            animator.enabled = false;
        }

        void Update()
        {
            wingsTimerBundle.UpdateTimers(Time.deltaTime);
        }

        void FixedUpdate()
        {
            if (IsFlying)
            {
                // A constant upward force is added every physics step for as long as IsFlying
                // stays true.
                Head.AddForce(Vector2.up * flyingForce);
            }
        }

        public void Die()
        {
            // The field is set directly, skipping StopFly, and every wing timer is paused.
            // Ressurect turns the animator on and resumes the timers but does not restart flight.
            isFlying = false;
            animator.enabled = false;
            wingsTimerBundle.PauseAll();
        }

        public void Ressurect()
        {
            animator.enabled = true;
            wingsTimerBundle.ResumeAll();
        }

        public void BuryFly()
        {
            // IsFlying = true runs StartFly, which sets the force for the pony's age. The 80
            // assigned next must come after it to replace that value.
            IsFlying = true;
            flyingForce = 80;
        }
    }
}
