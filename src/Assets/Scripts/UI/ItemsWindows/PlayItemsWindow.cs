/*
 * Window for play items whose list is chosen by an optional category: toys, food or potions, or
 * the full list when no category is set. Each Set...Type method changes the category and resets
 * the index to 0 only when the category actually changes, because the old index belonged to a
 * different list. Pressing Place closes the window and clones the current item under
 * PlayItemsManager at the mouse's world x and y. It then removes one of that item from the
 * inventory by name, registers the clone and starts dragging it. A second instance destroys its
 * own object.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using static Assets.Scripts.Save.Data.InventoryData;
using UnityEngine;

namespace Assets.Scripts.UI.ItemsWindows
{
    public class PlayItemsWindow : ItemsWindow<ItemDescription>
    {
        public static PlayItemsWindow Instance;

        public PressableButton PlaceButton;

        public override void Awake()
        {
            if(Instance == null)
            {
                Instance = this;

                PlaceButton.OnPress.AddListener(OnPlaceButtonPress);
                base.Awake();
            }

            else if(Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        private void OnPlaceButtonPress()
        {
            Lerper.Decrease();

            ItemDescription playItem = Instantiate(ItemDescriptions[CurrentObjectIndex], PlayItemsManager.Instance.transform);

            // Only x and y come from the mouse; z stays as in the prefab, since the screen
            // position carries no depth.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 playItemPosition = playItem.transform.position;

            playItemPosition.x = mousePos.x;
            playItemPosition.y = mousePos.y;

            playItem.transform.position = playItemPosition;

            // Removes by the description's name because Unity appends "(Clone)" to the name of the
            // instantiated copy.
            Inventory.Instance.RemoveObject(ItemDescriptions[CurrentObjectIndex].name);

            PlayItemsManager.Instance.AddPlayItem(playItem.GetComponent<PlayItem>());

            playItem.GetComponent<Dragging.DraggableItem>().Begin();
        }

        public override List<ItemDescription> ItemDescriptions
        {
            get
            {
                // A null category matches none of the three comparisons and falls through to the
                // full item list.
                if (type == InventoryObjectTypes.Toy && type != null)
                {
                    return PlayItemsManager.Instance.ToyDescriptions;
                }
                else if (type == InventoryObjectTypes.Food && type != null)
                {
                    return PlayItemsManager.Instance.FoodDescriptions;
                }
                else if (type == InventoryObjectTypes.Potion && type != null)
                {
                    return PlayItemsManager.Instance.PotionDescriptions;
                }

                return PlayItemsManager.Instance.ItemDescriptions;
            }
        }

        /// <summary>
        /// Null means all categories; only the Set...Type methods change it.
        /// </summary>
        InventoryObjectTypes? type;

        public void SetToyType()
        {
            if(type != InventoryObjectTypes.Toy || type == null)
            {
                type = InventoryObjectTypes.Toy;
                CurrentObjectIndex = 0;
            }
        }

        public void SetFoodType()
        {
            if (type != InventoryObjectTypes.Food || type == null)
            {
                type = InventoryObjectTypes.Food;
                CurrentObjectIndex = 0;
            }
        }

        public void SetPotionType()
        {
            if (type != InventoryObjectTypes.Potion || type == null)
            {
                type = InventoryObjectTypes.Potion;
                CurrentObjectIndex = 0;
            }
        }

        public void SetAllType()
        {
            if(type != null)
            {
                type = null;
                CurrentObjectIndex = 0;
            }
        }

        protected override void SetActiveInventoryItemUI(bool active)
        {
            PlaceButton.gameObject.SetActive(active);
        }
    }
}
