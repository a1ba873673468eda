/*
 * Buyable leg item entry with one sprite, kept in AppearanceManager.LegItems.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class LegItem : Assets.Scripts.Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
