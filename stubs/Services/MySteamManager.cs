// Stand-in for the game's Steam connection (Steamworks): opening the achievement is only recorded.
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class MySteamManager : MonoBehaviour
    {
        public static MySteamManager Instance;

        public bool AchievementOpened { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void OpenAchievement()
        {
            AchievementOpened = true;
        }
    }
}
