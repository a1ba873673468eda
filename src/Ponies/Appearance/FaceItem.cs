/*
 * Buyable face item entry with one sprite, kept in AppearanceManager.FaceItems.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class FaceItem : Assets.Scripts.Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
