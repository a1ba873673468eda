/*
 * Buyable hat entry holding one hat sprite for AppearanceManager.Hats.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class Hat : Assets.Scripts.Coins.BuyableData
    {
        public Sprite HatSprite;
    }
}
