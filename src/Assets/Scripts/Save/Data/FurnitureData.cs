/*
 * Holds saved furniture in lists under string keys. Each piece stores a name, a position, whether
 * it can flip, and an X flip value. The constructors create the dictionary and the position, so
 * new data has no null members.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class FurnitureData : IData {
        public Dictionary<string, List<FurniturePieceData>> FurniturePiecesDict;

        public FurnitureData() {
            FurniturePiecesDict = new Dictionary<string, List<FurniturePieceData>>();
        }

        [Serializable]
        public class FurniturePieceData : IData {
            public string Name;
            public Vector3Data Position;
            public bool Flippable;
            public float FlipX;

            public FurniturePieceData() {
                Position = new Vector3Data();
            }
        }
    }
}
