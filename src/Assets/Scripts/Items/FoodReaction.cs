namespace Assets.Scripts.Items
{
    using Ponies;
    using UnityEngine;

    /// <summary>
    /// Put anywhere under a pony: while a food is held by the pointer, the idle pony's eyes follow
    /// it. Food marks itself in food when its drag begins and clears it when the drag ends.
    /// </summary>
    public class FoodReaction : MonoBehaviour
    {
        /// <summary>
        /// The food being dragged, or null.
        /// </summary>
        public static Food food;

        private Pony pony;

        private void Start()
        {
            this.pony = GetComponentInParent<Pony>();
        }

        private void Update()
        {
            if (food != null && this.pony.ponyData.state == State.Idle)
            {
                this.pony.eyes.LookAtNow(food.transform.position);
            }
        }
    }
}
