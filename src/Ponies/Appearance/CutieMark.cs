/*
 * Buyable cutie-mark entry carrying one mark sprite, serializable for inspector lists.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class CutieMark : Assets.Scripts.Coins.BuyableData
    {
        public Sprite MarkSprite;
    }
}
