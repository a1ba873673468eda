/*
 * Exposes the floor's look as the RoomElement Color and Sprite, with every read and write going
 * straight to this GameObject's SpriteRenderer.
 */
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    public class Floor : RoomElement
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
            // Cached once in Awake; Color and Sprite depend on this field, so they need Awake to
            // have run and a SpriteRenderer on the object.
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }
}
