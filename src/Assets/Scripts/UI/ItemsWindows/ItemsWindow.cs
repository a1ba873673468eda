/*
 * Generic paging window that shows one item of ItemDescriptions at a time, either as a store or as
 * an inventory. The store shows items with BuyingAllowed and a coin-priced buy button; the
 * inventory shows items whose name is a key in the saved inventory dictionary. OpenAsStore and
 * OpenAsInventory switch the mode and titles, move the index off an item that doesn't fit the
 * mode, refresh the display and raise the Lerper. Opening turns off the camera's mouse input, and
 * it is turned back on when the Lerper starts lowering. UpdateButtons finds the nearest fitting
 * item on each side and hides arrows that have none. Subclasses supply the list and any
 * mode-specific controls.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using static Assets.Scripts.Save.Data.InventoryData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.UI.ItemsWindows
{
    public abstract class ItemsWindow<T> : MonoBehaviour where T : ItemDescription
    {
        public Lerper Lerper { get; private set; }
        public bool IsInventory { get; private set; }

        public Button PrevObjectButton;
        public Button NextObjectButton;

        /// <summary>
        /// Index into ItemDescriptions. It is kept between openings, and subclasses read it to know
        /// which item to place.
        /// </summary>
        public int CurrentObjectIndex;

        public Text StoreTitle;
        public Text InventoryTitle;

        public abstract List<T> ItemDescriptions { get; }

        public Image ObjectImage;
        public Button BuyButton;

        public Text CountText;

        /// <summary>
        /// The inventory's dictionary keyed by item name. It stays null until the first Open call,
        /// so paging and SetCurrentObjectUI rely on one of those having run.
        /// </summary>
        private Dictionary<string, InventoryObjectData> objectsDict;

        /// <summary>
        /// The nearest fitting index on each side, or CurrentObjectIndex when there is none.
        /// UpdateButtons fills them, so it must run before they are read.
        /// </summary>
        private int prevObjectIndex;
        private int nextObjectIndex;

        /// <summary>
        /// The image's editor scale, captured once, so each item's scale multiplies this base
        /// rather than the last result and paging never compounds it.
        /// </summary>
        private Vector3 ObjectImageLocalScale;


        public virtual void Awake()
        {
            Lerper = GetComponent<Lerper>();

            PrevObjectButton.onClick.AddListener(OnPrevObjectButtonClick);
            NextObjectButton.onClick.AddListener(OnNextObjectButtonClick);
            BuyButton.onClick.AddListener(OnBuyButtonClickListener);
            ObjectImageLocalScale = ObjectImage.transform.localScale;

            Lerper.DecreasingBeginEvent
                .AddListener(OnLerperDecreaseBeginEvent);

        }

        void OnLerperDecreaseBeginEvent()
        {
            SmoothPanningCamera cam = Camera.main.GetComponent<SmoothPanningCamera>();

            if (cam != null)
            {
                cam.MouseInputEnabled = true;
            }
        }

        public virtual void Start()
        {

        }
        public virtual void Update()
        {

        }

        private void UpdateBuyButton()
        {
            // Compares the coin value, cast to int, with the price, and switches the label font
            // when the item can't be afforded.
            BuyButton.interactable = (int)MasterOfCoin.Instance.CoinValue >= ItemDescriptions[CurrentObjectIndex].Price;

            // The buy button is hidden while the window is an inventory, so its label is found
            // among inactive objects too.
            Text buyButtonText = BuyButton.GetComponentInChildren<Text>(true);
            buyButtonText.GetComponent<TextFontSwitcher>().SetFont(!BuyButton.interactable);
        }

        private void OnPrevObjectButtonClick()
        {
            CurrentObjectIndex = prevObjectIndex;

            UpdateButtons();
            SetCurrentObjectUI();

            UpdateBuyButton();
        }

        private void OnNextObjectButtonClick()
        {
            CurrentObjectIndex = nextObjectIndex;

            UpdateButtons();
            SetCurrentObjectUI();

            UpdateBuyButton();
        }

        private void OnBuyButtonClickListener()
        {
            // The count text changes only on a successful purchase, using the count AddObject
            // returns. The button is refreshed either way because the coin total may have changed.
            if (MasterOfCoin.Instance.TryToBuyForCoins(ItemDescriptions[CurrentObjectIndex]))
            {
                CountText.text = Inventory.Instance.
                    AddObject(ItemDescriptions[CurrentObjectIndex]).ToString();
            }

            UpdateBuyButton();
        }

        public virtual void OpenAsInventory()
        {
            SmoothPanningCamera cam = Camera.main.GetComponent<SmoothPanningCamera>();

            if (cam != null)
            {
                cam.MouseInputEnabled = false;
            }

            // On the first open IsInventory is forced false, so the block below always performs
            // the full switch to the inventory layout.
            if (objectsDict == null)
            {
                IsInventory = false;
                objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
            }

            if (!IsInventory)
            {
                objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
                IsInventory = true;

                StoreTitle.gameObject.SetActive(false);
                InventoryTitle.gameObject.SetActive(true);

                BuyButton.gameObject.SetActive(false);
            }

            // If the current item isn't owned, the inventory-mode neighbours are found and the
            // previous one is preferred. For example, with owned items at 1 and 4 and a current
            // index of 3, the window moves to 1. With nothing owned, the image, count and mode
            // controls are hidden, but the window still opens.
            string objectName = ItemDescriptions[CurrentObjectIndex].name;

            bool objectIsInInventory = objectsDict.ContainsKey(objectName);

            ObjectImage.gameObject.SetActive(true);
            CountText.gameObject.SetActive(true);

            SetActiveInventoryItemUI(true);

            if (!objectIsInInventory)
            {
                UpdateButtons();

                if (CurrentObjectIndex != prevObjectIndex)
                {
                    CurrentObjectIndex = prevObjectIndex;
                }
                else if (CurrentObjectIndex != nextObjectIndex)
                {
                    CurrentObjectIndex = nextObjectIndex;
                }
                else
                {
                    ObjectImage.gameObject.SetActive(false);
                    CountText.gameObject.SetActive(false);

                    SetActiveInventoryItemUI(false);
                }
            }

            SetCurrentObjectUI();
            UpdateButtons();

            Lerper.Increase();
        }

        public void OpenAsStore()
        {
            SmoothPanningCamera cam = Camera.main.GetComponent<SmoothPanningCamera>();

            if (cam != null)
            {
                cam.MouseInputEnabled = false;
            }

            // On the first open IsInventory is forced true, so the block below always sets up the
            // store layout.
            if(objectsDict == null)
            {
                IsInventory = true;
                objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
            }

            if (IsInventory)
            {
                IsInventory = false;

                StoreTitle.gameObject.SetActive(true);
                BuyButton.gameObject.SetActive(true);

                InventoryTitle.gameObject.SetActive(false);
                ObjectImage.gameObject.SetActive(true);
                CountText.gameObject.SetActive(true);

                SetActiveInventoryItemUI(false);
            }            

            // An item that may not be bought moves the store to the nearest one that may,
            // preferring the earlier one, as store paging does.
            if (!ItemDescriptions[CurrentObjectIndex].BuyingAllowed)
            {
                UpdateButtons();
                // With buyable items at 0 and 5 and a current index of 2, the store moves to 0. If
                // no other item is buyable, both neighbours equal the index and it stays put.
                CurrentObjectIndex = CurrentObjectIndex != prevObjectIndex ? prevObjectIndex : nextObjectIndex;
            }

            SetCurrentObjectUI();
            // Runs again because the arrows must reflect the index chosen above.
            UpdateButtons();

            Lerper.Increase();
        }

        /// <summary>
        /// Hook for mode-specific controls: true when the inventory shows an item, false in the
        /// store and for an empty inventory.
        /// </summary>
        protected virtual void SetActiveInventoryItemUI(bool active)
        {

        }

        private void UpdateButtons()
        {
            if (!IsInventory)
            {
                prevObjectIndex = CurrentObjectIndex;
                // The scans stop at the first match on each side. With a current index of 3 and
                // buyable items at 0 and 2, prev becomes 2.
                for (int i = CurrentObjectIndex - 1; i >= 0; i--)
                {
                    if (ItemDescriptions[i].BuyingAllowed)
                    {
                        prevObjectIndex = i;
                        break;
                    }
                }

                PrevObjectButton.gameObject.SetActive(prevObjectIndex != CurrentObjectIndex);

                nextObjectIndex = CurrentObjectIndex;

                for (int i = CurrentObjectIndex + 1; i < ItemDescriptions.Count; i++)
                {
                    if (ItemDescriptions[i].BuyingAllowed == true)
                    {
                        nextObjectIndex = i;
                        break;
                    }
                }

                NextObjectButton.gameObject.SetActive(nextObjectIndex != CurrentObjectIndex);
            }
            else
            {
                // Same scans as the store branch, but an item fits when its name is a key in the
                // inventory dictionary.
                prevObjectIndex = CurrentObjectIndex;

                for (int i = CurrentObjectIndex - 1; i >= 0; i--)
                {
                    if (objectsDict.ContainsKey(ItemDescriptions[i].name))
                    {
                        prevObjectIndex = i;
                        break;
                    }
                }

                PrevObjectButton.gameObject.SetActive(prevObjectIndex != CurrentObjectIndex);

                nextObjectIndex = CurrentObjectIndex;

                for (int i = CurrentObjectIndex + 1; i < ItemDescriptions.Count; i++)
                {
                    if (objectsDict.ContainsKey(ItemDescriptions[i].name))
                    {
                        nextObjectIndex = i;
                        break;
                    }
                }

                NextObjectButton.gameObject.SetActive(nextObjectIndex != CurrentObjectIndex);
            }
        }

        private void SetCurrentObjectUI()
        {
            string objectName = ItemDescriptions[CurrentObjectIndex].name;

            bool objectIsInInventory = objectsDict.ContainsKey(objectName);

            // Takes the sprite from the first SpriteRenderer under the item. SetNativeSize resets
            // the image to the sprite's pixel size before scaling.
            ObjectImage.sprite = ItemDescriptions[CurrentObjectIndex].GetComponentInChildren<SpriteRenderer>().sprite;
            ObjectImage.SetNativeSize();

            Vector3 itemScale = ItemDescriptions[CurrentObjectIndex].transform.localScale;
            Vector3 newLocalScale = ObjectImage.transform.localScale;
            // Every axis uses the base x-scale: a base x of 2 and an item scale of (0.5, 0.5, 1)
            // give (1, 1, 2).
            newLocalScale.x = ObjectImageLocalScale.x * itemScale.x;
            newLocalScale.y = ObjectImageLocalScale.x * itemScale.y;
            newLocalScale.z = ObjectImageLocalScale.x * itemScale.z;
            ObjectImage.transform.localScale = newLocalScale;
            ObjectImage.transform.localRotation = ItemDescriptions[CurrentObjectIndex].transform.localRotation;

            if (IsInventory)
            {

            }
            else if (BuyButton != null)
            {
                Text buyButtonText = BuyButton.GetComponentInChildren<Text>();

                bool coinsEnough = MasterOfCoin.Instance.CoinEnough(ItemDescriptions[CurrentObjectIndex].Price);

                BuyButton.interactable = coinsEnough;

                buyButtonText.GetComponent<TextFontSwitcher>().SetFont(!coinsEnough);

                // The label shows the price followed by an @ character.
                buyButtonText.text = ItemDescriptions[CurrentObjectIndex].Price + "@";
            }

            // Items missing from the inventory show a count of "0".
            CountText.text = objectIsInInventory ? objectsDict[objectName].Count.ToString() : "0";
        }
    }
}
