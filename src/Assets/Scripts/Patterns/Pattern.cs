/*
 * Buyable pattern entry whose sprite PatternObject shows once it is selected.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Patterns
{
    [Serializable]
    public class Pattern : Coins.BuyableData
    {
        public Sprite Sprite;
    }
}
