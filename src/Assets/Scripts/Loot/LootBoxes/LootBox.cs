/*
 * Base class for loot boxes; each subclass decides what Open returns.
 */
namespace Assets.Scripts.Loot.LootBoxes
{
    using UnityEngine;

    public abstract class LootBox : MonoBehaviour
    {
        public abstract Loot Open();
    }
}
