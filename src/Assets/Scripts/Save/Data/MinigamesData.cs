/*
 * Saved best score for each minigame under a string key. The constructor creates an empty,
 * non-null dictionary.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class MinigamesData : IData {
        public Dictionary<string, MinigameData> MinigamesDict;

        public MinigamesData() {
            MinigamesDict = new Dictionary<string, MinigameData>();
        }

        [Serializable]
        public class MinigameData : IData {
            public int HighScore;
        }
    }
}
