/*
 * Buyable neck item entry with one sprite, kept in AppearanceManager.NeckItems.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class NeckItem : Assets.Scripts.Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
