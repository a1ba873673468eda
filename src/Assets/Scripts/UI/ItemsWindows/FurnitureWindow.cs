/*
 * Store and inventory window for the furniture pieces listed by FurnitureManager, adding a Place
 * button that is shown only when the inventory view has an item. Placing clones the current piece
 * under FurnitureManager, snaps its x near the camera, hands this window to ObjectMover and closes
 * the window. The clone's select event is stored and fired by the next Update, one frame after the
 * clone is created. A second instance destroys its own game object and leaves the first as the
 * singleton.
 */
using Assets.Scripts.Items;
using Assets.Scripts.Movables;
using Assets.Scripts.Selectables;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.ItemsWindows
{
    public class FurnitureWindow : ItemsWindow<FurniturePiece>
    {
        public static FurnitureWindow Instance;

        SelectableObjectEvent selectableObjectEvent;

        public Button PlaceButton;

        public override void Awake()
        {
            if (Instance == null)
            {
                Instance = this;

                PlaceButton.onClick.AddListener(OnPlaceButtonClick);
                base.Awake();
            }

            else if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        public override List<FurniturePiece> ItemDescriptions
        {
            get
            {
                return FurnitureManager.Instance.FurniturePieces;
            }
        }

        private void OnPlaceButtonClick()
        {
            // The prefab's own x is kept until the snapping below replaces it, and the inventory
            // count is not changed here.
            FurniturePiece furniture = Instantiate(ItemDescriptions[CurrentObjectIndex], FurnitureManager.Instance.transform);


            float x;
            float xCamPos = Camera.main.transform.position.x;

            if (furniture.gameObject.layer == LayerMask.NameToLayer("Window"))
            {
                // Pieces on the Window layer snap to multiples of 10 nearest the camera: a camera
                // x of 23 gives 2.3, which rounds to 2, so x is 20.
                x = (int)Mathf.Round((xCamPos) / 10f) * 10;
            }
            else
            {
                float furPosX = furniture.transform.position.x;

                // if the furniture is aligned on the grid
                if (System.Math.Abs((furPosX - Mathf.Floor(furPosX) - 0.5f)) < 0.1f)
                {
                    x = Mathf.Floor(xCamPos) + 0.5f;
                }
                else
                {
                    x = Mathf.Floor(xCamPos);
                }

            }

            Vector3 position = furniture.transform.position;
            position.x = x;
            furniture.transform.position = position;

            ObjectMover.Instance.FurnitureWindow = this;
            selectableObjectEvent = furniture.GetComponentInChildren<SelectableObjectEvent>();

            Lerper.Decrease();
        }

        public override void Update()
        {
            if (selectableObjectEvent != null)
            {
                // Fired once and then cleared, so the placed piece is selected a single time.
                selectableObjectEvent.OnSelectEvent.Invoke();
                selectableObjectEvent = null;
            }
        }

        protected override void SetActiveInventoryItemUI(bool active)
        {
            PlaceButton.gameObject.SetActive(active);
        }
    }
}
