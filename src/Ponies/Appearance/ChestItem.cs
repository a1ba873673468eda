/*
 * Buyable chest appearance entry holding separate body and shoulder sprites.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class ChestItem : Assets.Scripts.Coins.BuyableData
    {
        public Sprite BodySprite;
        public Sprite ShoulderSprite;
    }
}
