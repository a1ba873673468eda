/*
 * Buyable earring entry with one sprite, listed in AppearanceManager's Earrings catalog.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class Earring : Assets.Scripts.Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
