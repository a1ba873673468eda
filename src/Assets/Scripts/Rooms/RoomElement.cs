/*
 * A room part that stores its room index and its owning Rooms. After the base color handling, it
 * reports every applied color to Rooms.
 */
using Assets.Scripts.Patterns;

namespace Assets.Scripts.Rooms {
    public abstract class RoomElement : PatternObject {
        public int RoomIndex {
            get; set;
        }

        public Rooms Rooms {
            get; set;
        }

        public override void OnColorApply() {
            base.OnColorApply();
            Rooms.ColorChanged(this);
        }
    }
}
