/*
 * Builds and tracks a horizontal row of rooms, each 30 units wide. The central room has index 0,
 * left rooms have negative indices and right rooms positive ones. Start tags the starting rooms.
 * It then either restores colors and patterns from saved RoomsData, instantiating any extra saved
 * rooms, or seeds that data from the starting rooms. CreateRoomLeft and CreateRoomRight each add
 * one room at the outer end, move the closing wall outward, widen the camera's panning borders and
 * append a RoomData entry. Room elements call ColorChanged so that later edits land in their
 * matching entry.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Types.SelectableComponents;
using Assets.Scripts.Save;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Selectables;
using UnityEngine;

namespace Assets.Scripts.Rooms {
    public class Rooms : MonoBehaviour {
        /// <summary>
        /// This counts the rooms on this side, starting rooms included. A new room is placed one
        /// width beyond this count.
        /// </summary>
        public int LeftRoomsNumber {
            get; set;
        }
        public int RightRoomsNumber {
            get; set;
        }
        public GameObject ClosedLeftWall;
        public GameObject ClosedRightWall;
        public GameObject CeilingPrefab;
        public BackWall BackWallPrefab;
        public GameObject FloorPrefab;
        public GameObject SideWallPrefab;
        /// <summary>
        /// These are the back walls of the outermost rooms. A new room's side wall replaces the
        /// outer neighbour of this wall.
        /// </summary>
        public BackWall CurrentBackWallLeft;
        public BackWall CurrentBackWallRight;
        /// <summary>
        /// When a side's count reaches its limit, the closed wall's enabler object is hidden and
        /// the component disabled.
        /// </summary>
        public int MaxRoomsNumberLeft;
        public int MaxRoomsNumberRight;
        /// <summary>
        /// The starting lists run from the center outward: element 0 gets index ±1, the next ±2,
        /// and so on.
        /// </summary>
        public List<Room> StartLeftRooms;
        public Room StartCentralRoom;
        public List<Room> StartRightRooms;

        /// <summary>
        /// This is the save section shared with the save manager. Its lists hold one entry per
        /// room, in the same center-outward order as the indices.
        /// </summary>
        private RoomsData roomsData;

        public void Start() {
            roomsData = DataSaveManager.Instance.GetData<PPNGameData>().RoomsData;
            CurrentBackWallLeft = StartLeftRooms[StartLeftRooms.Count - 1].BackWall;
            CurrentBackWallRight = StartRightRooms[StartRightRooms.Count - 1].BackWall;
            LeftRoomsNumber = StartLeftRooms.Count;
            RightRoomsNumber = StartRightRooms.Count;
            // For two starting left rooms, the indices are -1 and -2.
            for(int i = 0; i < StartLeftRooms.Count; i++) {
                Room room = StartLeftRooms[i];
                int index = -(i + 1);
                SetRoomElementValues(room, index);
            }
            SetRoomElementValues(StartCentralRoom, 0);
            for(int i = 0; i < StartRightRooms.Count; i++) {
                Room room = StartRightRooms[i];
                int index = i + 1;
                SetRoomElementValues(room, index);
            }
            // Any saved room counts as an existing save; otherwise the data is seeded from the
            // scene.
            if(roomsData.LeftRoomDataList.Count > 0 || roomsData.RightRoomDataList.Count > 0) {
                // extraRoomCount is the number of saved rooms past the starting ones, e.g. 5 saved
                // with 2 starting builds 3.
                for(int extraRoomCount = roomsData.LeftRoomDataList.Count - StartLeftRooms.Count, j = 0; j < extraRoomCount; j++) {
                    Room room = InstantiateRoomLeft();
                    room.Set(roomsData.LeftRoomDataList[StartLeftRooms.Count + j]);
                    // InstantiateRoomLeft has just reassigned the previous outermost wall's
                    // LeftWall, so RechangeColor finds its new side renderer before the pointer
                    // moves outward.
                    CurrentBackWallLeft.RechangeColor();
                    CurrentBackWallLeft = room.BackWall;
                }
                // The wall that ends up outermost is not refreshed inside the loop, so it is
                // refreshed here.
                CurrentBackWallLeft.RechangeColor();
                for(int i = 0; i < StartLeftRooms.Count; i++) {
                    // Starting rooms take the saved entries 0 to Count-1. Room.Set writes the back
                    // wall's mesh color directly, so RechangeColor is needed to tint the side
                    // walls.
                    StartLeftRooms[i].Set(roomsData.LeftRoomDataList[i]);
                    StartLeftRooms[i].BackWall.RechangeColor();
                }

                StartCentralRoom.Set(roomsData.CentralRoomData);
                StartCentralRoom.BackWall.RechangeColor();

                for(int extraRoomCount = roomsData.RightRoomDataList.Count - StartRightRooms.Count, j = 0; j < extraRoomCount; j++) {
                    Room room = InstantiateRoomRight();
                    room.Set(roomsData.RightRoomDataList[StartRightRooms.Count + j]);
                    CurrentBackWallRight.RechangeColor();
                    CurrentBackWallRight = room.BackWall;
                }
                CurrentBackWallRight.RechangeColor();
                for(int i = 0; i < StartRightRooms.Count; i++) {
                    StartRightRooms[i].Set(roomsData.RightRoomDataList[i]);
                    StartRightRooms[i].BackWall.RechangeColor();
                }
            }
            else {
                // On a fresh save, each Room is converted to a RoomData by the implicit operator
                // and stored, in the same order as the indices.
                for(int i = 0; i < StartLeftRooms.Count; i++) {
                    Room room = StartLeftRooms[i];
                    room.BackWall.RechangeColor();
                    roomsData.LeftRoomDataList.Add(room);
                }
                StartCentralRoom.BackWall.RechangeColor();
                roomsData.CentralRoomData.Set(StartCentralRoom);
                for(int i = 0; i < StartRightRooms.Count; i++) {
                    Room room = StartRightRooms[i];
                    room.BackWall.RechangeColor();
                    roomsData.RightRoomDataList.Add(room);
                }
            }
            SmoothPanningCamera smoothPanningCamera = Camera.main.GetComponent<SmoothPanningCamera>();
            // The borders widen by one width per saved room on that side. For example, three left
            // entries move the lower border by 90.
            smoothPanningCamera.LowerBorder.x -= BackWallWidth * roomsData.LeftRoomDataList.Count;
            smoothPanningCamera.UpperBorder.x += BackWallWidth * roomsData.RightRoomDataList.Count;
        }

        /// <summary>
        /// Gives all three parts the same index and this owner, so that ColorChanged can find their
        /// entry.
        /// </summary>
        private void SetRoomElementValues(Room room, int index) {
            BackWall backWall = room.BackWall;
            backWall.RoomIndex = index;
            backWall.Rooms = this;

            Floor floor = room.Floor;
            floor.RoomIndex = index;
            floor.Rooms = this;

            Ceiling ceiling = room.Ceiling;
            ceiling.RoomIndex = index;
            ceiling.Rooms = this;
        }


        public void ColorChanged(RoomElement roomElement) {
            int index = roomElement.RoomIndex;
            RoomsData.RoomData roomData;
            // Index 2 maps to RightRoomDataList[1], -1 maps to LeftRoomDataList[0], and 0 maps to
            // the central entry.
            if(index > 0) roomData = roomsData.RightRoomDataList[index - 1];
            else if(index < 0) roomData = roomsData.LeftRoomDataList[-index - 1];
            else roomData = roomsData.CentralRoomData;
            // Any other RoomElement type leaves the data unchanged.
            switch(roomElement) {
                case BackWall backWall:
                    roomData.BackWallColor = backWall.Color;
                    roomData.BackWallPatternIndex = backWall.PatternIndex;
                    break;
                case Ceiling ceiling:
                    roomData.CeilingColor = ceiling.Color;
                    roomData.CeilingPatternIndex = ceiling.PatternIndex;
                    break;
                case Floor floor:
                    roomData.FloorColor = floor.Color;
                    roomData.FloorPatternIndex = floor.PatternIndex;
                    break;
            }
        }

        [Serializable]
        public class Room {
            public Ceiling Ceiling;
            public BackWall BackWall;
            public Floor Floor;

            public void Set(RoomsData.RoomData data) {
                Ceiling.Color = data.CeilingColor;
                Ceiling.PatternIndex = data.CeilingPatternIndex;
                // This writes the mesh renderer directly, which skips the BackWall.Color setter
                // and its side-wall tint. Callers follow it with RechangeColor.
                BackWall.spriteMeshRenderer.Color = data.BackWallColor;
                BackWall.PatternIndex = data.BackWallPatternIndex;
                Floor.GetComponent<Floor>().Color = data.FloorColor;
                Floor.PatternIndex = data.FloorPatternIndex;
            }

            public static implicit operator Room(RoomsData.RoomData data) {
                Room room = new Room();
                room.Set(data);
                return room;
            }
        }

        /// <summary>
        /// This fixed width sets each room's X position, the side and closed wall offsets, and each
        /// step of the camera border.
        /// </summary>
        public float BackWallWidth {
            get { return 30; }
        }

        private Room InstantiateRoomLeft() {
            BackWall backWall = Instantiate(BackWallPrefab.gameObject, transform).GetComponent<BackWall>();
            // With two left rooms already built, the new room sits at -90, its inner side wall at
            // -75, and the closed wall moves to -105.
            float xPosition = -BackWallWidth * (LeftRoomsNumber + 1);
            GameObject floorObject = Instantiate(FloorPrefab, transform);
            GameObject ceilingObject = Instantiate(CeilingPrefab, transform);
            SetXPosition(backWall.gameObject, xPosition);
            SetXPosition(floorObject.gameObject, xPosition);
            SetXPosition(ceilingObject.gameObject, xPosition);
            GameObject sideWallObject = Instantiate(SideWallPrefab, transform);
            SetXPosition(sideWallObject, xPosition + BackWallWidth / 2);
            SetXPosition(ClosedLeftWall, xPosition - BackWallWidth / 2);
            backWall.LeftWall = ClosedLeftWall;
            backWall.RightWall = sideWallObject;
            // The previous outermost wall now borders the new side wall instead of the closed
            // wall, so its side tint must be reapplied.
            CurrentBackWallLeft.LeftWall = sideWallObject;
            Room room = new Room {
                Ceiling = ceilingObject.GetComponentInChildren<Ceiling>(),
                BackWall = backWall,
                Floor = floorObject.GetComponentInChildren<Floor>()
            };
            // The count rises only after positioning, because the position uses count + 1.
            LeftRoomsNumber++;
            SetRoomElementValues(room, -LeftRoomsNumber);
            if(LeftRoomsNumber == MaxRoomsNumberLeft) {
                var stateChangedObjectEnabler = ClosedLeftWall.GetComponent<StateChanged.StateChangedObjectEnabler>();
                // Once the left limit is reached, the closed wall's enabler object is hidden and
                // the component disabled.
                stateChangedObjectEnabler.StateOnObject.SetActive(false);
                stateChangedObjectEnabler.enabled = false;
            }
            return room;
        }

        /// <summary>
        /// Runs when a new left room is built. It records the new room's initial look as a new last
        /// entry, then refreshes both the new wall and the old outermost wall, whose neighbour
        /// changed.
        /// </summary>
        public void CreateRoomLeft() {
            var room = InstantiateRoomLeft();
            SmoothPanningCamera smoothPanningCamera = Camera.main.GetComponent<SmoothPanningCamera>();
            smoothPanningCamera.LowerBorder.x -= BackWallWidth;
            RoomsData.RoomData data = new RoomsData.RoomData();
            data.Set(room);
            roomsData.LeftRoomDataList.Add(data);
            room.BackWall.RechangeColor();
            CurrentBackWallLeft.RechangeColor();
            CurrentBackWallLeft = room.BackWall;

            // Any current selection is dropped through UnselectIgnoringAllowance.
            if(SelectedManager.Instance.Selected != null) {
                SelectedManager.Instance.Selected.UnselectIgnoringAllowance();
            }
        }

        private Room InstantiateRoomRight() {
            BackWall backWall = Instantiate(BackWallPrefab.gameObject, transform).GetComponent<BackWall>();
            // With one right room already built, the new room sits at 60, its inner side wall at
            // 45, and the closed wall moves to 75.
            float xPosition = BackWallWidth * (RightRoomsNumber + 1);
            GameObject floorObject = Instantiate(FloorPrefab, transform);
            GameObject ceilingObject = Instantiate(CeilingPrefab, transform);
            SetXPosition(backWall.gameObject, xPosition);
            SetXPosition(floorObject.gameObject, xPosition);
            SetXPosition(ceilingObject.gameObject, xPosition);
            GameObject sideWallObject = Instantiate(SideWallPrefab, transform);
            SetXPosition(sideWallObject, xPosition - BackWallWidth / 2);
            SetXPosition(ClosedRightWall, xPosition + BackWallWidth / 2);
            backWall.LeftWall = sideWallObject;
            backWall.RightWall = ClosedRightWall;
            CurrentBackWallRight.RightWall = sideWallObject;
            Room room = new Room {
                Ceiling = ceilingObject.GetComponentInChildren<Ceiling>(),
                BackWall = backWall,
                Floor = floorObject.GetComponentInChildren<Floor>()
            };
            RightRoomsNumber++;
            SetRoomElementValues(room, RightRoomsNumber);
            if(RightRoomsNumber == MaxRoomsNumberRight) {
                var stateChangedObjectEnabler = ClosedRightWall.GetComponent<StateChanged.StateChangedObjectEnabler>();
                stateChangedObjectEnabler.StateOnObject.SetActive(false);
                stateChangedObjectEnabler.enabled = false;
            }
            return room;
        }

        public void CreateRoomRight() {
            var room = InstantiateRoomRight();
            SmoothPanningCamera smoothPanningCamera = Camera.main.GetComponent<SmoothPanningCamera>();
            smoothPanningCamera.UpperBorder.x += BackWallWidth;
            RoomsData.RoomData data = new RoomsData.RoomData();
            data.Set(room);
            roomsData.RightRoomDataList.Add(data);
            room.BackWall.RechangeColor();
            CurrentBackWallRight.RechangeColor();
            CurrentBackWallRight = room.BackWall;

            if(SelectedManager.Instance.Selected != null) {
                SelectedManager.Instance.Selected.UnselectIgnoringAllowance();
            }
        }

        /// <summary>
        /// Only the local X changes; local Y and Z are kept.
        /// </summary>
        private void SetXPosition(GameObject gameObject, float xPosition) {
            Vector3 position = gameObject.transform.localPosition;
            position.x = xPosition;
            gameObject.transform.localPosition = position;
        }
    }
}
