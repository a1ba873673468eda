/*
 * Builds every prefab the scenes use and stores each in a static field for them to read. The order
 * of Build matters. Items come first, because the diaper, the dung item and the vomit puddle are
 * handed to the vomit prefab and the bodies. The four age bodies follow, and then the pony that
 * takes them with the property icon and the thermometer. UI pieces and room elements come last.
 * Each builder passes a construction function to Engine.Prefab and reads the prefab's main
 * component from the object it returns. NewPonyData gives the saved state of a fresh pony.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Dragging;
using Assets.Scripts.Effects;
using Assets.Scripts.Games.JumpingPony;
using Assets.Scripts.Games.PaintThePony;
using Assets.Scripts.Items;
using Assets.Scripts.Movables;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Rooms;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.Minigames;
using Assets.Scripts.UI.Ponies;
using Assets.Scripts.Utils;
using Games.PaintThePony;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The assets the scenes reference, built in code: the pony with its four age bodies, the small
    /// catalogue of play items and furniture, and the pooled and spawned pieces. Built again after
    /// every Engine.Reset, which destroys prefabs too.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Set near the end of Build, after Bodies, PropertyIcon and Thermometer, which BuildPony
        /// reads.
        /// </summary>
        public static Pony Pony;
        /// <summary>
        /// Indexed by age from 0 to 3; each body's scale grows with its index.
        /// </summary>
        public static GameObject[] Bodies;

        /// <summary>
        /// The three shop lists hold only priced, buyable items; items made with price 0 and buying
        /// off appear in PlayItems alone.
        /// </summary>
        public static List<ItemDescription> Foods;
        public static List<ItemDescription> Toys;
        public static List<ItemDescription> Potions;
        /// <summary>Every play item, also those that cannot be bought.</summary>
        public static List<ItemDescription> PlayItems;
        /// <summary>
        /// Three ordinary pieces and a window, in that order.
        /// </summary>
        public static List<FurniturePiece> Furniture;

        /// <summary>
        /// A coin prefab whose spin sends OnRotationHappened once for each of its turns.
        /// </summary>
        public static GameObject Coin;
        /// <summary>
        /// Handed to the pony's icon spawner in BuildPony.
        /// </summary>
        public static GameObject PropertyIcon;
        public static PonyPhrase PhraseLabel;
        public static PlayerPhraseButtonUI PhraseButton;
        public static GameObject Portrait;
        public static MinigameCell MinigameCell;
        public static GameObject Platform;
        public static GameObject Face;
        public static GameObject Splash;
        public static GameObject CollisionBadArea;
        /// <summary>
        /// Handed to the pony's SickBeh in BuildPony, so it must exist before BuildPony runs.
        /// </summary>
        public static GameObject Thermometer;

        /// <summary>
        /// The four room prefabs come last; RoomElement, Wall and SideWall are public so scenes can
        /// also build these elements directly under a parent.
        /// </summary>
        public static GameObject CeilingPrefab;
        public static BackWall BackWallPrefab;
        public static GameObject FloorPrefab;
        public static GameObject SideWallPrefab;

        public static void Build()
        {
            // Items made with price 0 and buying off stay out of the shop lists. This one is
            // handed to every body as its ShitPrefab, and vomitPuddle below is handed to the vomit
            // prefab.
            ItemDescription shit = Toy<Shit>("Shit", 0, false);
            ItemDescription vomitPuddle = Toy<PlayItem>("VomitPuddle", 0, false);
            // Built before the diaper, whose builder reads this item's gameObject.
            ItemDescription dirtyDiaper = Toy<PlayItem>("DirtyDiaper", 0, false);
            // The only buyable item built here rather than in a list; Toys adds it by reference.
            // Its dirty sprite and dirty prefab are later copied onto the baby body's worn diaper.
            ItemDescription diaper = Toy<Diaper>("Diaper", 20, true, item =>
            {
                item.GetComponent<Diaper>().DirtySprite = Make.Sprite("DiaperDirty");
                item.GetComponent<Diaper>().DiaperDirty = dirtyDiaper.gameObject;
                // Let go on a pony, it is put on.
                item.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(item.GetComponent<Diaper>().PutOn);
            });
            // The Animator is added but switched off.
            ItemDescription nipple = Toy<Nipple>("Nipple", 0, false, item =>
            {
                item.AddComponent<Animator>().enabled = false;
                var pacifier = item.GetComponent<Nipple>();
                // Two suck clips, Suck0 and Suck1.
                pacifier.nippleSoundBundle = Make.Sounds(item, "Suck", 2);
                // Let go on a pony, it goes into the mouth; taken, it comes out.
                item.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(pacifier.StartSuck);
                // Dragging it again takes it out of the mouth before the drag goes on.
                item.GetComponent<DraggableItem>().OnDragBeginEvent.AddListener(pacifier.StopSuck);
            });
            ItemDescription beanbag = Toy<Beanbag>("Beanbag", 0, false);
            ItemDescription flowers = Toy<ValentineFlowers>("ValentineFlowers", 0, false, item =>
            {
                // The burst effect is a child object that also carries a ParticleSystem.
                var petals = Make.Object<BurstPS>("Petals", item.transform);
                petals.gameObject.AddComponent<ParticleSystem>();
                item.GetComponent<ValentineFlowers>().BurstPS = petals;
            });
            ItemDescription spinner = Toy<Spinner>("Spinner", 0, false, item =>
            {
                // The blades are a separate child renderer; the centre sprite is kept on the
                // Spinner component.
                Make.Renderer("Blades", item.transform);
                item.GetComponent<Spinner>().centerPart = Make.Sprite("SpinnerCenter");
            });

            // Arguments are name, price, value and bites. Apple costs 10, is worth 2 and has 3
            // bite sprites, Apple0 to Apple2.
            Foods = new List<ItemDescription> { Food("Apple", 10, 2, 3), Food("Carrot", 15, 2, 3), Food("Cake", 30, 4, 4) };
            // The tablet is worth 0, has a single bite sprite and is marked as tablets.
            Potions = new List<ItemDescription> { Food("Tablet", 20, 0, 1, true) };
            Toys = new List<ItemDescription> { Toy<Ball>("Ball", 40, true), Toy<Brush>("Brush", 25, true), Toy<Soap>("Soap", 25, true), diaper };
            // PlayItems holds every item built here: foods, potions and toys, then the seven items
            // with no shop list, fifteen in all.
            PlayItems = new List<ItemDescription>();
            PlayItems.AddRange(Foods);
            PlayItems.AddRange(Potions);
            PlayItems.AddRange(Toys);
            PlayItems.AddRange(new[] { shit, vomitPuddle, dirtyDiaper, nipple, beanbag, flowers, spinner });

            // Built inactive, unlike the other renderer prefabs.
            CollisionBadArea = Engine.Prefab(() => Make.Renderer("CollisionBadArea", null, false).gameObject);
            // Chair, table and lamp have volumes 2, 3 and 1 wide, and only the chair has a seat;
            // the window is 4 wide and is set up by WindowPiece.
            Furniture = new List<FurniturePiece> { Piece("Chair", 100, 2f, true), Piece("Table", 150, 3f, false), Piece("Lamp", 80, 1f, false), WindowPiece("Window", 120) };

            Thermometer = Engine.Prefab(() => Make.Renderer("Thermometer", null).gameObject);
            PropertyIcon = Engine.Prefab(BuildPropertyIcon);
            // The vomit prefab needs the puddle item, which was built above.
            Vomit vomit = Engine.Prefab(() => BuildVomit(vomitPuddle.GetComponent<PlayItem>())).GetComponent<Vomit>();
            Bodies = new GameObject[4];
            for (int age = 0; age < Bodies.Length; age++)
            {
                // Each body gets its age index, the dung item, the vomit prefab and the diaper
                // toy.
                Bodies[age] = Engine.Prefab(() => BuildBody(age, shit.gameObject, vomit, diaper));
            }
            // BuildPony reads Bodies, PropertyIcon and Thermometer, so it must stay after all
            // three.
            Pony = Engine.Prefab(BuildPony).GetComponent<Pony>();

            Coin = Engine.Prefab(BuildCoin);
            // A Text object with a PonyPhrase beside it; the PonyPhrase is what is stored.
            PhraseLabel = Engine.Prefab(() => Make.Object<Text>("PonyPhrase").gameObject.AddComponent<PonyPhrase>().gameObject).GetComponent<PonyPhrase>();
            PhraseButton = Engine.Prefab(BuildPhraseButton).GetComponent<PlayerPhraseButtonUI>();
            Portrait = Engine.Prefab(BuildPortrait);
            MinigameCell = Engine.Prefab(BuildMinigameCell).GetComponent<MinigameCell>();
            // A placeholder renderer carrying the jumping platform component.
            Platform = Engine.Prefab(() => Make.Renderer("Platform", null).gameObject.AddComponent<JumpingPonyPlatform>().gameObject);
            Face = Engine.Prefab(BuildFace);
            Splash = Engine.Prefab(BuildSplash);

            CeilingPrefab = Engine.Prefab(() => RoomElement<Ceiling>("Ceiling", null).gameObject);
            BackWallPrefab = Engine.Prefab(() => Wall(null).gameObject).GetComponent<BackWall>();
            FloorPrefab = Engine.Prefab(() => RoomElement<Floor>("Floor", null).gameObject);
            SideWallPrefab = Engine.Prefab(() => SideWall("SideWall", null));
        }

        /// <summary>The saved state a new pony starts with: every need full.</summary>
        public static PonyData NewPonyData()
        {
            // Each of the six needs is a separate Property object starting at its maximum.
            return new PonyData
            {
                Health = Need(),
                Rest = Need(),
                Toilet = Need(),
                Satiety = Need(),
                Hygiene = Need(),
                Fun = Need(),
                Position = new Vector2Data(),
            };
        }

        private static Property Need()
        {
            // Start and maximum are both PonyConstants.MaxProperty, so a new need starts full.
            return new Property { StartValue = PonyConstants.MaxProperty, MaxValue = PonyConstants.MaxProperty };
        }

        private static GameObject PlayItemObject(string name)
        {
            GameObject item = Make.Renderer(name, null).gameObject;
            // Every food and toy sits at the play layer depth.
            item.transform.position = new Vector3(0, 0, PonyConstants.PlayLayerZ);
            item.AddComponent<Collider2D>();
            // The collider and DraggableItem let the player drag the item; the drag events are
            // wired in the Toy callbacks.
            item.AddComponent<DraggableItem>();
            return item;
        }

        private static ItemDescription Food(string name, int price, int value, int bites, bool tablets = false)
        {
            return Engine.Prefab(() =>
            {
                GameObject item = PlayItemObject(name);
                var food = item.AddComponent<Food>();
                // One sprite per bite, named from the food's name.
                food.Sprites = Make.Sprites(name, bites);
                food.isTablets = tablets;
                var description = item.AddComponent<FoodDescription>();
                // Value and Price go on the FoodDescription; the caller then reads the prefab
                // through its ItemDescription.
                description.Value = value;
                description.Price = price;
                return item;
            }).GetComponent<ItemDescription>();
        }

        private static ItemDescription Toy<T>(string name, int price, bool buyable, System.Action<GameObject> more = null) where T : PlayItem
        {
            return Engine.Prefab(() =>
            {
                GameObject item = PlayItemObject(name);
                // The item class is added before the sound, description and extra setup, so the
                // callback can already fetch it with GetComponent.
                item.AddComponent<T>();
                item.AddComponent<SoundSource>().SoundClip = Make.Clip(name);
                var description = item.AddComponent<ToyDescription>();
                description.Price = price;
                description.BuyingAllowed = buyable;
                // Runs last, after the DraggableItem and the description exist, so callbacks can
                // add listeners to its drag events.
                more?.Invoke(item);
                return item;
            }).GetComponent<ItemDescription>();
        }

        /// <summary>
        /// Furniture: the root is what is placed; "Body" is its picture and "Volume" the movable space
        /// that selecting begins to move. A chair has a seat.
        /// </summary>
        private static FurniturePiece Piece(string name, int price, float width, bool seat)
        {
            return Engine.Prefab(() =>
            {
                GameObject root = Make.Object(name);
                // A default placement for placed furniture; WindowPiece moves windows elsewhere.
                root.transform.position = new Vector3(0.5f, -2f, 3f);
                root.AddComponent<FurniturePiece>().Price = price;
                Make.Renderer("Body", root.transform);
                GameObject volume = Make.Object("Volume", root.transform);
                // The movable space is the tagged Volume child, not the root.
                volume.tag = "SpaceVolume";
                // The box width is the piece's width argument; height and depth are fixed at 2 and
                // 1.
                volume.AddComponent<BoxCollider>().size = new Vector3(width, 2f, 1f);
                var movable = volume.AddComponent<MovableObject>();
                movable.Flippable = true;
                movable.MovementDirection = ObjectMover.MovementDirections.Horizontal;
                // Ordinary pieces step one unit at a time horizontally and may be flipped.
                movable.MovementDistance = 1;
                var selectable = volume.AddComponent<SelectableObjectEvent>();
                // Selecting the volume starts moving it.
                selectable.OnSelectEvent.AddListener(movable.BeginMovement);
                if (seat)
                {
                    var place = Make.Object<SitAction>("Seat", root.transform);
                    // The seat's 2D collider is a trigger, so it registers contacts without
                    // blocking them.
                    place.gameObject.AddComponent<Collider2D>().isTrigger = true;
                }
                return root;
            }).GetComponent<FurniturePiece>();
        }

        /// <summary>
        /// A window hangs on the back wall (layer "Window", which the wall's slots let in): it is placed
        /// at the slot before the camera and steps from slot to slot.
        /// </summary>
        private static FurniturePiece WindowPiece(string name, int price)
        {
            FurniturePiece window = Piece(name, price, 4f, false);
            // Moves the window from the default furniture spot up to (0, 2, 9.5).
            window.transform.position = new Vector3(0f, 2f, 9.5f);
            Transform volume = window.transform.Find("Volume");
            // Root and volume both go on the Window layer.
            window.gameObject.layer = volume.gameObject.layer = LayerMask.NameToLayer("Window");
            // A step of 10 matches the 10-unit spacing of the back wall's slots, so each move goes
            // from one slot to the next.
            volume.GetComponent<MovableObject>().MovementDistance = 10;
            return window;
        }

        private static GameObject BuildVomit(PlayItem puddle)
        {
            GameObject vomit = Make.Renderer("Vomit", null).gameObject;
            // A rigid body and a trigger collider, so the vomit registers contacts without being
            // blocked.
            vomit.AddComponent<Rigidbody2D>();
            vomit.AddComponent<Collider2D>().isTrigger = true;
            // Starts switched off, and this holds back the event below: AnimationEvent waits frame
            // by frame while an Animator on its object is off.
            vomit.AddComponent<Animator>().enabled = false;
            vomit.AddComponent<SoundSource>().SoundClip = Make.Clip("Splat");
            vomit.AddComponent<Vomit>().PlayableVomit = puddle;
            // The splash clip, played once the Animator is on, ends with its OnBreakEnd event.
            var clipEnd = vomit.AddComponent<AnimationEvent>();
            // Half a second after the Animator is switched on, OnBreakEnd is sent to the vomit
            // object.
            clipEnd.Method = "OnBreakEnd";
            clipEnd.Time = 0.5f;
            return vomit;
        }

        private static GameObject BuildPropertyIcon()
        {
            var icon = Make.Renderer("PropertyIcon", null).gameObject.AddComponent<PropertyChangedIcon>();
            icon.SpriteRenderer = icon.GetComponent<SpriteRenderer>();
            // Two sprites for each of the six needs, such as Health0 and Health1.
            icon.HealthIcons = Make.Sprites("Health", 2);
            icon.RestIcons = Make.Sprites("Rest", 2);
            icon.ToiletIcons = Make.Sprites("Toilet", 2);
            icon.SatietyIcons = Make.Sprites("Satiety", 2);
            icon.HygieneIcons = Make.Sprites("Hygiene", 2);
            icon.FunIcons = Make.Sprites("Fun", 2);
            // The icon's clip floats it up and ends with its Disable event.
            var clipEnd = icon.gameObject.AddComponent<AnimationEvent>();
            clipEnd.Method = "Disable";
            clipEnd.Time = 1f;
            return icon.gameObject;
        }

        private static GameObject BuildPony()
        {
            GameObject root = Make.Object("Pony");
            var pony = root.AddComponent<Pony>();
            // The prefab starts with the full-needs data from NewPonyData.
            pony.ponyData = NewPonyData();
            pony.Bodies = Bodies;
            root.AddComponent<MoodConditionManager>();
            // The spawner is given the icon prefab, so PropertyIcon must be built first.
            root.AddComponent<ProperyIconSpawner>().Prefab = PropertyIcon;
            root.AddComponent<NotificationOfNeeds>();
            root.AddComponent<PonyRandomPhrases>();
            root.AddComponent<SickBeh>().term_prefab = Thermometer;
            root.AddComponent<FoodReaction>();
            return root;
        }

        private static HingeJoint2D Limb(string name, Transform parent, float limit)
        {
            // Each limb is its own object under the body root, with a 2D hinge and a rigid body.
            var joint = Make.Object<HingeJoint2D>(name, parent);
            joint.gameObject.AddComponent<Rigidbody2D>();
            joint.useMotor = true;
            joint.useLimits = true;
            // Swing is bounded symmetrically: a limit of 20 allows -20 to 20 degrees.
            joint.limits = new JointAngleLimits2D { min = -limit, max = limit };
            // The child is named Sprite because the colour bundle in BuildBody finds each limb's
            // renderer by that name.
            Make.Renderer("Sprite", joint.transform);
            return joint;
        }

        /// <summary>
        /// Body_N is instantiated under the Pony: the head (DraggablePony) is two levels below it and
        /// the wings (which find the Pony three levels up) sit on the torso.
        /// </summary>
        private static GameObject BuildBody(int age, GameObject shit, Vomit vomit, ItemDescription diaper)
        {
            GameObject root = Make.Object("Body_" + age);
            root.tag = "Pony";
            // Scale rises 0.15 per age step: age 0 gives 0.6, age 3 gives 1.05.
            root.transform.localScale = Vector3.one * (0.6f + 0.15f * age);
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<Collider2D>();
            // A sorting group with order 600 sorts all of the body's renderers as one unit.
            root.AddComponent<SortingGroup>().sortingOrder = 600;

            var torso = Make.Object<Rigidbody2D>("Torso", root.transform);
            SpriteRenderer torsoSprite = torso.gameObject.AddComponent<SpriteRenderer>();
            torsoSprite.sprite = Make.Sprite("Torso");

            HingeJoint2D head = Limb("Head", root.transform, 20f);
            head.transform.localPosition = new Vector3(0.8f, 1.2f, 0f);
            // The head's placeholder is 100 by 120 rather than square.
            head.gameObject.AddComponent<SpriteRenderer>().sprite = Make.Sprite("Head", 100, 120);
            head.gameObject.AddComponent<DraggablePony>();
            // The head's TargetJoint2D starts switched off.
            head.GetComponent<TargetJoint2D>().enabled = false;

            var body = root.AddComponent<Body>();
            body.Torso = torso;
            body.Head = head;
            // Hands swing up to 60 degrees each way, legs up to 30, and the head up to 20.
            body.RightHand = Limb("RightHand", root.transform, 60f);
            body.LeftHand = Limb("LeftHand", root.transform, 60f);
            body.RightLeg = Limb("RightLeg", root.transform, 30f);
            body.LeftLeg = Limb("LeftLeg", root.transform, 30f);
            body.Horn = Make.Renderer("Horn", head.transform).transform;
            body.Hat = Make.Renderer("Hat", head.transform);
            body.Glasses = Make.Renderer("Glasses", head.transform);
            body.FaceItem = Make.Renderer("FaceItem", head.transform);
            body.EarringLeft = Make.Renderer("EarringLeft", head.transform);
            body.EarringRight = Make.Renderer("EarringRight", head.transform);
            body.CutieMark = Make.Renderer("CutieMark", torso.transform);
            body.NeckItem = Make.Renderer("NeckItem", torso.transform);
            body.ChestItemBody = Make.Renderer("ChestItemBody", torso.transform);
            body.ChestItemLeftShoulder = Make.Renderer("ChestItemLeftShoulder", torso.transform);
            body.ChestItemRightShoulder = Make.Renderer("ChestItemRightShoulder", torso.transform);
            body.HandItemLeft = Make.Renderer("HandItemLeft", body.LeftHand.transform);
            body.HandItemRight = Make.Renderer("HandItemRight", body.RightHand.transform);
            body.LegItemLeft = Make.Renderer("LegItemLeft", body.LeftLeg.transform);
            body.LegItemRight = Make.Renderer("LegItemRight", body.RightLeg.transform);
            body.ShitPrefab = shit;
            body.Shadow = Make.Renderer("Shadow", root.transform).gameObject;
            body.SleepFX = Make.Object<ParticleSystem>("SleepFX", head.transform);
            body.StinkObject = Make.Object<Stink>("Stink", torso.transform);
            body.StinkObject.MinRate = 1f;
            body.StinkObject.MaxRate = 10f;
            // An empty eye list; the eyes are built as a separate Eyes object below.
            body.eyes = new Transform[0];

            var wings = Make.Object<Wings>("Wings", torso.transform);
            wings.gameObject.AddComponent<SpriteRenderer>().sprite = Make.Sprite("Wings");
            // The wings' Animator starts switched off.
            wings.gameObject.AddComponent<Animator>().enabled = false;
            wings.Body = body;
            // The wings follow the head's rigid body and hold a reference to the body.
            wings.Head = head.GetComponent<Rigidbody2D>();
            body.Wings = wings.transform;

            var bubbles = Make.Object<BubbleContainer>("Bubbles", torso.transform);
            bubbles.BubbleSprites = bubbles.gameObject.AddComponent<SpriteBundle>();
            bubbles.BubbleSprites.Sprites = Make.Sprites("Bubble", 3);
            // Twice BubbleSize placeholder bubbles, all inactive and tagged Bubble.
            for (int i = 0; i < 2 * BubbleContainer.BubbleSize; i++)
            {
                Make.Renderer("Bubble", bubbles.transform, false).tag = "Bubble";
            }
            body.BubbleContainer = bubbles;

            // Only the baby body gets a worn diaper; the other three ages are built without one.
            if ((Age) age == Age.Baby)
            {
                SpriteRenderer worn = Make.Renderer("Diaper", torso.transform);
                worn.gameObject.AddComponent<Rigidbody2D>();
                // A rigid body and a trigger collider, like the vomit.
                worn.gameObject.AddComponent<Collider2D>().isTrigger = true;
                var wornDiaper = worn.gameObject.AddComponent<Diaper>();
                // Marked as already on the pony, unlike the diaper toy.
                wornDiaper.OnPony = true;
                // The dirty sprite and dirty prefab are copied from the diaper toy prefab, so the
                // diaper must be built before any body.
                wornDiaper.DirtySprite = diaper.GetComponent<Diaper>().DirtySprite;
                wornDiaper.DiaperDirty = diaper.GetComponent<Diaper>().DiaperDirty;
            }

            var eyes = Make.Object<Eyes>("Eyes", head.transform);
            SpriteRenderer leftEye = Make.Renderer("LeftEye", eyes.transform);
            SpriteRenderer rightEye = Make.Renderer("RightEye", eyes.transform);
            eyes.EyeRenderers = new[] { leftEye, rightEye };
            // Each pupil is a child of its own eye renderer.
            eyes.Pupils = new[] { Make.Renderer("Pupil", leftEye.transform).transform, Make.Renderer("Pupil", rightEye.transform).transform };
            eyes.OpenSprite = Make.Sprite("EyesOpen");
            eyes.TiredSprite = Make.Sprite("EyesTired");
            eyes.CrySprite = Make.Sprite("EyesCry");
            eyes.ClosedSprite = Make.Sprite("EyesClosed");
            eyes.DeadSprite = Make.Sprite("EyesDead");
            eyes.TearsFX = Make.Object<ParticleSystem>("Tears", eyes.transform);

            var mouth = Make.Object<Mouth>("Mouth", head.transform);
            mouth.gameObject.AddComponent<SpriteRenderer>();
            mouth.gameObject.AddComponent<SoundSource>();
            mouth.GoodSprite = Make.Sprite("MouthGood");
            mouth.NormalSprite = Make.Sprite("MouthNormal");
            mouth.BadSprite = Make.Sprite("MouthBad");
            mouth.CrySprite = Make.Sprite("MouthCry");
            mouth.LaughSprite = Make.Sprite("MouthLaugh");
            mouth.FeedSprite = Make.Sprite("MouthFeed");
            mouth.VomitSprite = Make.Sprite("MouthVomit");
            mouth.SleepSprite = Make.Sprite("MouthSleep");
            mouth.DeadSprite = Make.Sprite("MouthDead");
            mouth.LaughSounds = Make.Sounds(mouth.gameObject, "Laugh", 2);
            mouth.CrySounds = Make.Sounds(mouth.gameObject, "Cry", 2);
            mouth.FeedSounds = Make.Sounds(mouth.gameObject, "Feed", 2);
            // Laugh, cry and feed have two clips each; vomit, poop and death have one.
            mouth.VomitSounds = Make.Sounds(mouth.gameObject, "Vomit", 1);
            mouth.PoopSounds = Make.Sounds(mouth.gameObject, "Poop", 1);
            mouth.DeathSounds = Make.Sounds(mouth.gameObject, "Death", 1);
            // The mouth is given the shared vomit prefab built earlier in Build.
            mouth.VomitPrefab = vomit;

            SpriteRenderer hairFront = Make.Renderer("HairFront", head.transform);
            SpriteRenderer hairBack = Make.Renderer("HairBack", head.transform);
            // The body colour bundle covers the torso, the head and the Sprite child of each of
            // the four limbs.
            root.AddComponent<ColorizableBodySpriteBundle>().SpriteRenderers = new[]
            {
                torsoSprite, head.GetComponent<SpriteRenderer>(),
                body.RightHand.transform.Find("Sprite").GetComponent<SpriteRenderer>(),
                body.LeftHand.transform.Find("Sprite").GetComponent<SpriteRenderer>(),
                body.RightLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>(),
                body.LeftLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>(),
            };
            // Eyes and hair are coloured through their own bundles, two renderers each.
            root.AddComponent<ColorizableEyesSpriteBundle>().SpriteRenderers = new[] { leftEye, rightEye };
            root.AddComponent<ColorizableHairSpriteBundle>().SpriteRenderers = new[] { hairFront, hairBack };
            root.AddComponent<BodyBreathAnim>();
            root.AddComponent<PonyCrawlAnim>();
            root.AddComponent<PonyCrawlToTarget>();
            return root;
        }

        private static GameObject BuildCoin()
        {
            var coin = Make.Renderer("Coin", null).gameObject.AddComponent<Coin>();
            // The smooth mover takes a one-second smoothing time.
            coin.gameObject.AddComponent<SmoothMover>().SmoothTime = 1f;
            // The coin's Animator stays on, so its events below wait only their own times.
            coin.gameObject.AddComponent<Animator>();
            coin.EnableSoundSource = Make.Sound("CoinSound", coin.transform);
            coin.Value = 1;
            coin.TakeOffSpeed = 0.05f;
            // Two turns per coin; the loop below reads this value.
            coin.RotationNumber = 2;
            // The spin clip (0.4 s, looping) ends each turn with its OnRotationHappened event.
            for (int turn = 1; turn <= coin.RotationNumber; turn++)
            {
                var turnEnd = coin.gameObject.AddComponent<AnimationEvent>();
                turnEnd.Method = "OnRotationHappened";
                // One event per turn at 0.4 seconds times the turn number: with two turns,
                // OnRotationHappened is sent at 0.4 and 0.8 seconds after enabling.
                turnEnd.Time = 0.4f * turn;
            }
            return coin.gameObject;
        }

        private static GameObject BuildPhraseButton()
        {
            var button = Make.Image("PhraseButton", null).gameObject.AddComponent<Button>();
            // The label is a plain Text child named Text.
            Make.Text("Text", button.transform);
            button.gameObject.AddComponent<PlayerPhraseButtonUI>();
            return button.gameObject;
        }

        /// <summary>
        /// A portrait is a toggle; its ActiveImage shows while it is on (the toggle's stored call).
        /// </summary>
        private static GameObject BuildPortrait()
        {
            Image root = Make.Image("PonyPortrait", null);
            var toggle = root.gameObject.AddComponent<Toggle>();
            var portrait = root.gameObject.AddComponent<PonyPortrait>();
            // A plain button named Selected sits under the portrait.
            Make.Button("Selected", root.transform);
            portrait.ActiveImage = Make.Image("ActiveImage", root.transform);
            // The active image starts hidden, matching a toggle that starts off.
            portrait.ActiveImage.enabled = false;
            // The listener is the enabled setter bound to the image, through Make.Call, so
            // toggling sets the image's enabled to the toggle's value.
            toggle.onValueChanged.AddListener(Make.Call<bool>(portrait.ActiveImage, "enabled"));
            portrait.Head = Make.Image("Head", root.transform);
            portrait.Hair = Make.Image("Hair", root.transform);
            portrait.DeathFace = PortraitFace("DeathFace", root.transform);
            portrait.CryFace = PortraitFace("CryFace", root.transform);
            portrait.SadFace = PortraitFace("SadFace", root.transform);
            portrait.PokerFace = PortraitFace("PokerFace", root.transform);
            portrait.SmileFace = PortraitFace("SmileFace", root.transform);
            portrait.HappyFace = PortraitFace("HappyFace", root.transform);
            GameObject subbuttons = Make.Object("Subbuttons", root.transform);
            // The sub-buttons share one object driven by a lerper starting at 0.
            portrait.SubbuttonsLerper = Make.Lerper(subbuttons);
            portrait.EditPonyButton = Make.Button("EditPonyButton", subbuttons.transform);
            portrait.OpenPonyDialogToggle = Make.Toggle("OpenPonyDialogToggle", subbuttons.transform);
            // The rip and resurrect buttons start inactive; edit and dialog controls start active.
            portrait.RipPonyButton = Make.Button("RipPonyButton", subbuttons.transform, null, false);
            portrait.RessurectPonyButton = Make.Button("RessurectPonyButton", subbuttons.transform, null, false);
            portrait.Arrow = Make.Image("Arrow", root.transform).gameObject;
            // The arrow sits 80 units to the right of the portrait's centre.
            portrait.Arrow.transform.localPosition = new Vector3(80f, 0f, 0f);
            portrait.PonyLocationImage = Make.Image("PonyLocationImage", root.transform);
            portrait.PonyLocationImage.enabled = false;
            // A single location icon, for HomeScene.
            portrait.LocationIcons = new[]
            {
                new PonyPortrait.LocationIcon { LocationName = "HomeScene", Icon = Make.Sprite("HomeIcon") },
            };
            return root.gameObject;
        }

        private static GameObject PortraitFace(string name, Transform parent)
        {
            // Each face starts inactive and holds an Eyes image.
            GameObject face = Make.Object(name, parent, false);
            Make.Image("Eyes", face.transform);
            return face;
        }

        private static GameObject BuildMinigameCell()
        {
            var cell = Make.Image("MinigameCell", null).gameObject.AddComponent<MinigameCell>();
            cell.Title = Make.Text("Title", cell.transform);
            cell.Icon = Make.Image("Icon", cell.transform);
            cell.OpenMinigameButton = Make.Button("OpenMinigameButton", cell.transform);
            // The new-game marker starts inactive.
            cell.NewIcon = Make.Image("NewIcon", cell.transform, false);
            return cell.gameObject;
        }

        /// <summary>FaceSprites: face, horn (1) and cheeks (2), as PaintingFace reads them.</summary>
        private static GameObject BuildFace()
        {
            GameObject root = Make.Object("PaintingFace");
            root.AddComponent<Collider2D>();
            var face = root.AddComponent<PaintingFace>();
            // The face's appearing Animator stays on.
            face.FaceAppearingAnimator = root.AddComponent<Animator>();
            face.ScaleOnPressLerper = Make.Lerper(root);
            face.FaceSprites = new[]
            {
                Make.Renderer("Face", root.transform), Make.Renderer("Horn", root.transform), Make.Renderer("Cheeks", root.transform, false),
            };
            face.EyeSprite = Make.Renderer("Eye", root.transform);
            face.HairSprite = Make.Renderer("Hair", root.transform);
            face.EyeLidsBundle = root.AddComponent<SpriteBundle>();
            face.EyeLidsBundle.Sprites = Make.Sprites("EyeLid", 2);
            return root;
        }

        private static GameObject BuildSplash()
        {
            SpriteRenderer renderer = Make.Renderer("Splash", null);
            var colorLerp = renderer.gameObject.AddComponent<SpriteColorLerp>();
            colorLerp.SpriteRenderer = renderer;
            Lerper lerper = Make.Lerper(renderer.gameObject);
            // The colour lerp is registered with the lerper, which drives it when the splash
            // appears.
            lerper.Lerps.Add(colorLerp);
            var splash = renderer.gameObject.AddComponent<Splash>();
            splash.AppearingLerper = lerper;
            splash.ColorLerp = colorLerp;
            splash.PluhSound = Make.Sound("Pluh", renderer.transform);
            return renderer.gameObject;
        }

        /// <summary>
        /// A room element is coloured and patterned after a click on it (its stored select call).
        /// </summary>
        public static T RoomElement<T>(string name, Transform parent, bool withRenderer = true) where T : RoomElement
        {
            // With withRenderer false the element has no sprite of its own; the back wall uses
            // this and draws through its meshes.
            GameObject gameObject = withRenderer ? Make.Renderer(name, parent).gameObject : Make.Object(name, parent);
            var element = gameObject.AddComponent<T>();
            // Selecting the element starts its colour change.
            gameObject.AddComponent<SelectableObjectEvent>().OnSelectEvent.AddListener(element.BeginColorChange);
            return element;
        }

        /// <summary>
        /// A back wall has one mesh for each window layout, named by which slots hold a window; its
        /// slots stand 10 apart.
        /// </summary>
        public static BackWall Wall(Transform parent)
        {
            // Built without a renderer, since its look comes from the layout meshes below.
            var wall = RoomElement<BackWall>("BackWall", parent, false);
            GameObject meshes = Make.Object("Meshes", wall.transform);
            // Eight names, one for each combination of three digits, one digit per slot.
            foreach (string layout in new[] { "000", "001", "010", "011", "100", "101", "110", "111" })
            {
                // Every layout mesh starts inactive with a white begin colour.
                Make.Object<SpriteMeshRenderer>(layout, meshes.transform, false).BeginColor = Color.white;
            }
            var positions = new[] { WindowSlot.WindowPositions.Left, WindowSlot.WindowPositions.Center, WindowSlot.WindowPositions.Right };
            for (int i = 0; i < positions.Length; i++)
            {
                var slot = Make.Object<WindowSlot>("WindowSlot" + positions[i], wall.transform);
                // Slots sit at x = -10, 0 and 10 for left, centre and right, 2 units up; the
                // window's step of 10 moves it one slot at a time.
                slot.transform.localPosition = new Vector3(10f * (i - 1), 2f, 0f);
                // Each slot is a 4 by 4 box, matching the 4-unit width of the window piece.
                slot.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
                slot.BackWall = wall;
                slot.WindowPosition = positions[i];
            }
            return wall;
        }

        /// <summary>The wall between two rooms, or an end wall: Body/Back faces the left room, Body/Front the right.</summary>
        public static GameObject SideWall(string name, Transform parent)
        {
            GameObject wall = Make.Object(name, parent);
            GameObject body = Make.Object("Body", wall.transform);
            // The 2D collider is on Body, not on the wall's root.
            body.AddComponent<Collider2D>();
            Make.Renderer("Back", body.transform);
            Make.Renderer("Front", body.transform);
            return wall;
        }
    }
}
