/*
 * Phrase pairs a text with a UnityEvent, and PonySpeakingManager holds a list of them behind a
 * static Instance that persists across scene loads.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ponies
{
    [System.Serializable]
    public class Phrase
    {
        public string Text;

        public UnityEvent PhraseEvent;
    }


    public class PonySpeakingManager : MonoBehaviour
    {
        public Phrase[] Phrases;

        public static PonySpeakingManager Instance;

        public Pony Pony { get; set; }

        void Awake()
        {
            // The first manager to wake becomes Instance, and any later one destroys its own
            // GameObject.
            if (Instance == null)
            {
                Instance = this;
            }

            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }


        void Start()
        {
        }

        public void SayPhrase()
        {
        }
    }
}
