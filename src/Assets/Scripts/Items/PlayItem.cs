using Assets.Scripts.Dragging;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Item lying loose in a room. Data is its save record, kept in the room's list by
    /// PlayItemsManager; a new item builds its record on first use, a loaded item gets the saved
    /// one between Awake and Start. An item that is let go over a trash collider is thrown away.
    /// </summary>
    public class PlayItem : MonoBehaviour
    {
        private PlayItemsData.PlayItemData data;

        private DraggableItem draggableItem;

        /// <summary>
        /// True while the item touches a trash collider.
        /// </summary>
        private bool inTrash;

        /// <summary>
        /// The name of the prefab the item was made from, which is its key in the inventory.
        /// </summary>
        public string Name
        {
            get { return name.Replace("(Clone)", string.Empty); }
        }

        public PlayItemsData.PlayItemData Data
        {
            get
            {
                if (data == null)
                {
                    data = InstantiateData();
                }
                return data;
            }
            set
            {
                data = value;
                OnDataSet();
            }
        }

        protected virtual void Awake()
        {
            draggableItem = GetComponent<DraggableItem>();
            if (draggableItem != null)
            {
                draggableItem.OnDragEndEvent.AddListener(OnDropped);
            }
        }

        /// <summary>
        /// A new save record describing the item as it is now.
        /// </summary>
        protected virtual PlayItemsData.PlayItemData InstantiateData()
        {
            var newData = new PlayItemsData.PlayItemData();
            newData.Name = Name;
            newData.Position = transform.position;
            return newData;
        }

        /// <summary>
        /// Applies a loaded save record to the item.
        /// </summary>
        protected virtual void OnDataSet()
        {
            transform.position = Data.Position;
        }

        protected virtual bool IsColliderHasTrashTag(Collider2D collider)
        {
            return collider.CompareTag("Trash");
        }

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (IsColliderHasTrashTag(collider))
            {
                inTrash = true;
                // A held item goes only when it is let go over the trash.
                if (draggableItem == null || !draggableItem.Dragging)
                {
                    ThrowAway();
                }
            }
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (IsColliderHasTrashTag(collider))
            {
                inTrash = false;
            }
        }

        private void OnDropped()
        {
            if (inTrash)
            {
                ThrowAway();
            }
        }

        private void ThrowAway()
        {
            PlayItemsManager.Instance.Remove(this);
            Destroy(gameObject);
        }
    }
}
