namespace Assets.Scripts.Items
{
    using Ponies;
    using UnityEngine;

    /// <summary>
    /// Added to a food a pony has started eating: it draws the food toward the pony's mouth every
    /// frame, keeping the food's depth. Removing the component lets the food go.
    /// </summary>
    public class FoodToMounthLerp : MonoBehaviour
    {
        /// <summary>
        /// Share of the remaining way covered per second.
        /// </summary>
        private const float Speed = 5f;

        private Pony target;

        public void SetTarget(Pony pony)
        {
            this.target = pony;
        }

        private void Update()
        {
            Vector3 position = this.transform.position;
            Vector2 place = Vector2.Lerp(position, this.target.MouthPosition, Speed * Time.deltaTime);
            this.transform.position = new Vector3(place.x, place.y, position.z);
        }
    }
}
