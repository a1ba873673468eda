using Assets.Plugins.RichUnity.Properties;
using UnityEngine;

using SmartLocalization;

namespace Ponies
{
    /// <summary>
    /// Lets an awake pony say what it lacks most, when a need runs low. Sits on the pony next to
    /// Pony, whose timer calls UpdateNeeds.
    /// </summary>
    public class NotificationOfNeeds : MonoBehaviour
    {
        /// <summary>
        /// A need at or below this part of its maximum is worth saying.
        /// </summary>
        private const float LackingPart = 0.4f;

        private Vector3 offset = new Vector3(0, 3, 0);

        private Pony pony;

        /// <summary>
        /// Localization key of the need to say, or null.
        /// </summary>
        private string needKey;

        public void Init(Pony pony)
        {
            this.pony = pony;
        }

        /// <summary>
        /// Picks the need that is emptiest; among equally empty needs the one that weighs more on
        /// the mood, so the needs are checked in the order of their weights.
        /// </summary>
        public void UpdateNeeds()
        {
            needKey = null;

            if (pony.ponyData.state != State.Idle)
            {
                return;
            }

            float lowestFullness = LackingPart;
            CheckNeed(pony.ponyData.Satiety, "NotificationOfNeeds.Satiety", ref lowestFullness);
            CheckNeed(pony.ponyData.Rest, "NotificationOfNeeds.Rest", ref lowestFullness);
            CheckNeed(pony.ponyData.Fun, "NotificationOfNeeds.Fun", ref lowestFullness);
            CheckNeed(pony.ponyData.Toilet, "NotificationOfNeeds.Toilet", ref lowestFullness);
            CheckNeed(pony.ponyData.Hygiene, "NotificationOfNeeds.Hygiene", ref lowestFullness);
        }

        private void CheckNeed(Property need, string key, ref float lowestFullness)
        {
            float fullness = (float) need.CurrentValue / need.MaxValue;
            if (fullness < lowestFullness || (needKey == null && fullness <= lowestFullness))
            {
                lowestFullness = fullness;
                needKey = key;
            }
        }

        /// <summary>
        /// The need is said after every Update has run, so it replaces the random phrase the
        /// pony's timer spawns in the same frame: a need comes before chatter.
        /// </summary>
        private void LateUpdate()
        {
            if (needKey == null)
            {
                return;
            }

            // No phrase appears when no spawner exists.
            if (PonyPhrasesUISpawner.instance != null)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, LanguageManager.Instance.GetTextValue(needKey), offset);
            }

            needKey = null;
        }
    }
}
