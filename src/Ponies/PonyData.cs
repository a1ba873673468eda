/*
 * Serializable record of one pony's saved state: identity, sickness, six need values, enums for
 * mood, age, race and state, colours, growth timer, position and appearance indices. Init and
 * ZeroOut forward to each Property, and Init also settles the growth countdown.
 */
using System;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Ponies
{
    [Serializable] 
    public class PonyData
    {
        public string Name;

        public bool IsSick;

        public Property Health = new Property();
        public Property Rest = new Property();
        public Property Toilet = new Property();
        public Property Satiety = new Property();
        public Property Hygiene = new Property();
        public Property Fun = new Property();

        public Mood mood = Mood.Normal;
        public Age age = Age.Child;
        public Race race = Race.Earth;
        public State state = State.Idle;

        public ColorData BodyColor = new ColorData();
        public ColorData EyesColor = new ColorData();
        public ColorData HairColor = new ColorData();

        public float TimeRemainingToGrow;

        public Vector2Data Position;

        public int HairstyleIndex;

        //clothes
        public int CutieMarkIndex = -1;

        public int HatIndex = -1;

        public int GlassesIndex = -1;

        public int NeckIndex = -1;

        public int EarringIndex = -1;

        public int ChestItemIndex = -1;

        public int HandItemIndex = -1;

        public int LegItemIndex = -1;

        public int FaceItemIndex = -1;

        public string Location;

        /// <summary>
        /// Marked NonSerialized, so serializers honouring that attribute skip it, and it reads
        /// false on a freshly created instance.
        /// </summary>
        [NonSerialized]
        public bool InEgg = false;


        public void Init()
        {
            Health.Init();
            Rest.Init();
            Toilet.Init();
            Satiety.Init();
            Hygiene.Init();
            Fun.Init();

            // A positive remaining time, such as 320 read from a save, is kept; zero or negative,
            // as on a new pony, resets to GrowingUpPeriod, 1500.
            TimeRemainingToGrow = TimeRemainingToGrow > 0 ? TimeRemainingToGrow : PonyConstants.GrowingUpPeriod;
        }


        public void ZeroOut()
        {
            // Health is left out, so only the other five needs are zeroed.
            Rest.ZeroOut();
            Toilet.ZeroOut();
            Satiety.ZeroOut();
            Hygiene.ZeroOut();
            Fun.ZeroOut();
        }
    }
}
