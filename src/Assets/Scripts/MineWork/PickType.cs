/*
 * One pick upgrade: name, damage per hit and coin gold; its price comes from BuyableObject.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.MineWork
{
    public class PickType : BuyableObject
    {
        public string Name;
        public int Damage;
        public int Gold;
    }
}
