/*
 * Scene-persistent holder of the buyable appearance catalogs, one serialized list per item kind,
 * reached through the static Instance.
 */
using Assets.Plugins.RichUnity.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Ponies.Appearance
{
    public class AppearanceManager : ObjectSceneLimiter
    {
        public static AppearanceManager Instance;

        public List<Hairstyle> Hairstyles;
        public List<Glasses> Glasses;
        public List<CutieMark> CutieMarks;
        public List<Hat> Hats;
        public List<NeckItem> NeckItems;
        public List<Earring> Earrings;
        public List<ChestItem> ChestItems;
        public List<HandItem> HandItems;
        public List<LegItem> LegItems;
        public List<FaceItem> FaceItems;

        /// <summary>
        /// base.Awake runs first. The first instance becomes Instance and later copies are
        /// destroyed, and DontDestroyOnLoad keeps the object across scene loads.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            //makes an instance available everywhere
            if (Instance == null)
                Instance = this;
            else if (Instance != this)
                Destroy(gameObject);

            DontDestroyOnLoad(gameObject);
        }
    }
}
