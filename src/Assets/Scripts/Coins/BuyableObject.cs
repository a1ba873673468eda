/*
 * Two implementations of IBuyable. Each holds an inspector-serialized price and a buying-allowed
 * flag that starts as true. One is a component on a GameObject, and the other is a plain
 * serializable class that can be embedded in other serialized data.
 */
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class BuyableObject : MonoBehaviour, IBuyable
    {
        [SerializeField]
        private int price;

        public int Price
        {
            get { return price; }
            set { price = value; }
        }

        [SerializeField]
        private bool buyingAllowed = true;

        public bool BuyingAllowed
        {
            get { return buyingAllowed; }
            set { buyingAllowed = value; }
        }
    }

    [System.Serializable]
    public class BuyableData : IBuyable
    {
        [SerializeField]
        private int price;

        public int Price
        {
            get { return price; }
            set { price = value; }
        }

        [SerializeField]
        private bool buyingAllowed = true;

        public bool BuyingAllowed
        {
            get { return buyingAllowed; }
            set { buyingAllowed = value; }
        }
    }
}
