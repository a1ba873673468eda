/*
 * Saved look of every room: the color and pattern index of its ceiling, back wall and floor. The
 * left and right lists run from the center outward, so Rooms maps room -1 to LeftRoomDataList[0]
 * and room 2 to RightRoomDataList[1].
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Rooms;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class RoomsData : IData {
        public List<RoomData> LeftRoomDataList;
        public RoomData CentralRoomData;
        public List<RoomData> RightRoomDataList;

        public RoomsData() {
            LeftRoomDataList = new List<RoomData>();
            CentralRoomData = new RoomData();
            RightRoomDataList = new List<RoomData>();
        }

        [Serializable]
        public class RoomData {
            public ColorData CeilingColor;
            public int CeilingPatternIndex;
            public ColorData BackWallColor;
            public int BackWallPatternIndex;
            public ColorData FloorColor;
            public int FloorPatternIndex;

            public RoomData() {
                CeilingColor = new ColorData();
                BackWallColor = new ColorData();
                FloorColor = new ColorData();
            }

            /// <summary>
            /// Copies colors through ColorData.Set and pattern indices from a live room. Rooms
            /// calls this when creating a room and, through the implicit operator, when seeding
            /// data from the starting rooms.
            /// </summary>
            public void Set(Rooms.Rooms.Room room) {
                CeilingColor.Set(room.Ceiling.Color);
                CeilingPatternIndex = room.Ceiling.PatternIndex;
                BackWallColor.Set(room.BackWall.Color);
                BackWallPatternIndex = room.BackWall.PatternIndex;
                FloorColor.Set(room.Floor.Color);
                FloorPatternIndex = room.Floor.PatternIndex;
            }

            /// <summary>
            /// This operator lets a Room be added straight into the lists, as Rooms.Start does.
            /// </summary>
            public static implicit operator RoomData(Rooms.Rooms.Room room) {
                RoomData roomData = new RoomData();
                roomData.Set(room);
                return roomData;
            }
        }
    }
}
