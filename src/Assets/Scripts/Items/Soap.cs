/*
 * A bar of soap that shrinks as it lathers a pony. Its remaining size, SoapSize, starts at
 * BubbleSize and sets its scale. The size is saved to and restored from the Toughness field of its
 * FoodData. Each successful Activate adds one bubble stack to the pony and takes one unit off the
 * soap, and the bar removes itself when empty.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.Timers;
using Ponies;
using static Assets.Scripts.Save.Data.InventoryData;
using static Assets.Scripts.Save.Data.PlayItemsData;
using UnityEngine;

namespace Assets.Scripts.Items
{
    public class Soap : Toy
    {
        private float previousVelocity;
        private SoundSource soundSource;

        private Vector3 beginScale;

        private UnityEventTimer nextPlayTimer = new UnityEventTimer();

        int SoapSize { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Starts at full size; OnDataSet overwrites this when saved data is applied.
            this.SoapSize = BubbleContainer.BubbleSize;
        }

        public override void Start()
        {
            base.Start();
            this.soundSource = GetComponent<SoundSource>();

            this.nextPlayTimer.Looped = false;
            this.nextPlayTimer.TimeLimit = 0.5f;

            this.beginScale = this.transform.localScale;

            // A full bar keeps its prefab scale, whereas the formula would give 1.05 at size 4.
            // Size 2, for example, scales to 2/4*0.5+0.55 = 0.8.
            if (this.SoapSize != BubbleContainer.BubbleSize)
            {
                this.transform.localScale = this.beginScale * (SoapSize / (float)BubbleContainer.BubbleSize * 0.5f + 0.55f);
            }
        }

        void FixedUpdate()
        {
            var speed = this.rigidBody.velocity.magnitude;
            if (Mathf.Abs(this.previousVelocity - speed) > 20)
            {
                this.Activate();
            }

            this.previousVelocity = speed;

            this.nextPlayTimer.Update(Time.deltaTime);
        }

        public override void Activate()
        {
            if (!this.nextPlayTimer.TimerOn)
            {
                if (this.pony != null)
                {
                    // No soap is used up on a pony that already has the maximum number of bubble
                    // stacks.
                    if (!this.pony.BubbleContainer.IsSoapedMax)
                    {
                        this.soundSource.PlaySound();
                        this.pony.BubbleContainer.Inc();

                        this.SoapSize -= 1;

                        if (this.SoapSize > 0)
                        {
                            // Shrinks the bar and records the size in Toughness so a reload
                            // restores the smaller bar; size 1 scales to 0.675.
                            this.transform.localScale = this.beginScale * (this.SoapSize / (float)BubbleContainer.BubbleSize * 0.5f + 0.55f);
                            ((FoodData)this.Data).Toughness = this.SoapSize;
                        }
                        else
                        {
                            // Ends whatever drag the grab pointer currently holds and unregisters
                            // the item before destroying it.
                            GrabPointer.Instance.DraggableObject.End();
                            PlayItemsManager.Instance.Remove(this);
                            Destroy(this.gameObject);
                        }
                    }
                }

                this.nextPlayTimer.Start();
            }
        }

        protected override void OnDataSet()
        {
            this.transform.position = (Vector3)this.Data.Position;
            // For this item Toughness holds the soap size, matching what InstantiateData writes.
            this.SoapSize = ((FoodData)this.Data).Toughness;
        }

        protected override PlayItemData InstantiateData()
        {
            return new FoodData()
            {
                Name = this.Name,
                Position = (Vector3Data)this.transform.position,
                Toughness = this.SoapSize,
            };
        }
    }
}
