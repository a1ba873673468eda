/*
 * Holds the saved inventory: one entry per string key, each with an item type and a count. Helper
 * methods return copies filtered by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class InventoryData : IData {
        public Dictionary<string, InventoryObjectData> ObjectsDict;

        public InventoryData() {
            ObjectsDict = new Dictionary<string, InventoryObjectData>();
        }

        /// <summary>
        /// Keeps the entries whose type is in types and copies them into a new dictionary with the
        /// same keys. Adding or removing keys in the result leaves ObjectsDict unchanged, but the
        /// values are shared objects. Passing no types gives an empty result.
        /// </summary>
        public Dictionary<string, InventoryObjectData> GetDictByInventoryObjectType(params InventoryObjectTypes[] types) {
            return ObjectsDict.Where(kvp => types.Contains(kvp.Value.Type)).ToDictionary(dict => dict.Key, dict => dict.Value);
        }

        public Dictionary<string, InventoryObjectData> GetFurnitureInventoryDict() {
            return GetDictByInventoryObjectType(InventoryObjectTypes.Furniture);
        }

        public Dictionary<string, InventoryObjectData> GetToysInventoryDict() {
            return GetDictByInventoryObjectType(InventoryObjectTypes.Toy);
        }

        public Dictionary<string, InventoryObjectData> GetFoodInventoryDict() {
            return GetDictByInventoryObjectType(InventoryObjectTypes.Food);
        }

        public Dictionary<string, InventoryObjectData> GetPlayItemsInventoryDict() {
            // Toys and food come back together, so one Toy entry and one Food entry give a
            // dictionary of two.
            return GetDictByInventoryObjectType(InventoryObjectTypes.Toy, InventoryObjectTypes.Food);
        }

        [Serializable]
        public class InventoryObjectData : IData {
            public InventoryObjectTypes Type;
            public int Count;
        }

        public enum InventoryObjectTypes {
            Furniture,
            Food,
            Toy,
            Potion
        }
    }
}
