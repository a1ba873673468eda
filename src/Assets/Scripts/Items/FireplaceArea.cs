/*
 * Gives ponies standing in the area periodic small stat boosts. Collisions with pony-tagged
 * colliders add and remove ponies from a list, and a looping timer runs only while that list is
 * non-empty. Each time the timer ends, every listed pony has a 70% chance of gaining one point of
 * Fun, Rest or Health.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Timers;
using Ponies;
using UnityEngine;

namespace Assets.Scripts.Items
{
    using Pony = global::Ponies.Pony;
    public class FireplaceArea : MonoBehaviour
    {
        private UnityEventTimer boostTimer = new UnityEventTimer();

        private List<Pony> ponies = new List<Pony>();

        private float MinBoostInterval = 5f;
        private float MaxBoostInterval = 8f;

        public void Start()
        {
            boostTimer.EndedEvent.AddListener(OnBoostTimerEnded);
            boostTimer.Looped = true;
        }

        private float NewTimeLimit()
        {
            return Random.Range(MinBoostInterval, MaxBoostInterval);
        }

        private void OnBoostTimerEnded()
        {
            foreach (Pony p in ponies)
            {
                if (Random.value >= 0.3f)
                {
                    float roll = Random.value;
                    // Within that 70%, a roll of 0.5 or more gives Fun, 0.2 to 0.5 gives Rest and
                    // below 0.2 gives Health, so the overall chances are 35%, 21% and 14%.
                    if (roll >= 0.5f)
                    {
                        p.AddProperty(p.ponyData.Fun, 1);
                    }
                    else if (roll >= 0.2f)
                    {
                        p.AddProperty(p.ponyData.Rest, 1);
                    }
                    else
                    {
                        p.AddProperty(p.ponyData.Health, 1);
                    }
                }
                // This runs once per pony inside the loop, so only the last random 5 to 8 s value
                // is kept for the next cycle.
                boostTimer.TimeLimit = NewTimeLimit();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Pony")
            {
                // The first pony to enter restarts the timer and restores the looping that
                // ClearFocus turns off.
                if (ponies.Count == 0)
                {
                    boostTimer.Looped = true;
                    boostTimer.Start();
                }
                // The Pony component sits on the collider's parent; exit uses the same lookup, so
                // Remove drops one matching entry per exit.
                ponies.Add(other.gameObject.transform.parent.GetComponent<Pony>());
            }
        }

        public void Update()
        {
            if (ponies.Count != 0)
            {
                boostTimer.Update(Time.deltaTime);
            }
        }

        public void ClearFocus()
        {
            ponies.Clear();
            boostTimer.EndNoEvent();
            boostTimer.Looped = false;
        }

        /// <summary>
        /// if pony remove it from ponies
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Pony")
            {
                ponies.Remove(other.gameObject.transform.parent.GetComponent<Pony>());
                if (ponies.Count == 0)
                {
                    ClearFocus();
                }
            }
        }

        private void OnDisable()
        {
           ClearFocus();
        }

    }
}
