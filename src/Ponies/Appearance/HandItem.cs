/*
 * Buyable hand item entry with a single sprite, listed in HandItems.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class HandItem : Assets.Scripts.Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
