/*
 * Shows soap bubbles on a pony in up to BubbleSize stacks. Start gathers the child renderers
 * tagged Bubble. Inc reveals the next stack with random sprites and Dec hides the newest one, and
 * both work from the count in visibleBubbleStacks.
 */
namespace Assets.Scripts.Items
{
    using Assets.Plugins.RichUnity.Utils;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class BubbleContainer : MonoBehaviour
    {
        public SpriteBundle BubbleSprites;

        public List<SpriteRenderer> Bubbles;
        /// <summary>
        /// This is a number of stacks, not of bubbles; Soap also uses it as its starting size.
        /// </summary>
        public static readonly int BubbleSize = 4;

        public bool IsSoaped 
        { 
            get 
            { 
                return this.visibleBubbleStacks > 0; 
            }
        }

        public bool IsSoapedMax
        {
            get
            {
                return this.visibleBubbleStacks == BubbleSize;
            }
        }

        int BubblesPerStack
        {
            get
            {
                // This is integer division: 10 bubbles give 2 per stack, and the last 2 are never
                // shown or hidden by Inc and Dec.
                return Bubbles.Count / BubbleSize;
            }
        }

        private int visibleBubbleStacks;

        private void Start()
        {
            this.Bubbles = new List<SpriteRenderer>();

            var bubbles = this.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var item in bubbles)
            {
                if (item.tag == "Bubble")
                {
                    this.Bubbles.Add(item);
                }
            }
        }

        void Shuffle()
        {
            System.Random rnd = new System.Random();
            this.Bubbles =
                Bubbles
                    .OrderBy(item => rnd.Next())
                    .ToList();
        }

        public void Inc()
        {
            // Shuffling only when no stack is visible regroups the bubbles into new random stacks
            // for each soaping, without disturbing bubbles already on screen.
            if (!IsSoaped)
            {
                Shuffle();
            }

            if (!IsSoapedMax)
            {
                // Stack k covers indices k*per through (k+1)*per-1; with 3 per stack and one stack
                // visible, this shows indices 3 to 5.
                var begin = this.visibleBubbleStacks * this.BubblesPerStack;
                var end = (this.visibleBubbleStacks + 1) * this.BubblesPerStack;
                for (int i = begin; i < end; i++)
                {
                    this.Bubbles[i].gameObject.SetActive(true);
                    this.Bubbles[i].sprite = this.BubbleSprites.GetRandomSprite();
                }
                this.visibleBubbleStacks++;
            }
        }

        public void Dec()
        {
            if (IsSoaped)
            {
                // Hides the newest stack from its last index down; with 2 stacks and 3 per stack,
                // that is indices 5 to 3.
                var begin = this.visibleBubbleStacks * this.BubblesPerStack - 1;
                var end = (this.visibleBubbleStacks - 1) * this.BubblesPerStack;
                for (int i = begin; i >= end; i--)
                {
                    this.Bubbles[i].gameObject.SetActive(false);
                }

                this.visibleBubbleStacks--;
            }
        }
    }
}
