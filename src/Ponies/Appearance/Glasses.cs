/*
 * Buyable glasses entry holding one sprite, serialized so catalog lists are editable.
 */
using System;
using UnityEngine;

namespace Ponies.Appearance
{
    [Serializable]
    public class Glasses : Assets.Scripts.Coins.BuyableData
    {
        public Sprite GlassSprite;
    }
}
