/*
 * Saved mine progress as two integers, both 0 in fresh data.
 */
using System;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class MineWorkData : IData {
        public int CurrentOreHardness;
        public int CurrentPickTypeIndex;
    }
}
