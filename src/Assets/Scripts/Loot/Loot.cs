/*
 * Serializable description of one reward: the item, its sprite and the amount.
 */
using System;
using Assets.Scripts.Items;
using UnityEngine;

namespace Assets.Scripts.Loot
{
    [Serializable]
    public class Loot
    {
        public ItemDescription Item;
        public Sprite Sprite;
        public int Amount;
    }
}
