/*
 * Exposes the ceiling's look as the RoomElement Color and Sprite, with every read and write going
 * straight to this GameObject's SpriteRenderer.
 */
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    public class Ceiling : RoomElement
    {
        SpriteRenderer spriteRenderer;

        public override Color Color {
            get {
                return spriteRenderer.color;
            }
            set {
                spriteRenderer.color = value;
            }
        }

        public override Sprite Sprite {
            get {
                return spriteRenderer.sprite;
            }

            set {
                spriteRenderer.sprite = value;
            }
        }

        public void Awake()
        {
            // Cached once in Awake, so the properties work only once Awake has run on an object
            // that has a SpriteRenderer.
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }
}
