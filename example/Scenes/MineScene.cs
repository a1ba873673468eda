/*
 * Builds the mine scene: a camera, a canvas with the balances, the ore block, the pick, and a back
 * button to the home scene. BuildOre must run before BuildPick because the pick keeps a reference
 * to Ore, which would still be null otherwise. The ore block and pick are world objects with no
 * canvas parent. The hardness bar and the pick's upgrade window go on the canvas.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.LocationChange;
using Assets.Scripts.MineWork;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// The mine, reached from the home scene's mine button: an ore block of four stages (each broken
    /// stage pays coins) and the pick the player taps, with the window that sells the next pick.
    /// </summary>
    public static class MineScene
    {
        public const string Name = "Mine";

        public static Ore Ore;
        public static Pick Pick;
        public static Button BackButton;

        public static void Build()
        {
            var camera = Make.Object<Camera>("MainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);

            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            HomeScene.BuildBalances(canvas);
            BuildOre(canvas);
            BuildPick(canvas);

            BackButton = Make.Button("BackButton", canvas);
            var back = BackButton.gameObject.AddComponent<LocationChangeProxy>();
            // The listener captures the proxy created on the line above and sends the player to
            // HomeScene.Name.
            BackButton.onClick.AddListener(() => back.ChangeLocation(HomeScene.Name));
        }

        /// <summary>Hardness 100 in four stages; the block's Lerper (off until then) shows a new block after the last stage.</summary>
        private static void BuildOre(Transform canvas)
        {
            GameObject block = Make.Object("Ore");
            // The Lerper is created on the block and turned off straight away.
            Make.Lerper(block).enabled = false;
            Ore = block.AddComponent<Ore>();
            // The array length sets the stage count; the loop creates one renderer per slot, named
            // Stage0 to Stage3.
            Ore.Conditions = new GameObject[4];
            for (int i = 0; i < Ore.Conditions.Length; i++)
            {
                Ore.Conditions[i] = Make.Renderer("Stage" + i, block.transform, false).gameObject;
            }
            // With StartValue equal to MaxValue, each block starts at full hardness.
            Ore.Hardness = new Property { StartValue = 100, MaxValue = 100 };
            Ore.CoinSource = Make.Object<CoinSource>("CoinSource", block.transform);
            Ore.StoneDestroyPS = Burst("StoneDestroyPS", block.transform);
            Ore.StoneHitPS = Burst("StoneHitPS", block.transform);
            Ore.DestroyStoneSoundSource = Make.Sound("DestroyStone", block.transform);

            GameObject bar = Make.Object("HardnessBar", canvas);
            Ore.Slider = Make.Object<Slider>("Slider", bar.transform);
            Ore.CurrentValueText = Make.Text("CurrentValueText", bar.transform);
            // The max value label is the literal "100", so it must be changed together with
            // MaxValue above.
            Ore.MaxValueText = Make.Text("MaxValueText", bar.transform, "100");
        }

        private static BurstPS Burst(string name, Transform parent)
        {
            var burst = Make.Object<BurstPS>(name, parent);
            // Every burst gets its ParticleSystem as a child object.
            Make.Object<ParticleSystem>("Particles", burst.transform);
            return burst;
        }

        /// <summary>Three picks: each hits harder and pays more a stage than the one before.</summary>
        private static void BuildPick(Transform canvas)
        {
            // A null parent leaves the pick at the scene root, so the position on the next line is
            // in world coordinates.
            SpriteRenderer renderer = Make.Renderer("Pick", null);
            renderer.transform.position = new Vector3(1.5f, 1f, 0f);
            renderer.gameObject.AddComponent<Collider2D>();
            Pick = renderer.gameObject.AddComponent<Pick>();
            Pick.Ore = Ore;
            // The TimeScaleLerper is added on the pick's own object.
            Pick.Lerper = renderer.gameObject.AddComponent<TimeScaleLerper>();
            Pick.Lerper.Duration = 0.1f;
            Pick.DecreaseTimeScale = 0.5f;
            Pick.PickHitSoundSource = Make.Sound("PickHit", renderer.transform);
            // The picks are listed in order. Damage rises 10, 20, 50, gold rises 1, 2, 5, and
            // price rises 0, 5, 20, so the wooden pick costs nothing.
            Pick.PickTypes = new[]
            {
                PickType("WoodenPick", 10, 1, 0, renderer.transform),
                PickType("IronPick", 20, 2, 5, renderer.transform),
                PickType("GoldenPick", 50, 5, 20, renderer.transform),
            };

            Pick.PickUI = Make.Object("PickUI", canvas);
            Pick.PickUIImage = Make.Image("PickUIImage", Pick.PickUI.transform);
            Pick.PickUIPrice = Make.PriceText("PickUIPrice", Pick.PickUI.transform);
            // The font switcher is read with GetComponent from the object Make.PriceText created.
            Pick.PickUIPriceFontSwitcher = Pick.PickUIPrice.GetComponent<TextFontSwitcher>();
            Pick.PickUIUpgradeButton = Make.Button("PickUIUpgradeButton", Pick.PickUI.transform);
        }

        private static PickType PickType(string name, int damage, int gold, int price, Transform pick)
        {
            // Each pick type is a renderer under the pick, with its PickType component on the same
            // object.
            var type = Make.Renderer(name, pick, false).gameObject.AddComponent<PickType>();
            type.Name = name;
            type.Damage = damage;
            type.Gold = gold;
            type.Price = price;
            return type;
        }
    }
}
