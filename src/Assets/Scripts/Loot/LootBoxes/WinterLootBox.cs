/*
 * Rolls a loot box result: about three times in ten it yields a coin amount, and otherwise a
 * buyable furniture or play item with its sprite. Buyable items from both managers are grouped by
 * price in ascending order. The shared logarithmic-scale helper picks one price group, and a
 * random item is then taken from that group.
 */
using Assets.Scripts.Items;
using Assets.Scripts.Utils;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Loot.LootBoxes
{
    public class WinterLootBox : LootBox
    {
        private const float CoinDropFromLootBoxChance = 0.3f;

        public override Loot Open()
        {
            // Random.value lies in [0, 1], so the coin branch is taken roughly 30% of the time.
            if (UnityEngine.Random.value <= CoinDropFromLootBoxChance)
            {
                var values =
                    100.WithStep(40, 10)
                        .ToList();
                return new Loot {Amount = values.ElementInDescendingIntervalByLogarithmicScale()};
            }

            // Create pool of items
            var itemPool =
                from item in FurnitureManager.Instance.FurniturePieces.Cast<ItemDescription>()
                    .Concat(
                        PlayItemsManager.Instance.ItemDescriptions)
                where item.BuyingAllowed
                group item by item.Price
                into priceGroup
                orderby priceGroup.Key
                select priceGroup;

            //Get random item from pool
            var searchedItem = itemPool.ElementInDescendingIntervalByLogarithmicScale().RandomElement();

            return new Loot
            {
                Item = searchedItem,
                Sprite = searchedItem.GetComponentInChildren<SpriteRenderer>().sprite
            };
        }
    }
}
