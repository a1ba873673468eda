using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Ponies.Appearance
{
    /// <summary>
    /// The mouth of a body prefab: its sprite follows the mood, shows crying, sleep and death,
    /// and shows a laugh, a bite or vomiting for a moment; it plays the pony's voice sounds and
    /// throws up the vomit. Needs a SpriteRenderer and a SoundSource on the same object.
    /// </summary>
    public class Mouth : MonoBehaviour
    {
        public Sprite GoodSprite;
        public Sprite NormalSprite;
        public Sprite BadSprite;
        public Sprite CrySprite;
        public Sprite LaughSprite;
        public Sprite FeedSprite;
        public Sprite VomitSprite;
        public Sprite SleepSprite;
        public Sprite DeadSprite;

        public SoundBundle LaughSounds;
        public SoundBundle CrySounds;
        public SoundBundle FeedSounds;
        public SoundBundle VomitSounds;
        public SoundBundle PoopSounds;
        public SoundBundle DeathSounds;

        public Assets.Scripts.Items.Vomit VomitPrefab;
        private const float VomitSpeed = 6f;

        /// <summary>
        /// How long the laugh, the bite and the vomiting stay on the mouth, in seconds.
        /// </summary>
        private const float LaughTime = 1.5f;
        private const float FeedTime = 0.5f;
        private const float VomitTime = 1f;

        private SpriteRenderer spriteRenderer;
        private SoundSource soundSource;

        private readonly UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();

        private Mood mood = Mood.Normal;

        /// <summary>
        /// The laugh, bite or vomit sprite shown until the ChangeMouth timer ends; null when none.
        /// </summary>
        private Sprite actionSprite;

        private bool crying;
        private bool sleeping;
        private bool dead;

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            soundSource = GetComponent<SoundSource>();

            eventTimersBundle.InstantiateTimer(PonyConstants.MouthChangeTimerName, false, LaughTime, false, EndAction);

            // Created stopped; StartCry starts it and each tick sobs again after 2..4 s.
            eventTimersBundle.InstantiateTimer(PonyConstants.ChangeCrySoundTimerName, true, 3f, false, PlayCrySound);

            UpdateMouth();
        }

        private void Update()
        {
            eventTimersBundle.UpdateTimers(Time.deltaTime);
        }

        /// <summary>
        /// Also ends the sleeping mouth: the pony wakes through a mood update.
        /// </summary>
        public void SetMouthStateByMood(Mood newMood)
        {
            mood = newMood;
            sleeping = false;
            UpdateMouth();
        }

        public void StartLaugh()
        {
            StartAction(LaughSprite, LaughTime);
            PlaySound(LaughSounds);
        }

        public void Feed()
        {
            StartAction(FeedSprite, FeedTime);
            PlaySound(FeedSounds);
        }

        public void Vomit()
        {
            StartAction(VomitSprite, VomitTime);
            PlaySound(VomitSounds);

            // Thrown sideways and a little up, to a random side, so it flies to a wall.
            Assets.Scripts.Items.Vomit vomit = Instantiate(VomitPrefab, transform.position, Quaternion.identity);
            float side = Random.value < 0.5f ? -1f : 1f;
            vomit.GetComponent<Rigidbody2D>().velocity = new Vector2(side, 0.5f) * VomitSpeed;
        }

        public void StartCry()
        {
            crying = true;
            PlayCrySound();
            eventTimersBundle.ResumeTimer(PonyConstants.ChangeCrySoundTimerName, true);
            UpdateMouth();
        }

        public void StopCry()
        {
            crying = false;
            eventTimersBundle.PauseTimer(PonyConstants.ChangeCrySoundTimerName);
            UpdateMouth();
        }

        public void StartSleep()
        {
            sleeping = true;
            UpdateMouth();
        }

        public void PlayPoopSound()
        {
            PlaySound(PoopSounds);
        }

        /// <summary>
        /// needToAaaaah plays the death scream; a pony loaded as dead dies silently.
        /// </summary>
        public void Die(bool needToAaaaah)
        {
            dead = true;
            actionSprite = null;
            eventTimersBundle[PonyConstants.MouthChangeTimerName].EndNoEvent();
            eventTimersBundle.PauseTimer(PonyConstants.ChangeCrySoundTimerName);

            if (needToAaaaah)
            {
                PlaySound(DeathSounds);
            }

            UpdateMouth();
        }

        public void Ressurect()
        {
            dead = false;
            if (crying)
            {
                eventTimersBundle.ResumeTimer(PonyConstants.ChangeCrySoundTimerName, true);
            }

            UpdateMouth();
        }

        private void StartAction(Sprite sprite, float time)
        {
            actionSprite = sprite;
            UnityEventTimer timer = eventTimersBundle[PonyConstants.MouthChangeTimerName];
            timer.TimeLimit = time;
            timer.Start();
            UpdateMouth();
        }

        private void EndAction()
        {
            actionSprite = null;
            UpdateMouth();
        }

        private void PlayCrySound()
        {
            PlaySound(CrySounds);
            eventTimersBundle[PonyConstants.ChangeCrySoundTimerName].TimeLimit = Random.Range(2f, 4f);
        }

        private void PlaySound(SoundBundle sounds)
        {
            soundSource.SoundClip = sounds.GetRandomSound();
            soundSource.PlaySound();
        }

        /// <summary>
        /// The strongest state decides the sprite: death, sleep, a passing laugh, bite or vomit,
        /// crying, then the mood.
        /// </summary>
        private void UpdateMouth()
        {
            if (dead)
            {
                spriteRenderer.sprite = DeadSprite;
            }
            else if (sleeping)
            {
                spriteRenderer.sprite = SleepSprite;
            }
            else if (actionSprite != null)
            {
                spriteRenderer.sprite = actionSprite;
            }
            else if (crying)
            {
                spriteRenderer.sprite = CrySprite;
            }
            else if (mood == Mood.Good)
            {
                spriteRenderer.sprite = GoodSprite;
            }
            else if (mood == Mood.Normal)
            {
                spriteRenderer.sprite = NormalSprite;
            }
            else
            {
                spriteRenderer.sprite = BadSprite;
            }
        }
    }
}
