using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Items;
using Assets.Scripts.Save.Data;
using Assets.Scripts.UI.ItemsWindows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Controlls all "Inventory" stuff, including InventoryObjects save, value update lerp, etc...
    /// </summary>
    public class Inventory : MonoBehaviour
    {
        public static Inventory Instance;

        public Button OpenInventoryButton;
        public Lerper ValueChangedLerper;
        public Text ValueChangedLabel;

        private int pendingPopups;

        public InventoryData InventoryData { get; private set; }

        public void Awake()
        {
            // Duplicates are destroyed, but unlike DesktopManager this one does not persist
            // between scenes.
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void Start()
        {
            var gameData = DataSaveManager.Instance.GetData<PPNGameData>();
            // When there is no saved game data InventoryData stays null, and the add and remove
            // methods would then throw.
            if (gameData != null)
            {
                InventoryData = gameData.InventoryData;
            }

            if (OpenInventoryButton)
            {
                OpenInventoryButton.onClick.AddListener(OnOpenInventoryButtonClick);
            }
        }

        /// <summary>
        /// Activates +1 append
        /// </summary>
        public void ShowPlusOne()
        {
            // Pending +1 popups are counted so that several quick adds each play one after
            // another.
            pendingPopups++;
        }

        public void Update()
        {
            // Plays the next popup only once the label is hidden again, one at a time.
            if (pendingPopups > 0 && ValueChangedLabel != null && !ValueChangedLabel.gameObject.activeSelf)
            {
                pendingPopups--;
                ValueChangedLerper.Increase();
            }
        }

        public void OnOpenInventoryButtonClick()
        {
            var gameState = GameStateManager.Instance.State;
            if (FurnitureWindow.Instance != null)
            {
                // In move-edit mode the inventory opens as the furniture list; in any other state
                // it opens as the play-item list.
                if (gameState == GameStateManager.States.MoveEdit)
                {
                    FurnitureWindow.Instance.OpenAsInventory();
                }
                else
                {
                    PlayItemsWindow.Instance.SetAllType();
                    PlayItemsWindow.Instance.OpenAsInventory();
                }
            }
        }

        /// <summary>
        /// Adds furniture object to inventory
        /// </summary>
        /// <param name="furniturePiece"></param>
        /// <returns>Returns count of this object in inventory</returns>
        public int AddFurnitureByData(FurnitureData.FurniturePieceData furniturePiece)
        {
            return AddObject(furniturePiece.Name, InventoryData.InventoryObjectTypes.Furniture);
        }

        /// <summary>
        /// Decreases count of furniture object in inventory
        /// </summary>
        /// <param name="furniturePiece"></param>
        public void RemoveFurnitureByData(FurnitureData.FurniturePieceData furniturePiece)
        {
            RemoveObject(furniturePiece.Name);
        }

        /// <summary>
        /// Decreases count of object in inventory
        /// </summary>
        /// <param name="name"></param>
        public void RemoveObject(string name)
        {
            // Removing a name that is missing does nothing; the last copy deletes the entry
            // instead of leaving a count of zero.
            var objectDictionary = InventoryData.ObjectsDict;
            if (objectDictionary.ContainsKey(name))
            {
                var inventoryObject = objectDictionary[name];
                if (inventoryObject.Count > 1)
                {
                    inventoryObject.Count--;
                }
                else
                {
                    objectDictionary.Remove(name);
                }
            }
        }

        /// <summary>
        /// Adds PlayItem to inventory
        /// </summary>
        /// <param name="playItem"></param>
        /// <returns>Returns count of this object in inventory</returns>
        public int AddPlayItem(PlayItem playItem)
        {
            return AddObject(playItem.Name, playItem.GetComponent<ItemDescription>().Type);
        }

        /// <summary>
        /// Adds item to inventory
        /// </summary>
        /// <param name="itemDescription"></param>
        /// <returns>Returns count of this object in inventory</returns>
        public int AddObject(ItemDescription itemDescription)
        {
            // Uses the GameObject's name as the key, so it must match the names used by the other
            // overloads.
            return AddObject(itemDescription.name, itemDescription.Type);
        }

        /// <summary>
        /// Adds item to inventory
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns>Returns count of this object in inventory</returns>
        public int AddObject(string name, InventoryData.InventoryObjectTypes type)
        {

            var objectDictionary = InventoryData.ObjectsDict;
            // A new entry starts at 1; an existing entry is incremented and the type it already
            // has is kept.
            int count = 1;
            if (objectDictionary.ContainsKey(name))
            {
                var inventoryObject = objectDictionary[name];
                inventoryObject.Count++;
                count = inventoryObject.Count;
                
                Debug.Log(name);
            }
            else
            {
                var inventoryObject = new InventoryData.InventoryObjectData
                {
                    Count = 1,
                    Type = type
                };
                objectDictionary.Add(name, inventoryObject);
            }

            // The +1 popup is only queued when a lerper is assigned.
            if (ValueChangedLerper != null)
            {
                ShowPlusOne();
            }
            return count;
        }
    }
}
