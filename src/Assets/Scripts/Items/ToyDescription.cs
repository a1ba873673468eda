/*
 * Item description for toys; all it adds to ItemDescription is that its inventory type is always
 * Toy.
 */
using System;
using static Assets.Scripts.Save.Data.InventoryData;

namespace Assets.Scripts.Items
{
    [Serializable]
    public class ToyDescription : ItemDescription
    {
        public override InventoryObjectTypes Type
        {
            get
            {
                return InventoryObjectTypes.Toy;
            }
        }
    }
}
