/*
 * Builds the loot box scene in code: a camera, an inventory, the play item and furniture managers
 * filled from the Prefabs catalogues, then a canvas holding the balances and three windows. The
 * no-network window is built first because the loot box controller and the ruby button both get a
 * reference to it. The loot box window's VideoRewardGroup must be set before the ruby button is
 * made, since the button is parented under it. Build stores the controller and button in static
 * fields so other code can reach them afterwards.
 */
using System.Collections.Generic;
using Assets.Scripts.Items;
using Assets.Scripts.Loot.LootBoxes;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Loot;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// The loot box screen: the box (it draws from the play item and furniture catalogues), the
    /// reward window, the countdown with the ruby button that shortens it, and the no-network window.
    /// </summary>
    public static class LootBoxScene
    {
        public const string Name = "LootBoxScene";

        public static LootBoxUIController Controller;
        public static ReduceLootBoxTimeButton ReduceTimeButton;

        public static void Build()
        {
            var camera = Make.Object<Camera>("MainCamera");
            // Tagging it MainCamera makes Camera.main return this camera.
            camera.tag = "MainCamera";
            // At z -10 the camera sits ten units behind the z 0 plane, facing along +z toward the
            // scene.
            camera.transform.position = new Vector3(0f, 0f, -10f);

            Make.Object<Inventory>("Inventory");
            var playItems = Make.Object<PlayItemsManager>("PlayItemsManager");
            // Each catalogue is copied into a new list, so changes the managers make to their
            // lists leave the Prefabs collections untouched.
            playItems.ItemDescriptions = new List<ItemDescription>(Prefabs.PlayItems);
            playItems.FoodDescriptions = new List<ItemDescription>(Prefabs.Foods);
            playItems.ToyDescriptions = new List<ItemDescription>(Prefabs.Toys);
            playItems.PotionDescriptions = new List<ItemDescription>(Prefabs.Potions);
            Make.Object<FurnitureManager>("FurnitureManager").FurniturePieces = new List<FurniturePiece>(Prefabs.Furniture);

            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            HomeScene.BuildBalances(canvas);

            GameObject noNetworkWindow = Make.Object("NoNetworkWindow", canvas);
            var noNetwork = noNetworkWindow.AddComponent<NoNetworkUIController>();
            noNetwork.ShowHideLerper = Make.Lerper(noNetworkWindow);
            noNetwork.RepeatButton = Make.Button("RepeatButton", noNetworkWindow.transform);

            GameObject lootBoxWindow = Make.Object("LootBoxWindow", canvas);
            Controller = lootBoxWindow.AddComponent<LootBoxUIController>();
            Controller.NoNetworkUI = noNetwork;
            Controller.LootBox = Make.Object<WinterLootBox>("WinterLootBox");
            Controller.LootBoxShowHideLerper = Make.Lerper(lootBoxWindow);
            Controller.LootBoxShadow = Make.Image("LootBoxShadow", lootBoxWindow.transform).gameObject;
            Controller.VideoRewardGroup = Make.Object("VideoRewardGroup", lootBoxWindow.transform);
            Controller.LootBoxOpeningSound = Make.Sound("LootBoxOpening", lootBoxWindow.transform);
            Controller.CoinSprite = Make.Sprite("Coins");

            GameObject lootWindow = Make.Object("LootWindow", canvas);
            Controller.LootWindowLerper = Make.Lerper(lootWindow);
            Controller.LootWindowObjectImage = Make.Image("LootWindowObjectImage", lootWindow.transform);
            Controller.LootObjectCount = Make.Text("LootObjectCount", lootWindow.transform);
            // The close button is bound to the loot window Lerper's Decrease, so that Lerper must
            // be assigned on the line above first.
            Make.Button("CloseButton", lootWindow.transform, Controller.LootWindowLerper.Decrease);
            Make.Controls(Controller, lootBoxWindow.transform);

            // The ReduceLootBoxTimeButton is added to the same object as the Button that
            // Make.Button returns, under VideoRewardGroup.
            ReduceTimeButton = Make.Button("ReduceLootBoxTimeButton", Controller.VideoRewardGroup.transform).gameObject.AddComponent<ReduceLootBoxTimeButton>();
            // GetComponent finds that Button because both components sit on one object.
            ReduceTimeButton.Button = ReduceTimeButton.GetComponent<Button>();
            ReduceTimeButton.Price = 3;
            // This is the same no-network window the controller uses, so both show one shared
            // window.
            ReduceTimeButton.NoNetworkUI = noNetwork;
        }
    }
}
