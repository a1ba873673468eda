/*
 * Edible play item that feeds a touching pony bite by bite. When a pony enters this trigger, a
 * one-shot 0.5 s timer starts a looping 1 s bite timer. Each tick feeds the pony only if it is
 * idle, counts the bite in toughness, stores it in the save data and shows the next sprite. When
 * the sprites run out, or after the first bite for tablets, the item ends any drag on it, leaves
 * the item manager and is destroyed. Dragging it sets FoodReaction.food, and collision stays are
 * re-raised through OnCollisionEvent.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Dragging;
using Assets.Plugins.RichUnity.Save;
using static Assets.Scripts.Save.Data.PlayItemsData;
using Ponies;
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;

namespace Assets.Scripts.Items
{
    using Pony = global::Ponies.Pony;
    public class Food : PlayItem
    {
        public UnityEngine.Sprite[] Sprites;
        public bool isTablets;

        public event Action<Food, Collision2D> OnCollisionEvent;

        /// <summary>
        /// The saved record holds the name, position and bite count, and OnDataSet reads them back.
        /// </summary>
        protected override Save.Data.PlayItemsData.PlayItemData InstantiateData()
        {
            var data = new FoodData();
            data.Name = Name;
            data.Position = transform.position;

            data.Toughness = toughness;
            return data;
        }

        private SpriteRenderer spriteRenderer;
        protected FoodDescription foodDescription;
        protected Pony pony = null;
        public UnityEventTimer StartEatTimer = new UnityEventTimer();
        protected UnityEventTimer NextHrumHrumTimer = new UnityEventTimer();
        int toughness;
        /// <summary>
        /// True only while toughness, the bite count, is 0.
        /// </summary>
        public bool IsFull
        {
            get { return toughness == 0; }
        }

        protected override void Awake()
        {
            base.Awake();

            toughness = 0;

            foodDescription = GetComponent<FoodDescription>();
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // Use this for initialization
        public void Start()
        {
            // Uses the current bite count, so an item restored through OnDataSet before Start
            // shows its partly eaten sprite.
            spriteRenderer.sprite = Sprites[toughness];

            StartEatTimer.Looped = false;
            StartEatTimer.TimeLimit = 0.5f;
            StartEatTimer.EndedEvent.AddListener(StartEat);
            NextHrumHrumTimer.TimeLimit = 1f;
            NextHrumHrumTimer.EndedEvent.AddListener(HrumHrum);

            GetComponent<DraggableItem>().OnDragBeginEvent.AddListener(OnDragBeginHandler);
            GetComponent<DraggableItem>().OnDragEndEvent.AddListener(OnDragEndHanler);
        }
        private void OnDragBeginHandler()
        {
            FoodReaction.food = this;
        }
        private void OnDragEndHanler()
        {
            // The shared reference is cleared only if no other food has taken it since.
            if (FoodReaction.food == this) FoodReaction.food = null;
        }
        // Update is called once per frame
        public void Update()
        {
            var deltaTime = Time.deltaTime;
            StartEatTimer.Update(deltaTime);
            NextHrumHrumTimer.Update(deltaTime);
            // Keeps the saved position in step with the object every frame.
            Data.Position = transform.position;
        }
        private void StartEat()//время от соприкосновения пони и еды до начала поедания
        {
            NextHrumHrumTimer.Looped = true;
            NextHrumHrumTimer.Start();
        }

        public void HrumHrum()
        {
            if (pony != null)
            {
                // Bites only while the pony is in the Idle state; otherwise the tick does
                // nothing.
                if (pony.ponyData.state == State.Idle)
                {
                    pony.Feed(foodDescription.Value, true, isTablets);
                    toughness++;
                    ((FoodData)Data).Toughness = toughness;
                    // Example with three sprites: bites 1 and 2 show sprites 1 and 2, and bite 3
                    // makes the count 3, which is not below the length, so the item is removed.
                    if (toughness < Sprites.Length && !isTablets)
                    {
                        spriteRenderer.sprite = Sprites[toughness];
                    }
                    else
                    {
                        // The drag is ended first so the grab pointer is not left holding a
                        // destroyed object.
                        if (GrabPointer.Instance != null && GrabPointer.Instance.DraggableObject != null && GrabPointer.Instance.DraggableObject.gameObject == gameObject)
                        {
                            GrabPointer.Instance.DraggableObject.End();
                        }
                        if (PlayItemsManager.Instance != null)
                        {
                            PlayItemsManager.Instance.Remove(this);
                        }
                        Destroy(gameObject);
                    }
                }
            }
        }

        void OnCollisionStay2D(Collision2D collision)
        {
            if (OnCollisionEvent != null) OnCollisionEvent(this, collision);
        }

        public void SetPony(Pony p)
        {
            pony = p;
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            base.OnTriggerEnter2D(collision);

            // Only a trigger collider starts eating, although the base handler still runs for
            // every collider.
            if (!GetComponent<Collider2D>().isTrigger)
                return;

            if (collision.CompareTag("Pony"))
            {
                // Only one pony is tracked: a pony that enters later replaces the earlier one, and
                // exits by other ponies are ignored.
                pony = collision.transform.parent.GetComponent<Pony>();
                StartEatTimer.Start();
            }
        }

        protected override void OnTriggerExit2D(Collider2D collision)
        {
            base.OnTriggerExit2D(collision);

            if (collision.CompareTag("Pony") && collision.transform.parent.GetComponent<Pony>() == pony)
            {
                // The eating pony's leaving cancels the pending and looping timers without firing
                // them, so no bite happens after exit.
                StartEatTimer.EndNoEvent();
                NextHrumHrumTimer.Looped = false;
                NextHrumHrumTimer.EndNoEvent();
                pony = null;
            }
        }

        protected override void OnDataSet()
        {
            transform.position = Data.Position;
            // Only the position and bite count are restored here; the sprite catches up at Start
            // or on the next bite.
            toughness = ((FoodData)Data).Toughness;
        }

    }

    [System.Serializable]
    public class FoodDescription : ItemDescription
    {
        /// <summary>
        /// Amount passed to Pony.Feed on every bite.
        /// </summary>
        public int Value;

        public override Save.Data.InventoryData.InventoryObjectTypes Type
        {
            get
            {
                return Save.Data.InventoryData.InventoryObjectTypes.Food;
            }
        }
    }
}
