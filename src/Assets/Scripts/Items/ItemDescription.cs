using Assets.Scripts.Coins;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Store and inventory entry of an item, kept on the root of the item's prefab. The prefab's
    /// name is the item's key in the inventory and in the saves.
    /// </summary>
    public abstract class ItemDescription : BuyableObject
    {
        /// <summary>
        /// Inventory group of the item; food, toys and furniture fix it in their own descriptions.
        /// </summary>
        public abstract Save.Data.InventoryData.InventoryObjectTypes Type { get; }
    }
}
