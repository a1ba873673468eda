/*
 * Drives the home scene through simulated clicks, taps and frames to check furniture buying,
 * placing and moving, room building, wall and floor recolouring, window slots, and the camera's
 * zoom and swipe. Each test enters the home scene and grants itself coins with Earn. It then acts
 * through Host.Click, Tap and Host.Run and checks the UI, the coin balance and the saved game
 * data. After Relaunch it checks that the same state is rebuilt from the save. The furniture
 * helpers all go through the FurnitureWindow singleton, so ShowFurniture works on whichever
 * furniture view, store or inventory, is open at the time.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Scripts;
using Assets.Scripts.Cameras;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Patterns;
using Assets.Scripts.Rooms;
using Assets.Scripts.Save.Data;
using Assets.Scripts.UI.ItemsWindows;
using Example;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class HouseTests : ShopTest
    {
        /// <summary>
        /// These expression-bodied properties read the singleton again on every access, so after a
        /// Relaunch they return the instance that is current then, not one held from before.
        /// </summary>
        private static FurnitureWindow Furniture => FurnitureWindow.Instance;
        private static ObjectMover Mover => ObjectMover.Instance;

        // 3. Inventory and furniture

        private static void BuyFurniture(params string[] names)
        {
            // The store is opened once, and each name is then shown and bought in turn, so a name
            // listed twice is bought twice.
            Host.Click(HomeScene.FurnitureStoreButton);
            foreach (string name in names)
            {
                ShowFurniture(name);
                Host.Click(Furniture.BuyButton);
            }
        }

        private static void ShowFurniture(string name)
        {
            // The window is first rewound to its first item. The loop also stops once the Prev
            // button is hidden, so a window whose Prev button disappears before index 0 cannot
            // keep it clicking.
            while (Furniture.CurrentObjectIndex > 0 && Furniture.PrevObjectButton.gameObject.activeSelf)
            {
                Host.Click(Furniture.PrevObjectButton);
            }
            // Items are matched by the asset name of their description, walking forward one Next
            // click at a time from the rewound position.
            while (Furniture.ItemDescriptions[Furniture.CurrentObjectIndex].name != name)
            {
                Host.Click(Furniture.NextObjectButton);
            }
        }

        /// <summary>Places the piece from the open furniture inventory; it is selected the next frame.</summary>
        private static MovableObject Place(string name)
        {
            ShowFurniture(name);
            Host.Click(Furniture.PlaceButton);
            // Running 0.1 s of frames lets the next frame pass, so ObjectToMove holds the placed
            // piece rather than whatever it held before the click.
            Host.Run(0.1f);
            return Mover.ObjectToMove;
        }

        [Fact]
        public void FurnitureIsPlacedMovedFlippedAppliedAndRestored()
        {
            EnterHome();
            Earn(100);
            BuyFurniture("Chair");
            // Earning 100 and ending with 0 coins means the chair is bought for exactly 100 and
            // added once to the inventory.
            Assert.Equal((0, 1), (Coins, Owned("Chair")));

            Host.Click(HomeScene.FurnitureInventoryButton);
            MovableObject chair = Place("Chair");
            // Placing a piece switches the game into the move-edit state with the movement
            // controls showing. Apply at 129 must return the state to Play and hide the controls.
            Assert.Equal(GameStateManager.States.MoveEdit, GameStateManager.Instance.State);
            Assert.True(Mover.MovementUI.activeSelf);
            Host.Click(Mover.MoveRightButton);
            Host.Click(Mover.FlipButton);
            Host.Click(Mover.ApplyButton);
            Assert.False(Mover.MovementUI.activeSelf);
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);
            FurnitureData.FurniturePieceData saved = Game.FurnitureData.FurniturePiecesDict[HomeScene.Name].Single();
            // One step right and one flip are expected to save x 1.5 with FlipX -1. Applying moves
            // the chair out of the owned inventory into the scene's saved furniture list.
            Assert.Equal(("Chair", 1.5f, -1f), (saved.Name, saved.Position.X, saved.FlipX));
            Assert.Equal(0, Owned("Chair"));

            Relaunch();
            // After the relaunch the only MovableObject in the scene is the chair rebuilt from its
            // saved entry, with the position and flip it was applied with.
            MovableObject restored = Object.FindObjectsOfType<MovableObject>().Single();
            Assert.Equal((1.5f, -1f), (restored.ObjectPosition.x, restored.FlipX));

            // Item 3 is made unbuyable and put straight into the inventory without a purchase. The
            // store is then opened from the inventory view, and the item it is expected to show is
            // the Lamp.
            Furniture.ItemDescriptions[3].BuyingAllowed = false;
            Inventory.Instance.AddObject(Furniture.ItemDescriptions[3]);
            Host.Click(HomeScene.FurnitureInventoryButton);
            Host.Click(HomeScene.FurnitureStoreButton);
            Assert.Equal("Lamp", Furniture.ItemDescriptions[Furniture.CurrentObjectIndex].name);
        }

        [Fact]
        public void ApplyIsOffWhileOverlappingAndCancelPutsPiecesBack()
        {
            EnterHome();
            Earn(250);
            BuyFurniture("Chair", "Table");
            Host.Click(HomeScene.FurnitureInventoryButton);
            MovableObject table = Place("Table");
            // Applying the table first leaves one piece in the scene, which the later overlap and
            // cancel steps work around.
            Host.Click(Mover.ApplyButton);

            Tap(table);
            Host.Click(Mover.MoveLeftButton);
            // Cancel on a piece that was already applied returns it to its applied x of 0.5 rather
            // than removing it.
            Host.Click(Mover.CancelButton);
            Assert.Equal(0.5f, table.ObjectPosition.x);

            Tap(table);
            Host.Click(Inventory.Instance.OpenInventoryButton);
            Host.Run(1f);
            // A full second lets the furniture window finish showing (lerper at 1) before Place
            // clicks inside it.
            Assert.Equal(1f, Furniture.Lerper.Value);
            MovableObject chair = Place("Chair");
            Assert.Equal(0.5f, table.ObjectPosition.x);
            // The overlap is raised by sending the trigger message to the table directly, not by
            // running physics. While the message stands, Apply is greyed and clicking it leaves
            // the chair selected.
            table.gameObject.SendMessage("OnTriggerEnter", chair.GetComponent<BoxCollider>());
            Assert.False(Mover.ApplyButton.interactable);
            Host.Click(Mover.ApplyButton);
            Assert.Same(chair, Mover.ObjectToMove);

            Host.Click(Mover.MoveLeftButton);
            Host.Click(Mover.MoveLeftButton);
            Host.Click(Mover.MoveLeftButton);
            // Three steps left take the chair away, and the exit message clears the overlap, so
            // Apply becomes usable again.
            table.gameObject.SendMessage("OnTriggerExit", chair.GetComponent<BoxCollider>());
            Assert.True(Mover.ApplyButton.interactable);

            Host.Click(Mover.CancelButton);
            Host.Run(1f);
            // Cancelling a newly placed piece destroys it. The check uses == because Unity's
            // overloaded equality reports a destroyed object as null while the C# reference still
            // exists. The chair goes back to the inventory, the furniture window reopens, and only
            // the table stays saved.
            Assert.True(chair == null);
            Assert.Equal(1, Owned("Chair"));
            Assert.Equal(1f, Furniture.Lerper.Value);
            Assert.Single(Game.FurnitureData.FurniturePiecesDict[HomeScene.Name]);
        }

        // 4. Build rooms

        private static InWorldButton BuildButton(GameObject endWall)
        {
            // Passing true includes inactive children, so the button is found even while hidden;
            // the check at 240 relies on that.
            return endWall.GetComponentInChildren<InWorldButton>(true);
        }

        [Fact]
        public void RoomIsBuiltRightForItsPriceSavedAndTheCameraReachesIt()
        {
            EnterHome();
            Earn(500);
            Tap(HomeScene.Rooms.ClosedRightWall.transform);
            Tap(BuildButton(HomeScene.Rooms.ClosedRightWall));
            Host.Run(1f);
            // After a second the build question is fully shown, with a price of 500.
            Assert.Equal(1f, HomeScene.RoomsBuilder.QuestionLerper.Value);
            Assert.Equal("500@", HomeScene.RoomsBuilder.BuildPriceText.text);

            Host.Click(HomeScene.RoomsBuilder.YesButton);
            Host.Run(1f);
            Assert.Equal(0f, HomeScene.RoomsBuilder.QuestionLerper.Value);
            Assert.Equal(0, Coins);
            Assert.Equal(2, Game.RoomsData.RightRoomDataList.Count);
            Assert.Equal(75f, HomeScene.Rooms.ClosedRightWall.transform.position.x);
            // With two right rooms the right end wall sits at x 75 and the camera's upper pan
            // border at x 60. The same values must come back after the relaunch.
            Assert.Equal(60f, Camera.main.GetComponent<SmoothPanningCamera>().UpperBorder.x);

            Relaunch();
            Assert.Equal(2, HomeScene.Rooms.RightRoomsNumber);
            Assert.Equal(75f, HomeScene.Rooms.ClosedRightWall.transform.position.x);
            Assert.Equal(60f, Camera.main.GetComponent<SmoothPanningCamera>().UpperBorder.x);
        }

        [Fact]
        public void RoomNeedsItsWholePriceAndASideStopsAtItsMaximum()
        {
            EnterHome();
            Earn(499);
            GameObject endWall = HomeScene.Rooms.ClosedLeftWall;
            Tap(endWall.transform);
            Tap(BuildButton(endWall));
            // With 499 of 500 coins the Yes button is greyed, and clicking it anyway spends
            // nothing and builds nothing.
            Assert.False(HomeScene.RoomsBuilder.YesButton.interactable);
            Host.Click(HomeScene.RoomsBuilder.YesButton);
            Assert.Equal((499, 1), (Coins, HomeScene.Rooms.LeftRoomsNumber));

            // 499 + 501 = 1000 pays for two more rooms at 500 each. The loop clicks Yes at once,
            // without waiting for the question to fade in.
            Earn(501);
            for (int room = 2; room <= 3; room++)
            {
                Tap(endWall.transform);
                Tap(BuildButton(endWall));
                Host.Click(HomeScene.RoomsBuilder.YesButton);
            }
            Assert.Equal((0, 3), (Coins, HomeScene.Rooms.LeftRoomsNumber));
            Tap(endWall.transform);
            // With three left rooms the side is full, so tapping the end wall no longer shows its
            // build button.
            Assert.False(BuildButton(endWall).gameObject.activeSelf);
        }

        // 5. Recolour and decorate

        private static PatternChanger Patterns => PatternChanger.Instance;
        private static HSLColorPicker Picker => ObjectColorChanger.Instance.ColorPicker;

        private static void PickColour(float hue, float saturation)
        {
            // Setting Slider.value invokes the slider's onValueChanged listeners, so the picker
            // reacts as if the sliders were dragged.
            Picker.HueSlider.value = hue;
            Picker.SaturationSlider.value = saturation;
        }

        [Fact]
        public void WallTakesThePickedColourAndPatternAndApplyChargesAndSaves()
        {
            EnterHome();
            Earn(100);
            BackWall wall = HomeScene.Rooms.StartRightRooms[0].BackWall;
            Tap(wall);
            Assert.True(Patterns.UI.activeSelf && ObjectColorChanger.Instance.UI.activeSelf);
            Assert.Equal("0@", Patterns.TotalPriceText.text);
            PickColour(0.5f, 0.8f);
            // Picking a colour prices the change at 50. One pattern step adds 30 for a total of 80
            // and shows the Stripes sprite.
            Assert.Equal("50@", Patterns.TotalPriceText.text);
            Host.Click(Patterns.NextPatternButton);
            Assert.Equal(("80@", "Stripes"), (Patterns.TotalPriceText.text, wall.Sprite.name));
            // The exact colour is captured before Apply so the relaunched wall can be compared
            // with it.
            Color colour = wall.Color;

            Host.Click(Patterns.ApplyButton);
            Assert.False(Patterns.UI.activeSelf || ObjectColorChanger.Instance.UI.activeSelf);
            // 100 - 80 = 20 coins are left. The pattern index 1 is written to the first right
            // room's saved data.
            Assert.Equal(20, Coins);
            Assert.Equal(1, Game.RoomsData.RightRoomDataList[0].BackWallPatternIndex);

            Relaunch();
            wall = HomeScene.Rooms.StartRightRooms[0].BackWall;
            Assert.Equal(("Stripes", colour), (wall.Sprite.name, wall.Color));
        }

        [Fact]
        public void DenyRestoresColourAndPatternAndChargesNothing()
        {
            EnterHome();
            Earn(60);
            Floor floor = HomeScene.Rooms.StartCentralRoom.Floor;
            Color before = floor.Color;
            Tap(floor);
            PickColour(0.1f, 0.9f);
            Host.Click(Patterns.NextPatternButton);
            Host.Click(Patterns.NextPatternButton);
            // Colour plus two pattern steps cost 90, more than the 60 held, so Apply is greyed and
            // clicking it keeps the editor open.
            Assert.Equal("90@", Patterns.TotalPriceText.text);
            Assert.False(Patterns.ApplyButton.interactable);
            Host.Click(Patterns.ApplyButton);
            Assert.True(Patterns.UI.activeSelf);

            // The deny button is found by its child name under the colour changer's UI.
            Host.Click(ObjectColorChanger.Instance.UI.transform.Find("DenyButton").GetComponent<Button>());
            // Denying restores the floor's earlier colour and the plain pattern, charges nothing
            // and leaves the saved floor pattern at 0.
            Assert.Equal((before, 0, "Plain"), (floor.Color, floor.PatternIndex, floor.Sprite.name));
            Assert.False(Patterns.UI.activeSelf || ObjectColorChanger.Instance.UI.activeSelf);
            Assert.Equal(60, Coins);
            Assert.Equal(0, Game.RoomsData.CentralRoomData.FloorPatternIndex);

            Tap(floor);
            // Tapping the floor again reopens both editors, so denying leaves the floor
            // selectable.
            Assert.True(Patterns.UI.activeSelf && ObjectColorChanger.Instance.UI.activeSelf);
        }

        [Fact]
        public void WindowPutInAWallOpensItAndIsSaved()
        {
            EnterHome();
            Earn(120);
            BuyFurniture("Window");
            Host.Click(HomeScene.FurnitureInventoryButton);
            MovableObject window = Place("Window");
            BackWall wall = HomeScene.Rooms.StartCentralRoom.BackWall;
            // The slot is the one whose x exactly equals the window's x; Single throws if no slot,
            // or more than one, matches.
            WindowSlot slot = wall.GetComponentsInChildren<WindowSlot>().Single(s => s.transform.position.x == window.ObjectPosition.x);
            slot.gameObject.SendMessage("OnTriggerEnter", window.GetComponent<BoxCollider>());
            Host.Click(Mover.ApplyButton);
            Transform meshes = wall.transform.Find("Meshes");
            // Applying the window in its slot switches the wall from the mesh named 000 to the one
            // named 010.
            Assert.True(meshes.Find("010").gameObject.activeSelf);
            Assert.False(meshes.Find("000").gameObject.activeSelf);
            Assert.Equal("Window", Game.FurnitureData.FurniturePiecesDict[HomeScene.Name].Single().Name);

            Relaunch();
            window = Object.FindObjectsOfType<MovableObject>().Single();
            wall = HomeScene.Rooms.StartCentralRoom.BackWall;
            slot = wall.GetComponentsInChildren<WindowSlot>().Single(s => s.transform.position.x == window.ObjectPosition.x);
            // After the relaunch the trigger is sent again by hand, since the test runs no
            // physics, before the opened mesh is checked.
            slot.gameObject.SendMessage("OnTriggerEnter", window.GetComponent<BoxCollider>());
            Assert.True(wall.transform.Find("Meshes").Find("010").gameObject.activeSelf);
        }

        // 6. Camera

        private static void Swipe(float fromX, float toX, float drift, float seconds)
        {
            // The press is at fromX and the release at toX, both at height 500 plus the drift. The
            // engine advances half the duration before the release and half after it, so a shorter
            // duration means a faster swipe.
            Input.mousePosition = new Vector3(fromX, 500f, 0f);
            Input.SetMouseButton(0, true);
            Engine.Step(seconds / 2);
            Input.mousePosition = new Vector3(toX, 500f + drift, 0f);
            Input.SetMouseButton(0, false);
            Engine.Step(seconds / 2);
            // The extra 1.5 s lets the camera finish any move the swipe started.
            Host.Run(1.5f);
        }

        private static void Zoom(Button button, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Host.Click(button);
                // Waiting 1.5 s after each click lets one zoom step finish before the next click.
                Host.Run(1.5f);
            }
        }

        [Fact]
        public void CameraZoomsByStepsThenOverviewsTheRoomsForSwipingAndItsPlaceIsSaved()
        {
            EnterHome();
            CameraZoomer zoomer = CameraZoomer.Instance;
            Transform camera = Camera.main.transform;
            Zoom(zoomer.ZoomUpButton, 4);
            // After four zoom-up clicks the index is 3 with the camera at z -4, and the Up button
            // is greyed.
            Assert.Equal((3, -4f), (zoomer.ZoomIndex, camera.position.z));
            Assert.False(zoomer.ZoomUpButton.interactable);

            Zoom(zoomer.ZoomDownButton, 4);
            Assert.Equal(-40f, camera.position.z);
            // Zooming all the way down ends at z -40 in the DistanceZoom state, with the
            // SwipeCamera enabled.
            Assert.True(Camera.main.GetComponent<SwipeCamera>().enabled);
            Assert.Equal(GameStateManager.States.DistanceZoom, GameStateManager.Instance.State);
            Assert.False(zoomer.ZoomDownButton.interactable);

            Swipe(600f, 100f, 0f, 0.1f);
            // A fast 500-pixel swipe left moves the camera one room, from x 0 to 30.
            Assert.Equal(30f, camera.position.x);
            Zoom(zoomer.ZoomUpButton, 1);
            // Zooming up from the overview returns to z -10 at the room the swipe reached and back
            // to the Play state.
            Assert.Equal(new Vector3(30f, 0f, -10f), camera.position);
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);

            Relaunch();
            Assert.Equal(30f, Camera.main.transform.position.x);
            Assert.Equal(HomeScene.Name, Game.SceneData.SceneName);

            CameraZoomer.Instance.SetZoom(3);
            Zoom(CameraZoomer.Instance.ZoomDownButton, 1);
            // Stepping down from index 3 lands on index 2 and stays in Play, so only a step below
            // the normal levels opens the overview.
            Assert.Equal((2, GameStateManager.States.Play), (CameraZoomer.Instance.ZoomIndex, GameStateManager.Instance.State));
        }

        [Theory]
        [InlineData(600f, 100f, 0f, 0.1f, 30f)]    // fast to the left: the next room, then no further
        [InlineData(100f, 600f, 0f, 0.1f, -30f)]   // fast to the right: the room before
        [InlineData(600f, 100f, 0f, 1f, 0f)]       // too slow
        [InlineData(600f, 100f, 300f, 0.1f, 0f)]   // too far up the screen
        public void OverviewSwipeMovesOneRoomOnlyWhenFastAndLevel(float fromX, float toX, float drift, float seconds, float endX)
        {
            EnterHome();
            // A single zoom-down from the entry view is enough to reach the overview.
            Zoom(CameraZoomer.Instance.ZoomDownButton, 1);
            Swipe(fromX, toX, drift, seconds);
            // Each case swipes twice, so the first row also shows that a second swipe past the
            // next room does not go further.
            Swipe(fromX, toX, drift, seconds);
            Assert.Equal(endX, Camera.main.transform.position.x);
        }
    }
}
