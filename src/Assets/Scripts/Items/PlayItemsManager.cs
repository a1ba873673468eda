using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Keeps the play items lying in the current scene and their save records, which are listed in
    /// PPNGameData.PlayItemsData under the scene's name. Saved items are rebuilt as children of this
    /// object on Start, and the records follow the items' positions every frame.
    /// </summary>
    public class PlayItemsManager : MonoBehaviour
    {
        public static PlayItemsManager Instance;

        /// <summary>
        /// Every play item prefab, also those that cannot be bought; saved items are rebuilt from
        /// it by name.
        /// </summary>
        public List<ItemDescription> ItemDescriptions;
        public List<ItemDescription> ToyDescriptions;
        public List<ItemDescription> FoodDescriptions;
        public List<ItemDescription> PotionDescriptions;

        private readonly List<PlayItem> playItems = new List<PlayItem>();

        private List<PlayItemsData.PlayItemData> savedItems;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            var playItemsDict = DataSaveManager.Instance.GetData<PPNGameData>().PlayItemsData.PlayItemsDict;
            string sceneName = SceneManager.GetActiveScene().name;

            if (!playItemsDict.TryGetValue(sceneName, out savedItems))
            {
                savedItems = new List<PlayItemsData.PlayItemData>();
                playItemsDict.Add(sceneName, savedItems);
            }

            foreach (PlayItemsData.PlayItemData itemData in savedItems)
            {
                ItemDescription description = ItemDescriptions.First(d => d.name == itemData.Name);
                PlayItem playItem = Instantiate(description, transform).GetComponent<PlayItem>();
                playItem.Data = itemData;
                playItems.Add(playItem);
            }
        }

        private void LateUpdate()
        {
            foreach (PlayItem playItem in playItems)
            {
                playItem.Data.Position = playItem.transform.position;
            }
        }

        /// <summary>
        /// Puts an item that has just appeared in the room into the save.
        /// </summary>
        public void AddPlayItem(PlayItem playItem)
        {
            playItems.Add(playItem);
            savedItems.Add(playItem.Data);
        }

        /// <summary>
        /// Takes an item out of the save; the item itself is left to the caller.
        /// </summary>
        public void Remove(PlayItem playItem)
        {
            playItems.Remove(playItem);
            savedItems.Remove(playItem.Data);
        }
    }
}
