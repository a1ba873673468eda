using System.Collections.Generic;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// Persistent list of the minigames; the menu builds its cells from it and each minigame finds
    /// its own entry by scene name.
    /// </summary>
    public class MinigamesManager : MonoBehaviour
    {
        public static MinigamesManager Instance { get; private set; }

        public List<MinigameDescriptor> Descriptors;

        private void Awake()
        {
            // The first instance wins, and later copies destroy their own object.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Saves and goes to the scene of the descriptor at the index.
        /// </summary>
        public void OpenMinigame(int index)
        {
            LocationChangeManager.Instance.BeginChangeLocation(Descriptors[index].SceneName, true);
        }
    }
}
