/*
 * Buyable hairstyle entry that carries an array of sprites rather than one.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class Hairstyle : Assets.Scripts.Coins.BuyableData
    {
        public Sprite[] HairStyleSprites;
    }
}
