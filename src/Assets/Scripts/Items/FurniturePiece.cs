using UnityEngine;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Description on the root of a furniture prefab. The root is what is placed and moved; its
    /// children hold the "Body" sprite and the MovableObject volume.
    /// </summary>
    public class FurniturePiece : ItemDescription
    {
        public override Save.Data.InventoryData.InventoryObjectTypes Type
        {
            get
            {
                return Save.Data.InventoryData.InventoryObjectTypes.Furniture;
            }
        }
    }
}
