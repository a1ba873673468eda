/*
 * The root save object. It gathers every game section plus the time of day. The constructor
 * creates each section, so a new game starts with empty but non-null data. Rooms reads its
 * RoomsData from here through the save manager.
 */
using System;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class PPNGameData : IData { 
        public MineWorkData MineWorkData;
        public RoomsData RoomsData;
        public PoniesData PoniesData;
        public FurnitureData FurnitureData;
        public InventoryData InventoryData;
        public SceneData SceneData;
        public PlayItemsData PlayItemsData;
        public float DayTime;

        public PPNGameData() {
            MineWorkData = new MineWorkData();
            RoomsData = new RoomsData();
            PoniesData = new PoniesData();
            FurnitureData = new FurnitureData();
            InventoryData = new InventoryData();
            SceneData = new SceneData();
            PlayItemsData = new PlayItemsData();
        }
    }
}
