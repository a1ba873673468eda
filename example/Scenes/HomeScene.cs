/*
 * Builds the house scene in code. It creates a camera, managers and one canvas, then the rooms,
 * bins, fireplace, items, portraits, menus, tutorial and ads, and wires buttons and events to the
 * components they drive. Build calls the private builders in a fixed order, and some of them share
 * state through static fields. BuildRooms sets Rooms and RoomsBuilder; EndWall, Room, BuildZoom
 * and BuildItems then read them. Positions follow one layout: room centres are 30 apart, the side
 * walls sit halfway between them, and the two end walls stand at -45 and 45.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts;
using Assets.Scripts.Ads;
using Assets.Scripts.Cameras;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.InWorldUI;
using Assets.Scripts.Items;
using Assets.Scripts.LocationChange;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Patterns;
using Assets.Scripts.Pony.Appearance;
using Assets.Scripts.Rooms;
using Assets.Scripts.Selectables;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ItemsWindows;
using Assets.Scripts.UI.Minigames;
using Assets.Scripts.UI.OptionsButtons;
using Assets.Scripts.UI.Ponies;
using Ponies;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using StateChangedObjectEnabler = Assets.Plugins.RichUnity.Types.SelectableComponents.StateChanged.StateChangedObjectEnabler;

namespace Example.Scenes
{
    /// <summary>
    /// The house: three rooms (more can be built), the ponies, the play items and furniture, the
    /// stores and inventory, the pony portraits and editor, the minigame menu, the tutorial and the
    /// pause menu. Managers come before the UI whose Start reads them.
    /// </summary>
    public static class HomeScene
    {
        /// <summary>
        /// The name this scene goes by; the location buttons below pass other scenes' Name
        /// constants to ChangeLocation in the same way.
        /// </summary>
        public const string Name = "HomeScene";

        /// <summary>
        /// Set by BuildRooms. EndWall, Room, BuildZoom and BuildItems read it, so BuildRooms must
        /// run before all of them.
        /// </summary>
        public static Rooms Rooms;
        /// <summary>
        /// Assigned in BuildRooms before EndWall runs. EndWall reads its QuestionLerper while
        /// wiring, and its click lambda reads this field again each time the build button is
        /// pressed.
        /// </summary>
        public static RoomsBuilder RoomsBuilder;
        /// <summary>
        /// The buttons, pauser, bins and fireplace are kept in static fields so they can be reached
        /// after Build returns.
        /// </summary>
        public static Button FoodStoreButton;
        public static Button ToyStoreButton;
        public static Button PotionStoreButton;
        public static Button FurnitureStoreButton;
        public static Button FurnitureInventoryButton;
        public static Button MinigamesButton;
        public static Button MineButton;
        public static Button NewPonyButton;
        public static GamePauser Pauser;
        public static Button ResumeButton;
        /// <summary>
        /// Toilet and Trash hold the trigger colliders made by Bin. Each one is tagged with the
        /// same string it is named by.
        /// </summary>
        public static Collider2D Toilet;
        public static Collider2D Trash;
        public static Fireplace Fireplace;

        /// <summary>
        /// Order matters here. BuildRooms fills Rooms, ClosedLeftWall and ClosedRightWall, which
        /// BuildZoom and BuildItems read. If those two ran first they would dereference null.
        /// </summary>
        public static void Build()
        {
            BuildCamera();
            // These two managers, like the camera, are created without a parent, outside the
            // canvas.
            Make.Object<GameStateManager>("GameStateManager");
            Make.Object<SelectedManager>("SelectedManager");

            // Every UI builder below takes this canvas transform as the parent for its objects.
            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            BuildColorChanging(canvas);
            BuildRooms(canvas);
            BuildToilet();
            BuildTrash();
            BuildFireplace();
            BuildZoom(canvas);
            BuildGrabPointer();

            // The spawner gets an empty "Phrases" child and the phrase label prefab, which it is
            // left to instantiate.
            var phrases = Make.Object<PonyPhrasesUISpawner>("PonyPhrasesUISpawner", canvas);
            Make.Object("Phrases", phrases.transform);
            phrases.phrasePrefab = Prefabs.PhraseLabel;

            var dialog = Make.Object<PonyDialogWindowUI>("PonyDialogWindowUI", canvas);
            // The phrase buttons' parent is a child of the window image, not of the dialog itself.
            dialog.Window = Make.Image("Window", dialog.transform).gameObject;
            dialog.PhraseButtonsParent = Make.Object("PhraseButtons", dialog.Window.transform).transform;
            dialog.PhraseButtonPrefab = Prefabs.PhraseButton;

            BuildAppearanceEditor(canvas);
            BuildItems(canvas);
            Make.Object<PoniesManager>("PoniesManager").PonyPrefab = Prefabs.Pony;

            BuildBalances(canvas);
            BuildPoniesHud(canvas);
            BuildMinigamesMenu(canvas);
            BuildPauseMenu(canvas);
            BuildTutorial(canvas);
            BuildAds(canvas);
        }

        /// <summary>
        /// The camera pans between the rooms; its movers stay off until CameraScenePosition has put it at
        /// the saved x.
        /// </summary>
        private static void BuildCamera()
        {
            // The camera sits at z -10, in front of the rooms, whose parts are placed at z 10.
            var camera = Make.Object<Camera>("MainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // Both movers and the swipe control start disabled. CameraScenePosition, added last,
            // is the only component left enabled.
            camera.gameObject.AddComponent<SmoothMover>().enabled = false;
            camera.gameObject.AddComponent<SmoothPanningCamera>().enabled = false;
            var swipe = camera.gameObject.AddComponent<SwipeCamera>();
            swipe.enabled = false;
            // Swipes move horizontally at speed 1000 with a vertical limit of 10%. The Positions
            // array starts empty.
            swipe.HorizontalSpeed = 1000f;
            swipe.VerticalLimitPercent = 0.1f;
            swipe.Positions = new Vector3[0];
            camera.gameObject.AddComponent<CameraScenePosition>();
        }

        /// <summary>The colour picker that recolours walls, floors and ceilings, with its pattern chooser.</summary>
        private static void BuildColorChanging(Transform canvas)
        {
            GameObject pickerPanel = Make.Object("ColorChangePanel", canvas, false);
            var colorChanger = Make.Object<ObjectColorChanger>("ObjectColorChanger");
            colorChanger.ColorPicker = Make.ColorPicker("ColorPicker", pickerPanel.transform);
            colorChanger.UI = pickerPanel;
            // The picker panel and the pattern panel share one ObjectColorChanger. Deny is wired
            // on the picker panel, while Apply becomes the pattern panel's ApplyButton below.
            Make.Button("DenyButton", pickerPanel.transform, colorChanger.Deny);

            GameObject patternPanel = Make.Object("PatternPanel", canvas, false);
            var patterns = Make.Object<PatternChanger>("PatternChanger");
            patterns.UI = patternPanel;
            // Four patterns are offered. Plain costs 0, and the others cost 30, 40 and 60.
            patterns.Patterns = new List<Pattern>
            {
                new Pattern { Sprite = Make.Sprite("Plain"), Price = 0 },
                new Pattern { Sprite = Make.Sprite("Stripes"), Price = 30 },
                new Pattern { Sprite = Make.Sprite("Dots"), Price = 40 },
                new Pattern { Sprite = Make.Sprite("Stars"), Price = 60 },
            };
            // A separate price of 50 is set for changing the wall colour.
            patterns.ChangeWallColorPrice = 50;
            patterns.ApplyButton = Make.Button("ApplyButton", patternPanel.transform, colorChanger.Apply);
            Make.Controls(patterns, patternPanel.transform);
        }

        /// <summary>
        /// Room n stands at n * 30; the end walls offer a new room when selected (up to three a side).
        /// </summary>
        private static void BuildRooms(Transform canvas)
        {
            Rooms = Make.Object<Rooms>("Rooms");
            Rooms.CeilingPrefab = Prefabs.CeilingPrefab;
            Rooms.BackWallPrefab = Prefabs.BackWallPrefab;
            Rooms.FloorPrefab = Prefabs.FloorPrefab;
            Rooms.SideWallPrefab = Prefabs.SideWallPrefab;
            // At most three rooms a side. The starting layout already has one room on each side of
            // the central room.
            Rooms.MaxRoomsNumberLeft = 3;
            Rooms.MaxRoomsNumberRight = 3;

            GameObject question = Make.Object("BuildRoomQuestion", canvas);
            RoomsBuilder = question.AddComponent<RoomsBuilder>();
            RoomsBuilder.Rooms = Rooms;
            // Building a room costs 500, shown through BuildPriceText.
            RoomsBuilder.BuildPrice = 500;
            RoomsBuilder.QuestionLerper = Make.Lerper(question);
            RoomsBuilder.BuildPriceText = Make.PriceText("BuildPriceText", question.transform);
            // YesButton gets no click listener in this method. Only NoButton is given one, which
            // hides the question through QuestionLerper.Decrease.
            RoomsBuilder.YesButton = Make.Button("YesButton", question.transform);
            RoomsBuilder.YesButton.gameObject.AddComponent<TextFontSwitcher>();
            Make.Button("NoButton", question.transform, RoomsBuilder.QuestionLerper.Decrease);

            // The end walls stand 15 beyond the outer room centres. For example, the right room is
            // centred at 30, so its outer wall is at 30 + 15 = 45.
            Rooms.ClosedLeftWall = EndWall("ClosedLeftWall", -45f, false);
            Rooms.ClosedRightWall = EndWall("ClosedRightWall", 45f, true);
            // The inner side walls at -15 and 15 split the central room from its neighbours. Each
            // of these wall objects is passed to two rooms below.
            GameObject leftSide = Prefabs.SideWall("SideWallLeft", Rooms.transform);
            leftSide.transform.localPosition = new Vector3(-15f, 0f, 0f);
            GameObject rightSide = Prefabs.SideWall("SideWallRight", Rooms.transform);
            rightSide.transform.localPosition = new Vector3(15f, 0f, 0f);

            // The left room at -30 spans -45 to -15, the central room spans -15 to 15, and the
            // right room at 30 spans 15 to 45. Adjacent rooms share a wall object.
            Rooms.StartLeftRooms = new List<Rooms.Room> { Room(-30f, Rooms.ClosedLeftWall, leftSide) };
            Rooms.StartCentralRoom = Room(0f, leftSide, rightSide);
            Rooms.StartRightRooms = new List<Rooms.Room> { Room(30f, rightSide, Rooms.ClosedRightWall) };
        }

        /// <summary>
        /// Makes an end wall whose build button appears only while the wall is selected. The right
        /// flag is captured by the click lambda and passed to BeginBuilding, so each wall asks for
        /// a room on its own side.
        /// </summary>
        private static GameObject EndWall(string name, float x, bool right)
        {
            GameObject wall = Prefabs.SideWall(name, Rooms.transform);
            wall.transform.localPosition = new Vector3(x, 0f, 0f);
            var buildButton = Make.Renderer("BuildRoomButton", wall.transform, false).gameObject.AddComponent<InWorldButton>();
            // The in-world button gets its own Collider2D, as the fireplace's UseButton does.
            buildButton.gameObject.AddComponent<Collider2D>();
            // The lambda reads the static RoomsBuilder at click time, not when the listener is
            // added.
            buildButton.OnClickEvent.AddListener(() => RoomsBuilder.BeginBuilding(right));
            var enabler = wall.AddComponent<StateChangedObjectEnabler>();
            enabler.StateOnObject = buildButton.gameObject;
            var selectable = wall.AddComponent<SelectableObjectEvent>();
            // Selecting the wall runs StateOn and unselecting runs StateOff on the enabler, whose
            // StateOnObject is the build button.
            selectable.OnSelectEvent.AddListener(enabler.StateOn);
            selectable.OnUnselectEvent.AddListener(enabler.StateOff);
            // The build question belongs to the selected end wall: it closes when the wall is
            // unselected, as building a room does.
            selectable.OnUnselectEvent.AddListener(RoomsBuilder.QuestionLerper.Decrease);
            return wall;
        }

        /// <summary>
        /// Places one room's ceiling, back wall and floor at the given x, with all three at z 10.
        /// For example, Room(30f, …) puts the ceiling at (30, 8, 10), the back wall at (30, 0, 10)
        /// and the floor at (30, -4, 10).
        /// </summary>
        private static Rooms.Room Room(float x, GameObject leftWall, GameObject rightWall)
        {
            var room = new Rooms.Room
            {
                Ceiling = Prefabs.RoomElement<Ceiling>("Ceiling", Rooms.transform),
                BackWall = Prefabs.Wall(Rooms.transform),
                Floor = Prefabs.RoomElement<Floor>("Floor", Rooms.transform),
            };
            room.Ceiling.transform.localPosition = new Vector3(x, 8f, 10f);
            room.BackWall.transform.localPosition = new Vector3(x, 0f, 10f);
            room.Floor.transform.localPosition = new Vector3(x, -4f, 10f);
            // The back wall holds both side walls; neighbouring rooms get the same wall objects.
            room.BackWall.LeftWall = leftWall;
            room.BackWall.RightWall = rightWall;
            return room;
        }

        /// <summary>A toilet in the left room: poop dropped into it is disposed of.</summary>
        private static void BuildToilet()
        {
            // x -26 lies in the left room, which spans -45 to -15.
            Toilet = Bin("Toilet", -26f);
        }

        /// <summary>A trash bin beside the toilet: an item let go over it is thrown away.</summary>
        private static void BuildTrash()
        {
            // x -22 is also in the left room, 4 units to the right of the toilet.
            Trash = Bin("Trash", -22f);
        }

        /// <summary>A trigger on the play layer, named and tagged alike, that items dropped into are taken by.</summary>
        private static Collider2D Bin(string tag, float x)
        {
            // The bin has no parent, so the position below is set in world space. The tag argument
            // serves as both its name and its tag.
            var bin = Make.Renderer(tag, null).gameObject.AddComponent<Collider2D>();
            bin.isTrigger = true;
            bin.tag = tag;
            bin.transform.position = new Vector3(x, -3f, PonyConstants.PlayLayerZ);
            return bin;
        }

        /// <summary>
        /// A fireplace in the right room: its button lights and puts out the fire; the warm area is
        /// part of the fire, so it is off while the fire is.
        /// </summary>
        private static void BuildFireplace()
        {
            // x 34 places the fireplace in the right room, which spans 15 to 45. At z 9 it sits
            // one unit in front of the back walls at z 10.
            Fireplace = Make.Renderer("Fireplace", null).gameObject.AddComponent<Fireplace>();
            Fireplace.transform.position = new Vector3(34f, -1f, 9f);
            Fireplace.UseButton = Make.Renderer("UseButton", Fireplace.transform).gameObject.AddComponent<InWorldButton>();
            Fireplace.UseButton.gameObject.AddComponent<Collider2D>();
            // The use button plays the "Click" clip. The Fire object below carries its own sound
            // source with the "Fire" clip.
            Fireplace.UseButton.gameObject.AddComponent<SoundInWorldButton>().SoundClip = Make.Clip("Click");
            Fireplace.Fire = Make.Renderer("Fire", Fireplace.transform, false).gameObject;
            Fireplace.Fire.AddComponent<SoundSource>().SoundClip = Make.Clip("Fire", 3f);
            // The warm area is a child of Fire, with a trigger collider, so it moves and toggles
            // with the fire object.
            var area = Make.Object<FireplaceArea>("Area", Fireplace.Fire.transform);
            area.gameObject.AddComponent<Collider2D>().isTrigger = true;
        }

        private static void BuildZoom(Transform canvas)
        {
            var zoomer = Make.Object<CameraZoomer>("CameraZoomer");
            // Three zoom steps, driven by two canvas buttons or by distance zoom with a smoothing
            // time of 1. The zoomer also reads Rooms.
            zoomer.ZoomNumber = 3;
            zoomer.ZoomPositionOffset = new Vector3(0f, -0.5f, 2f);
            zoomer.ZoomUpButton = Make.Button("ZoomUpButton", canvas);
            zoomer.ZoomDownButton = Make.Button("ZoomDownButton", canvas);
            zoomer.DistanceZoomEnabled = true;
            zoomer.DistanceZoomSmoothTime = 1f;
            zoomer.ZoomedYZ = new Vector2(0f, -40f);
            zoomer.Rooms = Rooms;
        }

        private static void BuildGrabPointer()
        {
            // The pointer carries a sound source, body and line renderers, a star particle system,
            // and clips for beginning and ending a drag.
            var pointer = Make.Object<GrabPointer>("GrabPointer");
            pointer.gameObject.AddComponent<SoundSource>();
            pointer.Body = Make.Renderer("Body", pointer.transform);
            pointer.Line = Make.Renderer("Line", pointer.transform);
            pointer.StarsPS = Make.Object<ParticleSystem>("Stars", pointer.transform);
            pointer.BeginDragClip = Make.Clip("BeginDrag");
            pointer.EndDragClip = Make.Clip("EndDrag");
        }

        private static void BuildAppearanceEditor(Transform canvas)
        {
            var editor = Make.Object<PonyAppereanceEditor>("PonyAppereanceEditor", canvas);
            // Changing hair colour costs 50, like the wall colour. The editor has its own colour
            // picker, separate from the room one.
            editor.ChangeHairColorPrice = 50;
            editor.ColorPicker = Make.ColorPicker("HairColorPicker", editor.transform);
            Make.Controls(editor, editor.transform);
        }

        /// <summary>
        /// The play items and furniture of the catalogue, the two store/inventory windows, the
        /// furniture mover and the inventory.
        /// </summary>
        private static void BuildItems(Transform canvas)
        {
            // Each list is built with new List<>(…), so later changes to the manager's lists leave
            // the Prefabs collections unchanged.
            var playItems = Make.Object<PlayItemsManager>("PlayItemsManager");
            playItems.ItemDescriptions = new List<ItemDescription>(Prefabs.PlayItems);
            playItems.FoodDescriptions = new List<ItemDescription>(Prefabs.Foods);
            playItems.ToyDescriptions = new List<ItemDescription>(Prefabs.Toys);
            playItems.PotionDescriptions = new List<ItemDescription>(Prefabs.Potions);
            Make.Object<FurnitureManager>("FurnitureManager").FurniturePieces = new List<FurniturePiece>(Prefabs.Furniture);

            GameObject movementUI = Make.Object("MovementUI", canvas);
            var mover = Make.Object<ObjectMover>("ObjectMover");
            mover.MovementUI = movementUI;
            // Objects are moved between the two closed end walls, which stand at -45 and 45 in the
            // starting layout.
            mover.LeftBorder = Rooms.ClosedLeftWall.transform;
            mover.RightBorder = Rooms.ClosedRightWall.transform;
            mover.CollisionBadArea = Prefabs.CollisionBadArea;
            Make.Controls(mover, movementUI.transform);

            var inventory = Make.Object<Inventory>("Inventory", canvas);
            inventory.OpenInventoryButton = Make.Button("OpenInventoryButton", canvas);
            inventory.ValueChangedLabel = Make.Text("PlusOne", inventory.transform, "+1", false);
            inventory.ValueChangedLerper = Make.Lerper(inventory.ValueChangedLabel.gameObject);
            // One Increase plays the "+1" label as a blip. The start of increasing shows the
            // label, the end of increasing starts Decrease, and the end of decreasing hides it
            // again.
            inventory.ValueChangedLerper.IncreasingBeginEvent.AddListener(() => inventory.ValueChangedLabel.gameObject.SetActive(true));
            inventory.ValueChangedLerper.IncreasingEndEvent.AddListener(inventory.ValueChangedLerper.Decrease);
            inventory.ValueChangedLerper.DecreasingEndEvent.AddListener(() => inventory.ValueChangedLabel.gameObject.SetActive(false));

            Make.Object<ToInventoryUI>("ToInventoryUI", canvas);

            // Both windows come from the same helper. Only the play items window also gets a
            // PlaceButton.
            var playItemsWindow = ItemsWindow<PlayItemsWindow, ItemDescription>("PlayItemsWindow", canvas);
            playItemsWindow.PlaceButton = Make.Image("PlaceButton", playItemsWindow.transform).gameObject.AddComponent<PressableButton>();
            var furnitureWindow = ItemsWindow<FurnitureWindow, FurniturePiece>("FurnitureWindow", canvas);

            var store = Make.Object<OpenStore>("OpenStore", canvas);
            FoodStoreButton = Make.Button("FoodStoreButton", store.transform, store.OpenFoodStore);
            ToyStoreButton = Make.Button("ToyStoreButton", store.transform, store.OpenToyStore);
            // SetPotionType is the listener passed to Make.Button. OpenAsStore is added after it
            // on the same click.
            PotionStoreButton = Make.Button("PotionStoreButton", store.transform, playItemsWindow.SetPotionType);
            PotionStoreButton.onClick.AddListener(playItemsWindow.OpenAsStore);
            // The furniture window has two entry points: one button opens it as a store and the
            // other as an inventory.
            FurnitureStoreButton = Make.Button("FurnitureStoreButton", store.transform, furnitureWindow.OpenAsStore);
            FurnitureInventoryButton = Make.Button("FurnitureInventoryButton", store.transform, furnitureWindow.OpenAsInventory);
        }

        /// <summary>A store / inventory window: its Lerper shows it, the buy button's label greys out when unaffordable.</summary>
        private static TWindow ItemsWindow<TWindow, TItem>(string name, Transform canvas) where TWindow : ItemsWindow<TItem> where TItem : ItemDescription
        {
            // The lerper is created on the window before the TWindow component is added and is not
            // stored on it. The CloseButton reaches it directly through Decrease. TWindow must be
            // an ItemsWindow of TItem, as with FurnitureWindow and FurniturePiece.
            GameObject window = Make.Object(name, canvas);
            Lerper lerper = Make.Lerper(window);
            var itemsWindow = window.AddComponent<TWindow>();
            itemsWindow.BuyButton = Make.PriceButton("BuyButton", window.transform);
            Make.Controls(itemsWindow, window.transform);
            Make.Button("CloseButton", window.transform, lerper.Decrease);
            return itemsWindow;
        }

        /// <summary>Coin and ruby counters; the ruby counter's video button sits beside it.</summary>
        public static void BuildBalances(Transform canvas)
        {
            GameObject topBar = Make.Object("TopBar", canvas);
            var coins = Make.Object<CoinDisplay>("Coins", topBar.transform);
            coins.Text = Make.Text("CoinText", coins.transform);
            GameObject rubyGroup = Make.Object("Rubies", topBar.transform);
            var rubies = Make.Object<RubyDisplay>("RubyDisplay", rubyGroup.transform);
            rubies.Text = Make.Text("RubyText", rubies.transform);
            // The video button's Animator is added disabled.
            rubies.VideoButtonAnimator = Make.Image("VideoButton", rubies.transform).gameObject.AddComponent<Animator>();
            rubies.VideoButtonAnimator.enabled = false;
        }

        private static void BuildPoniesHud(Transform canvas)
        {
            var hud = Make.Object<PoniesHud>("PoniesHud", canvas);
            hud.PonyPortraitPrefab = Prefabs.Portrait;
            hud.PonyPortrainsTransform = Make.Object<ToggleGroup>("Portraits", hud.transform).transform;
            // allowSwitchOff lets every toggle in the group be off, so no portrait has to stay
            // selected.
            hud.PonyPortrainsTransform.GetComponent<ToggleGroup>().allowSwitchOff = true;
            hud.PortraitsOffsetX = 120f;
            NewPonyButton = Make.Button("NewPonyButton", hud.transform);
            // The proxy is captured by the lambda, which asks it to change location to the pony
            // creation scene.
            var newPony = NewPonyButton.gameObject.AddComponent<LocationChangeProxy>();
            NewPonyButton.onClick.AddListener(() => newPony.ChangeLocation(PonyCreationScene.Name));

            hud.PonyHud = Make.Object<PonyHud>("PonyHud", hud.transform);
            // This lerper is not kept in a field; it is only attached to the pony HUD's object.
            Make.Lerper(hud.PonyHud.gameObject);
            hud.PonyHud.HealthText = Make.Text("HealthText", hud.PonyHud.transform);
            hud.PonyHud.SatietyText = Make.Text("SatietyText", hud.PonyHud.transform);
            hud.PonyHud.SleepText = Make.Text("SleepText", hud.PonyHud.transform);
            hud.PonyHud.ToiletText = Make.Text("ToiletText", hud.PonyHud.transform);
            hud.PonyHud.HygieneText = Make.Text("HygieneText", hud.PonyHud.transform);
            hud.PonyHud.FunText = Make.Text("FunText", hud.PonyHud.transform);

            GameObject ressurection = Make.Object("RessurectionQuestion", hud.transform);
            hud.RessurectionLerper = Make.Lerper(ressurection);
            // The resurrect button's Button field points at the Button on its own object, and the
            // price is set to 5.
            hud.RessurectPonyRubyButton = Make.Button("RessurectButton", ressurection.transform).gameObject.AddComponent<RessurectPonyRubyButton>();
            hud.RessurectPonyRubyButton.Button = hud.RessurectPonyRubyButton.GetComponent<Button>();
            hud.RessurectPonyRubyButton.Price = 5;
            Make.Button("NoButton", ressurection.transform, hud.RessurectionLerper.Decrease);

            GameObject paradise = Make.Object("ParadiseQuestion", hud.transform);
            hud.ParadiseLerper = Make.Lerper(paradise);
            // In this method, both the send button and NoButton close the paradise question
            // through Decrease.
            hud.SendPonyToParadiseButton = Make.Button("SendPonyToParadiseButton", paradise.transform, hud.ParadiseLerper.Decrease);
            Make.Button("NoButton", paradise.transform, hud.ParadiseLerper.Decrease);
        }

        private static void BuildMinigamesMenu(Transform canvas)
        {
            var menu = Make.Object<OpenMinigamesMenuUI>("OpenMinigamesMenuUI", canvas);
            menu.MinigamesMenuWindow = Make.Object("MinigamesMenuWindow", menu.transform);
            menu.MinigamesMenuLerper = Make.Lerper(menu.MinigamesMenuWindow);
            menu.OpenMinigamesMenuButton = Make.Button("OpenMinigamesMenuButton", menu.transform);
            menu.CloseMinigamesMenuButton = Make.Button("CloseMinigamesMenuButton", menu.MinigamesMenuWindow.transform);
            menu.MinigameCellPrefab = Prefabs.MinigameCell;
            // Cells are laid out in two columns, 220 apart horizontally, one for each of the two
            // titles.
            menu.ColumnNumber = 2;
            menu.DistanceBetweenCells = new Vector2(220f, 0f);
            menu.MinigameTitles = new[] { "Jumping Pony", "Paint the Pony" };
            // MinigamesButton is the same button object as the menu's open button, not a second
            // one.
            MinigamesButton = menu.OpenMinigamesMenuButton;

            MineButton = Make.Button("MineButton", canvas);
            var mine = MineButton.gameObject.AddComponent<LocationChangeProxy>();
            // The Mine button works like the new-pony button: a proxy changes location, here to
            // MineScene.Name.
            MineButton.onClick.AddListener(() => mine.ChangeLocation(MineScene.Name));
        }

        /// <summary>The pause button opens the options menu; Resume closes it.</summary>
        private static void BuildPauseMenu(Transform canvas)
        {
            GameObject menu = Make.Object("PauseMenu", canvas, false);
            // GamePauser lives on the pause button, and ResumeButton calls the same component's
            // Resume.
            Pauser = Make.Button("PauseButton", canvas).gameObject.AddComponent<GamePauser>();
            Pauser.PauseMenu = menu;
            ResumeButton = Make.Button("ResumeButton", menu.transform, Pauser.Resume);
            // The four option buttons are made with the main menu scene's TextButton helper.
            MainMenuScene.TextButton<HowToPlayButton>("HowToPlayButton", menu.transform);
            MainMenuScene.TextButton<ChangeMusicButton>("MusicButton", menu.transform);
            MainMenuScene.TextButton<ChangeSoundButton>("SoundButton", menu.transform);
            MainMenuScene.TextButton<ChangeLanguageButton>("LanguageButton", menu.transform);
        }

        /// <summary>Three steps (the second shows the first pony's portrait) and a last window.</summary>
        private static void BuildTutorial(Transform canvas)
        {
            var tutorial = Make.Object<TutorialController>("Tutorial", canvas);
            // The tutorial's Image is added disabled.
            tutorial.gameObject.AddComponent<Image>().enabled = false;
            tutorial.TutorialWindows = new TutorialWindow[3];
            for (int i = 0; i < tutorial.TutorialWindows.Length; i++)
            {
                tutorial.TutorialWindows[i] = TutorialWindow("Step" + (i + 1), tutorial.transform, true);
            }
            // Index 1 is Step2, the only step marked RequirePonyHud.
            tutorial.TutorialWindows[1].RequirePonyHud = true;
            // The last window is built without a Next button but still has Skip.
            tutorial.LastTutorialWindow = TutorialWindow("LastStep", tutorial.transform, false);
        }

        private static TutorialWindow TutorialWindow(string name, Transform parent, bool withNext)
        {
            var window = Make.Object<TutorialWindow>(name, parent);
            window.Lerper = Make.Lerper(window.gameObject);
            // With withNext false, NextWindowButton is set to null explicitly.
            window.NextWindowButton = withNext ? Make.Button("NextButton", window.transform) : null;
            window.SkipButton = Make.Button("SkipButton", window.transform);
            return window;
        }

        /// <summary>The rate prompt, the banner and the ruby video offer.</summary>
        private static void BuildAds(Transform canvas)
        {
            var rateUs = Make.Object<RateUs>("RateUs", canvas);
            rateUs.Lerper = Make.Lerper(rateUs.gameObject);
            rateUs.RateUsButton = Make.Button("RateUsButton", rateUs.transform);
            rateUs.MaybeLaterButton = Make.Button("MaybeLaterButton", rateUs.transform);
            rateUs.NoThanksButton = Make.Button("NoThanksButton", rateUs.transform);

            // AdManager and Banner are created without a parent, outside the canvas.
            Make.Object<AdManager>("AdManager");
            Make.Object<Banner>("Banner");
            var video = Make.Object<RewardedVideoUI>("RewardedVideoUI", canvas);
            video.ShowVideoButton = Make.Button("ShowVideoButton", video.transform);
            // The offer opens from the video button and closes on Yes, whose click RewardedVideoUI
            // binds to the video at run time.
            GameObject offer = Make.Object("VideoOffer", video.transform, false);
            // The lambda captures the offer object and activates it on each press of the video
            // button.
            video.ShowVideoButton.onClick.AddListener(() => offer.SetActive(true));
            video.YesButton = Make.Button("YesButton", offer.transform);
            // The hide is added with UnityEventTools.AddPersistentListener, a persistent listener,
            // unlike the runtime AddListener that shows the offer.
            UnityEventTools.AddPersistentListener(video.YesButton.onClick, () => offer.SetActive(false));
        }
    }
}
