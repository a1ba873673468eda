using Assets.Scripts.Coins;
using UnityEngine;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Store and inventory entry of an item, kept on the root of the item's prefab. The prefab's
    /// name is the item's key in the inventory and in the saves.
    /// </summary>
    public class ItemDescription : BuyableObject
    {
        [SerializeField]
        private Save.Data.InventoryData.InventoryObjectTypes type;

        /// <summary>
        /// Inventory group of the item; food, toys and furniture fix it in their own descriptions.
        /// </summary>
        public virtual Save.Data.InventoryData.InventoryObjectTypes Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
