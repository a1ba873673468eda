using Assets.Plugins.RichUnity.Properties;
using UnityEngine;

namespace Ponies
{
    /// <summary>
    /// Turns the pony's needs into a condition from 0 to PonyConstants.MaxCondition, each need
    /// counted with its PonyConstants weight, and sets the mood from it. Sits on the pony next to
    /// Pony.
    /// </summary>
    public class MoodConditionManager : MonoBehaviour
    {
        /// <summary>
        /// Below this part of MaxCondition the pony is in a bad mood; from GoodConditionPart on it
        /// is in a good one, and in between normal.
        /// </summary>
        private const float BadConditionPart = 0.4f;
        private const float GoodConditionPart = 0.7f;

        private Pony pony;

        private void Awake()
        {
            pony = GetComponent<Pony>();
        }

        public void UpdateCondition()
        {
            PonyData data = pony.ponyData;

            // The weights add up to 1, so full needs give exactly MaxCondition.
            float condition = PonyConstants.MaxCondition *
                              (Fullness(data.Satiety) * PonyConstants.SatietyWeight +
                               Fullness(data.Rest) * PonyConstants.RestWeight +
                               Fullness(data.Toilet) * PonyConstants.ToiletWeight +
                               Fullness(data.Hygiene) * PonyConstants.HygieneWeight +
                               Fullness(data.Fun) * PonyConstants.FunWeight);

            Mood mood;
            if (condition < PonyConstants.MaxCondition * BadConditionPart)
            {
                mood = Mood.Bad;
            }
            else if (condition < PonyConstants.MaxCondition * GoodConditionPart)
            {
                mood = Mood.Normal;
            }
            else
            {
                mood = Mood.Good;
            }

            pony.SetMood(mood);
        }

        private static float Fullness(Property need)
        {
            return (float) need.CurrentValue / need.MaxValue;
        }
    }
}
