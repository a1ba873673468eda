/*
 * A falling vomit blob that splats when it enters a trigger. On contact it stops simulating,
 * starts its animation, turns 180 degrees for a WallLeft collider, and plays a sound. OnBreakEnd
 * then replaces it with a PlayableVomit play item.
 */
namespace Assets.Scripts.Items
{
    using UnityEngine;

    public class Vomit : MonoBehaviour
    {
        public PlayItem PlayableVomit;

        Animator animator;
        Assets.Plugins.RichUnity.Audio.SoundSource soundSource;
        Rigidbody2D rBody2d;

        void Awake()
        {
            this.rBody2d = this.GetComponent<Rigidbody2D>();
            this.animator = this.GetComponent<Animator>();
            this.soundSource = this.GetComponent<Assets.Plugins.RichUnity.Audio.SoundSource>();
        }

        void OnTriggerEnter2D(Collider2D collider)
        { 
            this.rBody2d.simulated = false;
            this.animator.enabled = true;

            var angle = 0f;
            // Assumes every collider it enters has a parent, and matches the parent's name by
            // substring.
            if (collider.transform.parent.name.Contains("WallLeft"))
            {
                angle = 180;
            }
            else if (collider.transform.parent.name.Contains("WallRight"))
            {
                angle = 0;
            }

            this.transform.rotation = Quaternion.Euler(0, 0, angle);
            soundSource.PlaySound();
        }

        public void OnBreakEnd()
        {
            // Instantiate clones the whole GameObject of the prefab. The copy takes this object's
            // place and is registered before this one is destroyed.
            var playItem = Instantiate(this.PlayableVomit);
            playItem.transform.position = this.transform.position;
            playItem.transform.localRotation = this.transform.localRotation;
            PlayItemsManager.Instance.AddPlayItem(playItem);

            Destroy(this.gameObject);
        }
    }
}
