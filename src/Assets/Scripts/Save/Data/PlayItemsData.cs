/*
 * Saved play items in lists under string keys, each with a name and a position. FoodData adds
 * Toughness, and because the lists use the base type, they can hold food entries as well.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class PlayItemsData : IData {
        public Dictionary<string, List<PlayItemData>> PlayItemsDict;

        public PlayItemsData() {
            PlayItemsDict = new Dictionary<string, List<PlayItemData>>();
        }

        [Serializable]
        public class PlayItemData : IData {
            public string Name;
            public Vector3Data Position;
            public PlayItemData() {
                Position = new Vector3Data();
            }
        }

        [Serializable]
        public class FoodData : PlayItemData {
            public int Toughness;
        }
    }
}
