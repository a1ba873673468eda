using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Ponies.Appearance
{
    /// <summary>
    /// The eyes of a body prefab: every eye renderer shows the sprite of the current state (open,
    /// tired, crying, closed, dead), the pupils wander, look at things and hide while the eyes are
    /// closed, the eyes blink, and tears run while the pony cries.
    /// </summary>
    public class Eyes : MonoBehaviour
    {
        public SpriteRenderer[] EyeRenderers;

        public Sprite OpenSprite;
        public Sprite TiredSprite;
        public Sprite CrySprite;
        public Sprite ClosedSprite;
        public Sprite DeadSprite;

        /// <summary>
        /// Each pupil is a child of its eye, and the eye's position is the pupil's centre.
        /// PupilRange is how far a pupil moves from that centre, in the eye's own units.
        /// </summary>
        public Transform[] Pupils;
        private const float PupilRange = 0.08f;

        public ParticleSystem TearsFX;

        /// <summary>
        /// At or below this part of the maximum rest the eyes are half closed.
        /// </summary>
        private const float TiredRestPart = 0.3f;
        private const float BlinkDuration = 0.15f;

        private readonly UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();

        private bool tired;
        private bool crying;
        private bool sleeping;
        private bool blinking;
        private bool dead;
        private bool buried;

        private void Awake()
        {
            InstantiateTimers();
            TearsFX.Stop();
            UpdateEyes();
        }

        private void InstantiateTimers()
        {
            eventTimersBundle.InstantiateTimer(PonyConstants.BlinkingTimerName,
                                               true,
                                               Random.Range(2f, 6f),
                                               true,
                                               () =>
                                               {
                                                   // One tick closes the eyes for a moment, the next
                                                   // opens them for 2..6 s.
                                                   blinking = !blinking;
                                                   UpdateEyes();

                                                   eventTimersBundle[PonyConstants.BlinkingTimerName].TimeLimit =
                                                       blinking ? BlinkDuration : Random.Range(2f, 6f);
                                               });

            eventTimersBundle.InstantiateTimer(PonyConstants.EyesMovingTimerName,
                                               true,
                                               Random.Range(1f, 4f),
                                               true,
                                               () =>
                                               {
                                                   // Glances at a random point around the eyes.
                                                   LookAtNow(transform.position +
                                                             new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0));

                                                   eventTimersBundle[PonyConstants.EyesMovingTimerName].TimeLimit =
                                                       Random.Range(1f, 4f);
                                               });
        }

        private void Update()
        {
            eventTimersBundle.UpdateTimers(Time.deltaTime);
        }

        /// <summary>
        /// Turns the pupils to a world point at once.
        /// </summary>
        public void LookAtNow(Vector3 target)
        {
            foreach (Transform pupil in Pupils)
            {
                Vector3 centre = pupil.parent.position;
                Vector3 direction = target - centre;
                direction.z = 0;

                Vector3 position = centre + direction.normalized * PupilRange * Mathf.Abs(pupil.parent.lossyScale.x);
                position.z = pupil.position.z;
                pupil.position = position;
            }
        }

        public void SetStateByRest(Property rest)
        {
            tired = rest.CurrentValue <= rest.MaxValue * TiredRestPart;
            UpdateEyes();
        }

        public void StartCry()
        {
            crying = true;
            TearsFX.Play();
            UpdateEyes();
        }

        public void StopCry()
        {
            crying = false;
            TearsFX.Stop();
            UpdateEyes();
        }

        public void StartSleep()
        {
            sleeping = true;
            UpdateEyes();
        }

        public void StopSleep()
        {
            sleeping = false;
            UpdateEyes();
        }

        public void Die()
        {
            dead = true;
            TearsFX.Stop();
            eventTimersBundle.PauseAll();
            UpdateEyes();
        }

        public void Ressurect()
        {
            dead = false;
            // A pony that died in its sleep wakes up revived.
            sleeping = false;
            eventTimersBundle.ResumeAll();
            // A pony that was crying when it died goes on crying.
            if (crying)
            {
                TearsFX.Play();
            }

            UpdateEyes();
        }

        /// <summary>
        /// The ghost of a buried pony floats away with its eyes peacefully closed.
        /// </summary>
        public void Bury()
        {
            buried = true;
            UpdateEyes();
        }

        /// <summary>
        /// The strongest state decides the sprite: burial, death, sleep or a blink, crying,
        /// tiredness.
        /// </summary>
        private void UpdateEyes()
        {
            Sprite sprite;
            if (buried)
            {
                sprite = ClosedSprite;
            }
            else if (dead)
            {
                sprite = DeadSprite;
            }
            else if (sleeping || blinking)
            {
                sprite = ClosedSprite;
            }
            else if (crying)
            {
                sprite = CrySprite;
            }
            else if (tired)
            {
                sprite = TiredSprite;
            }
            else
            {
                sprite = OpenSprite;
            }

            foreach (SpriteRenderer eyeRenderer in EyeRenderers)
            {
                eyeRenderer.sprite = sprite;
            }

            bool open = !buried && !dead && !sleeping && !blinking;
            foreach (Transform pupil in Pupils)
            {
                pupil.gameObject.SetActive(open);
            }
        }
    }
}
