/*
 * Treats several SpriteRenderers as one colorable object. Setting Color paints all of them, and
 * reading it returns the first renderer's color, or black when the array is empty.
 */
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableSpriteBundle : ColorizableObject
    {
        public SpriteRenderer[] SpriteRenderers;

        public override Color Color
        {
            get { return SpriteRenderers.Length > 0 ? SpriteRenderers[0].color : Color.black; }
            set
            {
                foreach (SpriteRenderer item in SpriteRenderers)
                {
                    item.color = value;
                }
            }
        }
    }
}
