/*
 * Builds the first scene. BuildManagers runs first and creates the managers that persist across
 * scene loads. Build then creates the camera, a canvas with the menu (logo, play and loot box
 * buttons, and the options buttons), the daily bonus window, and the entry ad shower.
 * GameDataScenes links the two parts: its names are copied into the save loader's scene list.
 * TextButton is the shared builder for localized option buttons. The static fields keep the built
 * buttons and controllers reachable after Build.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Ads;
using Assets.Scripts.Cameras;
using Assets.Scripts.Coins;
using Assets.Scripts.DailyGift;
using Assets.Scripts.LocationChange;
using Assets.Scripts.Loot;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.DataLoaders;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Loot;
using Assets.Scripts.UI.OptionsButtons;
using Games;
using Managers;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// The first scene: the persistent managers (kept across scene loads) and the main menu.
    /// </summary>
    public static class MainMenuScene
    {
        public const string Name = "MainMenu";

        /// <summary>
        /// Scenes that load the game save (PPNGameData). Pony creation is not one: without a save it
        /// starts none (Yes loads it on the way to the home scene), so going back from it to the menu
        /// leaves no empty save behind.
        /// </summary>
        public static readonly string[] GameDataScenes =
        {
            HomeScene.Name, LootBoxScene.Name, MinigameScenes.JumpingPony, MinigameScenes.PaintThePony, MineScene.Name,
        };

        public static Button PlayButton;
        public static Button LootBoxButton;
        public static DailyBonusController DailyBonus;
        public static Button ResetGameButton;
        public static Button ResetGameYesButton;
        public static Button LanguageButton;
        public static Button MusicButton;
        public static Button SoundButton;
        public static Button ExitButton;
        public static Button LinkButton;
        public static Text Logo;

        public static void Build()
        {
            BuildManagers();

            var camera = Make.Object<Camera>("MainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.gameObject.AddComponent<SmoothMover>();
            // The end position keeps z at -10 and moves y from 0 to -2, so only the vertical
            // position differs from the start. SmoothMover is added on the same object just
            // before.
            camera.gameObject.AddComponent<MainMenuCamera>().EndPosition = new Vector3(0f, -2f, -10f);

            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            GameObject menu = Make.Object("Menu", canvas);
            // This Lerper is later handed to MainMenuPlayButton as its MainMenuLerper, so the play
            // button can drive the whole menu object.
            Lerper menuLerper = Make.Lerper(menu, 1f);

            Logo = Make.Text("Logo", menu.transform);
            var logo = Logo.gameObject.AddComponent<Logo>();
            // Logo gets two keys, one for desktop and one otherwise; the Logo component chooses
            // between them.
            logo.localizedKey = "MainMenu.Logo";
            logo.desktopLocalizedKey = "MainMenu.LogoDesktop";

            PlayButton = Make.Button("PlayButton", menu.transform);
            PlayButton.gameObject.AddComponent<MainMenuPlayButton>().MainMenuLerper = menuLerper;
            // The LocationChangeProxy goes on the same object as the play button.
            PlayButton.gameObject.AddComponent<LocationChangeProxy>();

            LootBoxButton = Make.Button("LootBoxButton", menu.transform);
            var openLootBox = LootBoxButton.gameObject.AddComponent<OpenLootBoxMenuButton>();
            openLootBox.Button = LootBoxButton;
            // The animation Lerper is created on the loot box button's own object.
            openLootBox.AnimationLerper = Make.Lerper(LootBoxButton.gameObject);

            GameObject options = Make.Object("Options", menu.transform);
            LanguageButton = TextButton<ChangeLanguageButton>("LanguageButton", options.transform);
            MusicButton = TextButton<ChangeMusicButton>("MusicButton", options.transform);
            SoundButton = TextButton<ChangeSoundButton>("SoundButton", options.transform);
            // TextButton puts the ResetGameButton component on the same object as the returned
            // Button.
            ResetGameButton = TextButton<ResetGameButton>("ResetGameButton", options.transform);
            // The yes button calls that component's ResetGame. GetComponent can only find it
            // because the reset button is built on the line above, so the two lines must stay in
            // this order.
            ResetGameYesButton = Make.Button("ResetGameYesButton", options.transform, ResetGameButton.GetComponent<ResetGameButton>().ResetGame);
            ExitButton = Make.Button("ExitButton", options.transform);
            ExitButton.gameObject.AddComponent<AppExitButton>();
            LinkButton = Make.Button("MoreGamesButton", options.transform);
            // FollowLinkButton takes the address it opens from this field.
            LinkButton.gameObject.AddComponent<FollowLinkButton>().Link = "https://example.com/ponies/more-games";

            BuildDailyBonus(canvas);

            // The entry ad shower is created last, after the menu and daily bonus.
            Make.Object<MainMenuEnterAdShower>("MainMenuEnterAdShower");
        }

        /// <summary>
        /// The managers that keep themselves across scene loads (DontDestroyOnLoad in their Awake). The
        /// coin master comes before the first-launch manager, whose Start pays into its ruby balance.
        /// </summary>
        private static void BuildManagers()
        {
            // PPNGameDataLoader gets its own copy of GameDataScenes, so editing either list later
            // does not change the other. StableDataLoader is given no scene list here.
            var saveManager = Make.Object<DataSaveManager>("DataSaveManager");
            saveManager.Loaders = new List<DataLoader>
            {
                new PPNGameDataLoader { SceneNames = new List<string>(GameDataScenes) },
                new StableDataLoader(),
            };

            var locationChange = Make.Object<LocationChangeManager>("LocationChangeManager");
            // The loading screen image and text are children of the manager object, so they travel
            // with it when the manager is kept across scene loads.
            locationChange.LoadingScreenBackground = Make.Lerper(Make.Image("LoadingScreen", locationChange.transform).gameObject, 1f);
            locationChange.LoadingText = Make.Text("LoadingText", locationChange.transform, "Loading...", false);
            // The loading text is hidden only when the background Lerper's decrease finishes, so
            // the text stays visible until the fade-out ends.
            locationChange.LoadingScreenBackground.DecreasingEndEvent.AddListener(() => locationChange.LoadingText.gameObject.SetActive(false));

            var masterOfCoin = Make.Object<MasterOfCoin>("MasterOfCoin");
            masterOfCoin.Prefab = Prefabs.Coin;
            // Both balances take int.MinValue, the lowest int, as their lower bound, so no floor
            // above that is set on them.
            masterOfCoin.CoinValue = new Property { MinValue = int.MinValue };
            masterOfCoin.RubyValue = new Property { MinValue = int.MinValue };
            masterOfCoin.RubySoundSource = Make.Sound("RubySound", masterOfCoin.transform);
            masterOfCoin.CoinReduceSoundSource = Make.Sound("CoinReduceSound", masterOfCoin.transform);

            var audioManager = Make.Object<AudioManager>("AudioManager");
            var music = audioManager.gameObject.AddComponent<AudioSource>();
            music.clip = Make.Clip("Music", 60f);
            // The music loops and starts playing during the build, before the menu objects exist.
            music.loop = true;
            music.Play();

            Make.Object<DesktopManager>("DesktopManager");
            BuildAppearanceManager();
            Make.Object<LootBoxManager>("LootBoxManager");

            var minigames = Make.Object<MinigamesManager>("MinigamesManager");
            // The two entries point at the MinigameScenes scene names; only the second is marked
            // IsNew.
            minigames.Descriptors = new List<MinigameDescriptor>
            {
                new MinigameDescriptor { Title = "Jumping Pony", SceneName = MinigameScenes.JumpingPony, Icon = Make.Sprite("JumpingPonyIcon") },
                new MinigameDescriptor { Title = "Paint the Pony", SceneName = MinigameScenes.PaintThePony, Icon = Make.Sprite("PaintThePonyIcon"), IsNew = true },
            };

            Make.Object<AdLocationChangeShower>("AdLocationChangeShower");
            // 10 is the ruby amount the first-launch manager pays out.
            Make.Object<FirstLaunchManager>("FirstLaunchManager").StartRubyValue = 10;
        }

        /// <summary>The accessory catalogue: hairstyles have a sprite for each hair renderer (front, back).</summary>
        private static void BuildAppearanceManager()
        {
            var appearance = Make.Object<AppearanceManager>("AppearanceManager");
            appearance.Hairstyles = new List<Hairstyle>
            {
                new Hairstyle { HairStyleSprites = Make.Sprites("Mane", 2), Price = 0 },
                new Hairstyle { HairStyleSprites = Make.Sprites("Curls", 2), Price = 150 },
                new Hairstyle { HairStyleSprites = Make.Sprites("Ponytail", 2), Price = 200 },
            };
            appearance.Glasses = new List<Glasses> { new Glasses { GlassSprite = Make.Sprite("RoundGlasses"), Price = 100 } };
            appearance.CutieMarks = new List<CutieMark>
            {
                new CutieMark { MarkSprite = Make.Sprite("StarMark"), Price = 120 },
                new CutieMark { MarkSprite = Make.Sprite("AppleMark"), Price = 120 },
            };
            appearance.Hats = new List<Hat> { new Hat { HatSprite = Make.Sprite("TopHat"), Price = 150 } };
            appearance.NeckItems = new List<NeckItem> { new NeckItem { Sprite = Make.Sprite("Scarf"), Price = 80 } };
            appearance.Earrings = new List<Earring> { new Earring { Sprite = Make.Sprite("Earring"), Price = 60 } };
            // The chest item needs two sprites, one for the body and one for the shoulder.
            appearance.ChestItems = new List<ChestItem> { new ChestItem { BodySprite = Make.Sprite("Sweater"), ShoulderSprite = Make.Sprite("Sleeve"), Price = 200 } };
            appearance.HandItems = new List<HandItem> { new HandItem { Sprite = Make.Sprite("Bracelet"), Price = 70 } };
            appearance.LegItems = new List<LegItem> { new LegItem { Sprite = Make.Sprite("Sock"), Price = 50 } };
            appearance.FaceItems = new List<FaceItem> { new FaceItem { Sprite = Make.Sprite("Freckles"), Price = 40 } };
        }

        /// <summary>Seven days of rewards; the calendar opens by itself when a reward is due.</summary>
        private static void BuildDailyBonus(Transform canvas)
        {
            GameObject window = Make.Object("DailyBonus", canvas);
            DailyBonus = window.AddComponent<DailyBonusController>();
            DailyBonus.Lerper = Make.Lerper(window);
            DailyBonus.GetRewardButton = Make.Button("GetRewardButton", window.transform);
            DailyBonus.TodayBonusText = Make.Text("TodayBonusText", window.transform);
            // The array length sets the number of days; the loop below fills every slot.
            DailyBonus.Items = new DailyBonusItem[7];
            for (int i = 0; i < DailyBonus.Items.Length; i++)
            {
                // i + 1 makes the names run Day1 to Day7.
                var item = Make.Object<DailyBonusItem>("Day" + (i + 1), window.transform);
                // The reward grows by 50 a day: for example, i = 0 gives 50 and i = 6 gives 350.
                item.RewardValue = 50 * (i + 1);
                item.DayTitle = Make.Text("DayTitle", item.transform);
                item.RewardText = Make.Text("RewardText", item.transform);
                // Each day gets both a Today and a Tomorrow label and both check images; the
                // controller decides which to show.
                item.TodayText = Make.Text("TodayText", item.transform, "Today", false);
                item.TomorrowText = Make.Text("TomorrowText", item.transform, "Tomorrow", false);
                item.Checked = Make.Image("Checked", item.transform, false);
                item.Unchecked = Make.Image("Unchecked", item.transform, false);
                DailyBonus.Items[i] = item;
            }
        }

        /// <summary>A localized option button: its label is the Text on the button's own object.</summary>
        public static Button TextButton<T>(string name, Transform parent) where T : LocalizedTextButton
        {
            // The Button is added to the object that holds the Text, so the Text acts as both
            // label and button.
            var button = Make.Object<Text>(name, parent).gameObject.AddComponent<Button>();
            button.gameObject.AddComponent<Assets.Plugins.RichUnity.UI.TextFontSwitcher>();
            // T is added last, and callers reach it through GetComponent on the returned Button's
            // object.
            button.gameObject.AddComponent<T>();
            return button;
        }
    }
}
