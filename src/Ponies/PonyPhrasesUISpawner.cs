/*
 * Keeps one phrase label per pony and routes show and hide requests to it. Awake publishes the
 * component as a static instance. The labels are built lazily on the first ShowPhrase, from the
 * ponies PoniesManager holds at that moment. Ponies added later get no label, because the build
 * runs once.
 */
using System.Collections.Generic;

using UnityEngine;

using Ponies;

namespace Ponies
{
    public class PonyPhrasesUISpawner : MonoBehaviour
    {
        public static PonyPhrasesUISpawner instance;

        public PonyPhrase phrasePrefab;

        private bool initialized = false;

        private List<PonyPhrase> phrases = new List<PonyPhrase>();

        void Awake()
        {
            instance = this; 
        }


        public void ShowPhrase(Pony pony, string str, Vector3 offset)
        {
            Init();

            // Unlike HidePhrase this does not check for -1, so the pony must have been in the
            // manager's list when the labels were built.
            PonyPhrase phrase = phrases[GetPonyIndex(pony)];
            phrase.text.text = str;
            phrase.offset = offset;
            phrase.Show();
        }


        public void HidePhrase(Pony pony)
        {
            var ind = GetPonyIndex(pony);

            if (ind >= 0)
            {
                phrases[ind].Hide();
            }
        }


        void Init()
        {
            if (!initialized)
            {
                for (var i = 0; i < PoniesManager.Instance.Ponies.Count; ++i)
                {
                    PonyPhrase phrase = Instantiate(phrasePrefab);
                    // Passing false keeps the prefab's local layout instead of preserving its
                    // world position under the new parent.
                    phrase.rtr.SetParent(transform.GetChild(0), false);
                    phrase.target = PoniesManager.Instance.Ponies[i];
                    // Labels start hidden and stay invisible until a phrase is shown.
                    phrase.Hide();
                    phrases.Add(phrase);
                }
                initialized = true;
            }
        }


        int GetPonyIndex(Pony p)
        {
            // Returns -1 for a pony without a label. Labels are found by their pony, as the
            // manager's list shrinks when a pony is buried.
            return phrases.FindIndex(phrase => phrase.target == p);
        }
    }
}
