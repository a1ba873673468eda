/*
 * Gathers the pony simulation's tuning values in one class: named timers paired with their
 * periods, the caps for needs (MaxProperty, 10) and for condition (MaxCondition, 100), weights,
 * scales and a depth for the play layer. Two properties roll Unity's Random.value each time they
 * are read, so every read is an independent chance rather than a stored result. Several periods
 * are derived from MaxProperty, so changing that cap also changes how often those timers fire.
 */
using UnityEngine;
namespace Ponies
{
    public class PonyConstants
    {
        public const float DesktopCoinsCoeff = 2;

        /// <summary>
        /// Evaluated once when the type is initialised; 5f / 7f is about 0.714.
        /// </summary>
        public readonly static float OutsideFurniturePonyScale = 5f / 7f;


        public const int MaxProperty = 10;

        public const int MaxCondition = 100;
        //Coins.

        public static bool CoinDropRandom
        {
            get
            {
                // Random.value lies in [0, 1], so this is true about one read in four.
                return Random.value <= 0.25f;
            }
        }

        public const string AgeUpdateTimerName = "AgeUpdate";

        //Grow up.
        public const float GrowingUpPeriod = 1500;

        public const float PhraseLifetime = 3;

        public const string NotificationsOfNeedsTimerName = "NotificationsOfNeeds";
        public const float NotificationsOfNeedsPeriodMin = 10;
        public const float NotificationsOfNeedsPeriodMax = 40;

        public const string HealthReduceTimerName = "HealthReduce";
        public const float HealthReducePeriod = 14.400001f;

        public const string RestReduceTimerName = "RestReduce";
        public const float RestReducePeriod = 252.00002f;

        public const string ToiletReduceTimerName = "ToiletReduce";
        public const float ToiletReducePeriod = 216.00002f;

        public const string SatietyReduceTimerName = "SatietyReduce";
        public const float SatietyReducePeriod = 216.00002f;
        public const float SatietyWeight = 0.35f;
        public static bool HealthIncreaseRandom
        {
            get
            {
                // Rolls against SatietyWeight rather than a weight of its own, so with 0.35 it is
                // true about 35 percent of reads and changes whenever SatietyWeight is tuned.
                return Random.value <= SatietyWeight;
            }
        }

        public const string HygieneReduceTimerName = "HygieneReduce";
        public const float HygieneReducePeriod = 334.80002f;
        
        public const string FunReduceTimerName = "FunReduce";
        /// <summary>
        /// With MaxProperty at 10 this is 30 * 60 / 10 = 180, and the float literals keep the
        /// division in floating point.
        /// </summary>
        public const float FunReducePeriod = 30f * 60f / MaxProperty;

        public const string IncreaseRestWhileSleepTimer = "IncreaseRestWhileSleep";
        public const float IncreaseRestWhileSleepPeriod = 30f * 60f / MaxProperty;

        public const string PoopOnFloorDelayTimerName = "PoopOnFloorDelay";
        /// <summary>
        /// Unlike the two periods above, this expression is evaluated in integer arithmetic before
        /// conversion to float: 1800 / 10 = 180 here, but a MaxProperty that does not divide 1800
        /// would lose the fraction (7 would give 257, not 257.14).
        /// </summary>
        public const float PoopOnFloorDelay = 30 * 60 / MaxProperty;

        //non game timers
        public const string RestIncreaseTimerName = "RestIncrease";
        public const float RestIncreasePeriod = 7;



        //Animation properties.
        public const string EyesMovingTimerName = "EyesMoving";

        public const string BlinkingTimerName = "EyesBlinking";

        public const string TearSpawnTimerName = "SpawnTear";
        
        public const string ChangeCrySoundTimerName = "ChangeCrySound";

        public const string MouthChangeTimerName = "ChangeMouth";

        public const string CheekChangeTimerName = "ChangeCheek";
        public const float CheekChangeBasePeriod = 5;

        public const string HeadMovingTimerName = "HeadMoving";      
        public const string LeftHandMovingTimerName = "LeftHandMoving";        
        public const string RightHandMovingTimerName = "RightHandMoving";        
        public const float HandMovingBasePeriod = 2;
        /// <summary>
        /// 100 * 3 = 300, against 55 for the head.
        /// </summary>
        public const float BaseHandSpeed = 100 * 3;
        public const float BaseHeadSpeed = 55;        

        public const string WingsMovingTimerName = "WingsMoving";
        public const float WingsMovingBasePeriod = 10;

        public const string FlyingTimerName = "Flying";        
        public const float FlyingBasePeriod = 40;


        public const float RestWeight = 0.3f;
        public const float ToiletWeight = 0.1f;
        public const float HygieneWeight = 0.1f;
        public const float FunWeight = 0.15f;

        public const float PlayLayerZ = 2.67f;
    }
}
