/*
 * Checks care through one scripted game per test, each begun with Home, which plays into the house
 * with a single new pony kept in the pony field. Helpers act as the player: PointAt moves the
 * mouse to a world point, Place takes an item from the inventory window and holds it under the
 * pointer, Grab picks up one already in the room, and Release lets the button go. Contacts arrive
 * by SendMessage to handlers such as OnTriggerEnter2D, time moves through Engine.Step for a frame
 * or Host.Run for seconds, and assertions read the pony's stats, live objects and SavedItems.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ItemsWindows;
using Example;
using Example.Scenes;
using Ponies;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Save.Data.PlayItemsData;

namespace Tests
{
    /// <summary>
    /// Caring with items: food, poop, hygiene and diaper, soap and brush, toys, the pacifier, the
    /// fireplace, and items going in and out of the inventory.
    /// </summary>
    public class CareTests : ShopTest
    {
        /// <summary>
        /// Set by Home and read by Touch, Bubbles, Warmth and the tests; it stays null until Home
        /// runs.
        /// </summary>
        private Pony pony;

        /// <summary>
        /// Plays into the house with a new pony; its age is set on the creation preview (as the
        /// editor sets a scene pony's data) when a job needs a baby, the one that wears a diaper.
        /// </summary>
        private void Home(Age age = Age.Child)
        {
            // The age has to be on the creation preview before CreatePony runs, and one frame is
            // stepped before Single looks for the pony, which throws if there is none or more than
            // one.
            Host.Play();
            PonyCreationScene.Manager.ponyToCreate.ponyData.age = age;
            Host.CreatePony();
            Engine.Step(Host.FrameTime);
            pony = PoniesManager.Instance.Ponies.Single();
        }

        private static List<PlayItemData> SavedItems
        {
            // The saved entries under HomeScene.Name; tests compare their names to check what
            // would be kept across a relaunch.
            get { return Game.PlayItemsData.PlayItemsDict[HomeScene.Name]; }
        }

        private static void PointAt(Vector3 world)
        {
            // The world point is projected through the main camera to the screen position the game
            // reads as the mouse.
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        }

        /// <summary>
        /// The player owns one more of the item (unless bought), opens the inventory, pages to it and
        /// holds Place: the item is made under the pointer and held.
        /// </summary>
        private static T Place<T>(string name, bool bought = false) where T : PlayItem
        {
            // With bought set the inventory is left as it is, so the item placed must come from an
            // earlier purchase.
            if (!bought)
            {
                Inventory.Instance.AddObject(Prefabs.PlayItems.First(d => d.name == name));
            }
            Host.Click(Inventory.Instance.OpenInventoryButton);
            PlayItemsWindow window = PlayItemsWindow.Instance;
            // Pages one item at a time; the window must list an item with this name, or the loop
            // keeps clicking Next.
            while (window.ItemDescriptions[window.CurrentObjectIndex].name != name)
            {
                Host.Click(window.NextObjectButton);
            }
            // The button stays held, so the new item remains in hand until Release or a test lets
            // it go.
            Input.SetMouseButton(0, true);
            window.PlaceButton.OnPointerDown(null);
            Engine.Step(Host.FrameTime);
            // When several items share the name, the last one FindObjectsOfType returns is taken.
            return Object.FindObjectsOfType<T>().Last(i => i.Name == name);
        }

        private static void Release()
        {
            Input.SetMouseButton(0, false);
            Engine.Step(Host.FrameTime);
        }

        /// <summary>What the engine sends when the item's trigger meets the pony's body.</summary>
        private void Touch(Component item)
        {
            // The pony's body collider is handed over directly, so the contact needs no physics
            // step.
            item.gameObject.SendMessage("OnTriggerEnter2D", pony.body.GetComponent<Collider2D>());
        }

        private static string Sprite(Component item)
        {
            // Food tests read bites from this name: Apple0 with no bite taken, Apple1 after one.
            return item.GetComponent<SpriteRenderer>().sprite.name;
        }

        // 1. Feed

        [Fact]
        public void FoodHeldOnThePonyIsEatenOneBiteASecond()
        {
            Home();
            // Satiety 3 leaves room to eat: after 1.6 s it is expected at 5 with the apple on
            // Apple1 and toughness 1 saved, and after 2 s more at 9, with the apple gone from the
            // scene and the save and no vomit made.
            pony.SetProperty(pony.ponyData.Satiety, 3);
            PointAt(pony.MouthPosition);
            Food apple = Place<Food>("Apple");
            Touch(apple);

            Host.Run(1.6f);
            Assert.Equal(5, pony.ponyData.Satiety.CurrentValue);
            Assert.Equal("Apple1", Sprite(apple));
            Assert.Equal(1, SavedItems.OfType<FoodData>().Single().Toughness);

            Host.Run(2f);
            Assert.Equal(9, pony.ponyData.Satiety.CurrentValue);
            Assert.True(apple == null);
            Assert.Empty(SavedItems);
            Assert.Empty(Object.FindObjectsOfType<Vomit>());
        }

        [Fact]
        public void HungryPonyCrawlsToLooseFoodAndEatsIt()
        {
            Home();
            pony.SetProperty(pony.ponyData.Satiety, 4);
            // The carrot lies 8 units to the right and the apple 3, each followed by 6 s, after
            // which the pony must be moving right.
            PointAt(pony.Position + new Vector3(8f, 0f, 0f));
            Food carrot = Place<Food>("Carrot");
            Release();
            Host.Run(6f);
            PointAt(pony.Position + new Vector3(3f, 0f, 0f));
            Food apple = Place<Food>("Apple");
            Release();
            Host.Run(6f);
            Assert.True(pony.body.GetComponent<Rigidbody2D>().velocity.x > 0f);

            // After the carrot's contact its collider must still be solid, while the apple's
            // contact starts eating: in 0.5 s satiety goes from 4 to 6 and the apple ends less
            // than half its distance from the mouth.
            carrot.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(pony.body.GetComponent<Collider2D>(), Vector2.zero));
            Assert.False(carrot.GetComponent<Collider2D>().isTrigger);
            apple.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(pony.body.GetComponent<Collider2D>(), Vector2.zero));
            float distance = (apple.transform.position - pony.MouthPosition).magnitude;
            Host.Run(0.5f);
            Assert.Equal(6, pony.ponyData.Satiety.CurrentValue);
            Assert.True((apple.transform.position - pony.MouthPosition).magnitude < distance / 2);
        }

        [Fact]
        public void BitesLeftAreSavedAndRestored()
        {
            Home();
            pony.SetProperty(pony.ponyData.Satiety, 3);
            PointAt(pony.MouthPosition);
            Food apple = Place<Food>("Apple");
            Touch(apple);
            // One bite in 1.6 s, then Relaunch; the restored apple must still show Apple1 and not
            // be full, so the bites left survive saving.
            Host.Run(1.6f);
            Release();

            Relaunch();
            Food restored = Object.FindObjectsOfType<Food>().Single();
            Assert.Equal("Apple1", Sprite(restored));
            Assert.False(restored.IsFull);
        }

        [Fact]
        public void FullPonyVomitsAndThePuddleStaysAsAnItem()
        {
            Home();
            // Satiety is left as Home made it; after one bite it is expected at 10 and hygiene at
            // 7, with a single Vomit object made.
            PointAt(pony.MouthPosition);
            Food apple = Place<Food>("Apple");
            Touch(apple);
            Host.Run(1.6f);
            Assert.Equal(10, pony.ponyData.Satiety.CurrentValue);
            Assert.Equal(7, pony.ponyData.Hygiene.CurrentValue);

            Vomit vomit = Object.FindObjectsOfType<Vomit>().Single();
            GameObject leftWall = HomeScene.Rooms.StartCentralRoom.BackWall.LeftWall;
            // The vomit meets the left wall's Body collider; 0.6 s later it is gone and a
            // VomitPuddle item lies there, turned 180 degrees about z (checked to one decimal) and
            // saved.
            vomit.gameObject.SendMessage("OnTriggerEnter2D", leftWall.transform.Find("Body").GetComponent<Collider2D>());
            Host.Run(0.6f);
            Assert.True(vomit == null);
            PlayItem puddle = Object.FindObjectsOfType<PlayItem>().Single(i => i.Name == "VomitPuddle");
            Assert.Equal(180f, puddle.transform.eulerAngles.z, 1);
            Assert.Single(SavedItems, i => i.Name == "VomitPuddle");
        }

        [Fact]
        public void TabletFromThePotionStoreHealsASickPony()
        {
            Home();
            // Health and hygiene each drop by 7, and half a second is run before IsSick is
            // checked.
            pony.AddProperty(pony.ponyData.Health, -7);
            pony.AddProperty(pony.ponyData.Hygiene, -7);
            Host.Run(0.5f);
            Assert.True(pony.ponyData.IsSick);
            Earn(20);
            Host.Click(HomeScene.PotionStoreButton);
            PlayItemsWindow store = PlayItemsWindow.Instance;
            // The store must open on the tablet; after buying, coins are expected at 0 and one
            // tablet owned.
            Assert.Equal("Tablet", store.ItemDescriptions[store.CurrentObjectIndex].name);
            Host.Click(store.BuyButton);
            Assert.Equal((0, 1), (Coins, Owned("Tablet")));

            PointAt(pony.MouthPosition);
            // bought is true, so the tablet placed is the one just paid for and no extra copy is
            // added.
            Touch(Place<Food>("Tablet", true));
            Host.Run(1.6f);
            Assert.Equal(4, pony.ponyData.Health.CurrentValue);
        }

        [Fact]
        public void IdlePonysEyesFollowTheHeldFood()
        {
            Home();
            Transform pupil = pony.eyes.Pupils[0];
            PointAt(pony.Position + new Vector3(4f, 0f, 0f));
            Food apple = Place<Food>("Apple");
            Release();
            // The apple is picked up again so it is held while the eyes are checked; pointing 4
            // units left of the eye and running 0.2 s must turn the pupil that way.
            Grab(apple);
            Assert.True(pupil.position.x > pupil.parent.position.x);
            PointAt(pupil.parent.position + new Vector3(-4f, 0f, 0f));
            Host.Run(0.2f);
            Assert.True(pupil.position.x < pupil.parent.position.x);
        }

        [Fact]
        public void FoodOnASleepingPonyIsNotEaten()
        {
            Home();
            pony.SetProperty(pony.ponyData.Satiety, 3);
            pony.SetProperty(pony.ponyData.Rest, 5);
            // Rest 5 lets SleepRequest succeed; asserting its result keeps the test from passing
            // with an awake pony.
            Assert.True(pony.SleepRequest());
            PointAt(pony.MouthPosition);
            Food apple = Place<Food>("Apple");
            Touch(apple);
            Host.Run(3f);
            // After 3 s satiety is still 3 and the apple still shows Apple0, so no bite was taken.
            Assert.Equal(3, pony.ponyData.Satiety.CurrentValue);
            Assert.Equal("Apple0", Sprite(apple));
        }
    
        // 2. Poop and clean-up

        private static void Grab(Component item)
        {
            // Counterpart of Place for an item already in the room: the button is held,
            // OnMouseDown is sent, and one frame runs with the button down.
            Input.SetMouseButton(0, true);
            item.gameObject.SendMessage("OnMouseDown");
            Engine.Step(Host.FrameTime);
        }

        [Fact]
        public void LowToiletMakesThePonyPoopAndTheToiletTakesThePoop()
        {
            Home();
            // Toilet 4 must make the pony poop at once: one Shit object and a matching saved
            // entry, before any time is run.
            pony.SetProperty(pony.ponyData.Toilet, 4);
            Shit shit = Object.FindObjectsOfType<Shit>().Single();
            Assert.Equal(new[] { "Shit" }, SavedItems.Select(i => i.Name));

            Grab(shit);
            PointAt(HomeScene.Toilet.transform.position);
            Host.Run(0.2f);
            // The toilet is met while the poop is still held; it must survive until Release and
            // only then be destroyed and dropped from the save.
            shit.gameObject.SendMessage("OnTriggerEnter2D", HomeScene.Toilet);
            Assert.True(shit != null);
            Release();
            Assert.True(shit == null);
            Assert.Empty(SavedItems);
        }

        [Fact]
        public void PoopKnockedAgainstThePonyDirtiesIt()
        {
            Home();
            pony.SetProperty(pony.ponyData.Toilet, 4);
            Shit shit = Object.FindObjectsOfType<Shit>().Single();
            Grab(shit);
            // Touch and then eight rubs knock the held poop against the pony; hygiene must fall
            // below 7 and the poop's sound is the Shit clip.
            Touch(shit);
            for (int i = 0; i < 8; i++)
            {
                Rub(shit);
            }
            Assert.True(pony.ponyData.Hygiene.CurrentValue < 7);
            Assert.Equal("Shit", shit.GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void PoopCarriedPastTheToiletStaysUntilItFallsIn()
        {
            Home();
            pony.SetProperty(pony.ponyData.Toilet, 4);
            Shit shit = Object.FindObjectsOfType<Shit>().Single();
            Grab(shit);
            // Entering and leaving the toilet while held means nothing is thrown away on Release;
            // a later entry while loose destroys it within one frame.
            shit.gameObject.SendMessage("OnTriggerEnter2D", HomeScene.Toilet);
            shit.gameObject.SendMessage("OnTriggerExit2D", HomeScene.Toilet);
            Release();
            Assert.True(shit != null);
            Assert.Single(SavedItems);

            shit.gameObject.SendMessage("OnTriggerEnter2D", HomeScene.Toilet);
            Engine.Step(Host.FrameTime);
            Assert.True(shit == null);
            Assert.Empty(SavedItems);
        }

        // 3. Hygiene, stink and diaper

        [Theory]
        [InlineData(7, 0f)]
        [InlineData(6, 0.1f)]
        [InlineData(5, 0.4f)]
        [InlineData(3, 0.7f)]
        [InlineData(1, 1f)]
        public void StinkGrowsAsHygieneFallsAndTheDiaperGetsDirty(int hygiene, float stink)
        {
            // Cases pair hygiene with the expected stink: 7 gives 0, 6 gives 0.1, 5 gives 0.4, 3
            // gives 0.7 and 1 gives 1; the particles play and the worn diaper is dirty exactly
            // when stink is above 0, which needs a baby.
            Home(Age.Baby);
            pony.SetProperty(pony.ponyData.Hygiene, hygiene);
            Assert.Equal(stink, pony.body.StinkObject.Lerp);
            Assert.Equal(stink > 0f, pony.body.StinkObject.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(stink > 0f, pony.body.Torso.GetComponentInChildren<Diaper>().IsDirty);
        }

        [Fact]
        public void CleanDiaperOnADirtyBabyRaisesHygieneAndLeavesTheDirtyOne()
        {
            Home(Age.Baby);
            // Hygiene 5 makes the baby dirty; the new diaper brings hygiene to 10, is the one now
            // worn and clean, and the old one becomes a DirtyDiaper item, the only item saved.
            pony.SetProperty(pony.ponyData.Hygiene, 5);
            PointAt(pony.Position);
            Diaper diaper = Place<Diaper>("Diaper");
            Touch(diaper);
            Release();
            Assert.Equal(10, pony.ponyData.Hygiene.CurrentValue);
            Diaper worn = pony.body.Torso.GetComponentInChildren<Diaper>();
            Assert.Same(diaper, worn);
            Assert.False(worn.IsDirty);
            Assert.Single(Object.FindObjectsOfType<PlayItem>(), i => i.Name == "DirtyDiaper");
            Assert.Equal(new[] { "DirtyDiaper" }, SavedItems.Select(i => i.Name));
        }

        [Fact]
        public void DirtyDiaperAndPuddleLetGoOverTheBinAreThrownAway()
        {
            Home();
            PointAt(HomeScene.Trash.transform.position);
            // Each item is added by Place and held over the bin; meeting the bin while held keeps
            // it, letting go destroys it, and it does not return to the inventory, so none are
            // owned afterwards.
            foreach (string name in new[] { "DirtyDiaper", "VomitPuddle" })
            {
                PlayItem item = Place<PlayItem>(name);
                item.gameObject.SendMessage("OnTriggerEnter2D", HomeScene.Trash);
                Assert.True(item != null);
                Release();
                Assert.True(item == null);
                Assert.Equal(0, Owned(name));
            }
            Assert.Empty(SavedItems);
        }

        [Fact]
        public void DiaperOfferedToACleanBabyIsPushedAside()
        {
            // The baby is clean, so on Release the offered diaper must move 1 unit left (to three
            // decimals), hygiene stays 10, the worn diaper stays the old one, and the new one is
            // saved as a loose item.
            Home(Age.Baby);
            PointAt(pony.Position);
            Diaper diaper = Place<Diaper>("Diaper");
            Touch(diaper);
            float x = diaper.transform.position.x;
            Release();
            Assert.Equal(x - 1f, diaper.transform.position.x, 3);
            Assert.Equal(10, pony.ponyData.Hygiene.CurrentValue);
            Assert.NotSame(diaper, pony.body.Torso.GetComponentInChildren<Diaper>());
            Assert.Equal(new[] { "Diaper" }, SavedItems.Select(i => i.Name));
        }

        // 4. Wash and brush

        /// <summary>The held item is moved hard against the pony once, as physics reports its speed.</summary>
        private static void Rub(Component item)
        {
            var body = item.GetComponent<Rigidbody2D>();
            // 30 units a second to the right for one frame gives the speed the game reads as a
            // hard rub; zeroing it afterwards means only that frame moves fast, and 0.55 s runs
            // before the next rub.
            body.velocity = new Vector2(30f, 0f);
            Engine.Step(Host.FrameTime);
            body.velocity = Vector2.zero;
            Host.Run(0.55f);
        }

        private int Bubbles
        {
            // Counts only bubbles whose object is active.
            get { return pony.BubbleContainer.Bubbles.Count(b => b.gameObject.activeSelf); }
        }

        [Fact]
        public void SoapRubbedOnThePonyAddsBubblesAndWearsAway()
        {
            Home();
            PointAt(pony.Position);
            Soap soap = Place<Soap>("Soap");
            Touch(soap);
            Vector3 scale = soap.transform.localScale;
            // One rub must add 2 bubbles, take the saved toughness to 3 and scale the soap's x by
            // 0.925; three more fill the bubbles to the maximum and use the soap up, removing it
            // from the save, with the game still in Play.
            Rub(soap);
            Assert.Equal(2, Bubbles);
            Assert.Equal(3, ((FoodData) SavedItems.Single()).Toughness);
            Assert.Equal(scale.x * 0.925f, soap.transform.localScale.x, 3);

            Rub(soap);
            Rub(soap);
            Rub(soap);
            Assert.True(pony.BubbleContainer.IsSoapedMax);
            Assert.True(soap == null);
            Assert.Empty(SavedItems);
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);
        }

        [Fact]
        public void BrushingRaisesHygieneAndWipesOneBubbleStackEachTime()
        {
            Home();
            pony.SetProperty(pony.ponyData.Hygiene, 2);
            // Two Inc calls put bubbles on the pony before brushing.
            pony.BubbleContainer.Inc();
            pony.BubbleContainer.Inc();
            PointAt(pony.Position);
            Brush brush = Place<Brush>("Brush");
            Touch(brush);
            for (int i = 0; i < 10; i++)
            {
                Rub(brush);
                // Checked after every rub: 2 bubbles for each hygiene point below 4, so hygiene 2
                // shows 4, hygiene 3 shows 2, and 4 or more shows none.
                Assert.Equal(2 * System.Math.Max(0, 4 - pony.ponyData.Hygiene.CurrentValue), Bubbles);
            }
            Assert.True(pony.ponyData.Hygiene.CurrentValue > 4);
            Assert.False(pony.BubbleContainer.IsSoaped);
        }

        [Fact]
        public void SoapOnAFullySoapedPonyIsNotUsedUp()
        {
            Home();
            // Inc is called BubbleSize times so the pony starts fully soaped.
            for (int i = 0; i < BubbleContainer.BubbleSize; i++)
            {
                pony.BubbleContainer.Inc();
            }
            PointAt(pony.Position);
            Soap soap = Place<Soap>("Soap");
            Touch(soap);
            Vector3 scale = soap.transform.localScale;
            Rub(soap);
            // Assert.Equal compares with Equals, so the scale must be exactly unchanged, and the
            // saved toughness must still equal BubbleSize.
            Assert.Equal(scale, soap.transform.localScale);
            Assert.Equal(BubbleContainer.BubbleSize, ((FoodData) SavedItems.Single()).Toughness);
        }

        // 5. Toys

        private void Hit(Component toy, Component other)
        {
            // OnCollisionEnter2D goes straight to the toy, so each call counts as a new hit
            // without any physics step.
            toy.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>(), new Vector2(0f, 20f)));
        }

        [Fact]
        public void BallHittingThePonyRaisesFun()
        {
            Home();
            pony.SetProperty(pony.ponyData.Fun, 3);
            PointAt(pony.Position + new Vector3(3f, 0f, 0f));
            Ball ball = Place<Ball>("Ball");
            Release();
            // Thirty hits are sent with no time run between them; fun only has to rise above 3.
            for (int i = 0; i < 30; i++)
            {
                Hit(ball, pony.body);
            }
            Assert.True(pony.ponyData.Fun.CurrentValue > 3);
        }

        [Theory]
        [InlineData("Beanbag")]
        [InlineData("ValentineFlowers")]
        public void ToyKnockedAgainstThePonyRaisesFunWithItsSound(string name)
        {
            Home();
            pony.SetProperty(pony.ponyData.Fun, 3);
            PointAt(pony.Position);
            // Each toy is rubbed 12 times; its clip must be named like the toy, and only
            // ValentineFlowers must have a playing particle system, a missing one counting as not
            // playing through ?. and == true.
            Toy toy = Place<Toy>(name);
            Touch(toy);
            for (int i = 0; i < 12; i++)
            {
                Rub(toy);
            }
            Assert.True(pony.ponyData.Fun.CurrentValue > 3);
            Assert.Equal(name, toy.GetComponent<AudioSource>().clip.name);
            Assert.Equal(name == "ValentineFlowers", toy.GetComponentInChildren<ParticleSystem>()?.isPlaying == true);
        }

        [Fact]
        public void SpinnerHitSpinsItsBladesWhichSlowDown()
        {
            Home();
            PointAt(pony.Position + new Vector3(3f, 0f, 0f));
            Spinner spinner = Place<Spinner>("Spinner");
            Release();
            Hit(spinner, pony.body);
            // The speed right after the hit must be above 0; after 0.5 s the blades must have
            // turned, compared with Equals, and the absolute speed must have fallen.
            float speed = System.Math.Abs(spinner.rotationCurrSpeed);
            Quaternion blades = spinner.rotatedPart.rotation;
            Host.Run(0.5f);
            Assert.True(speed > 0f);
            Assert.NotEqual(blades, spinner.rotatedPart.rotation);
            Assert.True(System.Math.Abs(spinner.rotationCurrSpeed) < speed);
        }

        [Fact]
        public void BoredPonyPlaysWithABallBesideIt()
        {
            Home();
            pony.SetProperty(pony.ponyData.Fun, 2);
            // The ball lies 2 units right of the body and is left for 60 s; fun must rise from 2
            // and the ball must be rolling right.
            PointAt(pony.body.transform.position + new Vector3(2f, 0f, 0f));
            Ball ball = Place<Ball>("Ball");
            Release();
            Host.Run(60f);
            Assert.True(pony.ponyData.Fun.CurrentValue > 2);
            Assert.True(ball.rig.velocity.x > 0f);
        }

        [Fact]
        public void BallHittingAWallGivesNoFun()
        {
            Home();
            pony.SetProperty(pony.ponyData.Fun, 3);
            PointAt(pony.Position + new Vector3(3f, 0f, 0f));
            Ball ball = Place<Ball>("Ball");
            Release();
            GameObject wall = HomeScene.Rooms.StartCentralRoom.BackWall.LeftWall;
            // Each loop hits the left wall's Body and the toilet, 40 hits in all, and fun must
            // stay exactly 3.
            for (int i = 0; i < 20; i++)
            {
                Hit(ball, wall.transform.Find("Body"));
                Hit(ball, HomeScene.Toilet);
            }
            Assert.Equal(3, pony.ponyData.Fun.CurrentValue);
        }

        // 6. Pacifier

        [Fact]
        public void PacifierInTheMouthKeepsTheMoodGoodUntilTakenAway()
        {
            Home();
            // Fun 0 and satiety 1 keep the mood from Good; the mood is kept to check it returns
            // once the pacifier is taken.
            pony.SetProperty(pony.ponyData.Fun, 0);
            pony.SetProperty(pony.ponyData.Satiety, 1);
            Mood mood = pony.ponyData.mood;
            Assert.NotEqual(Mood.Good, mood);
            PointAt(pony.MouthPosition + new Vector3(0.5f, 0f, 0f));
            Nipple nipple = Place<Nipple>("Nipple");
            Touch(nipple);
            Release();
            Assert.Equal(Mood.Good, pony.ponyData.mood);
            Assert.True(pony.Sucking);
            Assert.False(pony.DragEnabled);
            // The Vector2 casts compare only x and y, exactly, so depth does not matter.
            Assert.Equal((Vector2) pony.MouthPosition, (Vector2) nipple.transform.position);

            // A fun change must drop the mood from Good at once, and 1.1 s later the pacifier must
            // have made it Good again.
            pony.AddProperty(pony.ponyData.Fun, 1);
            Assert.NotEqual(Mood.Good, pony.ponyData.mood);
            Host.Run(1.1f);
            Assert.Equal(Mood.Good, pony.ponyData.mood);

            // Taking the pacifier away must stop sucking, allow dragging again and bring back the
            // mood kept at the start.
            Grab(nipple);
            Assert.False(pony.Sucking);
            Assert.True(pony.DragEnabled);
            Assert.Equal(mood, pony.ponyData.mood);
        }

        [Fact]
        public void PacifierGivenToASleepingPonyStaysOutOfItsMouth()
        {
            Home();
            // Rest 5 lets the pony sleep; 1.1 s after the pacifier is released at its mouth the
            // pony must not be sucking and the pacifier's collider must be solid, not a trigger.
            pony.SetProperty(pony.ponyData.Rest, 5);
            pony.SleepRequest();
            PointAt(pony.MouthPosition + new Vector3(0.5f, 0f, 0f));
            Nipple nipple = Place<Nipple>("Nipple");
            Touch(nipple);
            Release();
            Host.Run(1.1f);
            Assert.False(pony.Sucking);
            Assert.False(nipple.GetComponent<Collider2D>().isTrigger);
        }

        // 7. Fireplace

        private int Warmth
        {
            // Sum of fun, rest and health; with the fireplace test's 2, 2 and 4 it starts at 8.
            get { return pony.ponyData.Fun.CurrentValue + pony.ponyData.Rest.CurrentValue + pony.ponyData.Health.CurrentValue; }
        }

        [Fact]
        public void FireplaceWarmsPoniesInItsAreaWhileItBurns()
        {
            Home();
            pony.SetProperty(pony.ponyData.Fun, 2);
            pony.SetProperty(pony.ponyData.Rest, 2);
            pony.SetProperty(pony.ponyData.Health, 4);
            Fireplace fireplace = HomeScene.Fireplace;
            // One tap must light the fire: the flame object is active and both its sound and the
            // button's sound play.
            Tap(fireplace.UseButton);
            Assert.True(fireplace.IsFireOn);
            Assert.True(fireplace.Fire.activeSelf);
            Assert.True(fireplace.Fire.GetComponent<AudioSource>().isPlaying);
            Assert.True(fireplace.UseButton.GetComponent<AudioSource>().isPlaying);

            int warmth = Warmth;
            // The pony enters the fire's area by message and never leaves it, so the unchanged
            // total over the last 30 s comes from the fire being out.
            fireplace.GetComponentInChildren<FireplaceArea>().gameObject.SendMessage("OnTriggerEnter2D", pony.body.GetComponent<Collider2D>());
            Host.Run(30f);
            Assert.True(Warmth > warmth);

            Tap(fireplace.UseButton);
            Assert.False(fireplace.IsFireOn);
            Assert.False(fireplace.Fire.GetComponent<AudioSource>().isPlaying);
            warmth = Warmth;
            Host.Run(30f);
            Assert.Equal(warmth, Warmth);
        }

        [Fact]
        public void ReleaseWithoutPressIsNoClick()
        {
            Home();
            // OnMouseUpAsButton alone, with no press before it, must not light the fire.
            HomeScene.Fireplace.UseButton.gameObject.SendMessage("OnMouseUpAsButton");
            Assert.False(HomeScene.Fireplace.Fire.activeSelf);
        }

        // 8. Items in and out of the inventory

        private static void PointAtTop()
        {
            // Halfway across the screen and 95% up; 0.2 s is then run with the pointer there.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height * 0.95f, 0f);
            Host.Run(0.2f);
        }

        [Fact]
        public void PlacedItemLeavesTheInventoryAndReturnsWhenDroppedAtTheTop()
        {
            Home();
            // One ball is added here and Place adds another, so two are owned; placing one leaves
            // 1, and dropping it at the top brings it back to 2.
            Inventory.Instance.AddObject(Prefabs.PlayItems.First(d => d.name == "Ball"));
            Vector3 place = pony.Position + new Vector3(2f, 1f, 0f);
            PointAt(place);
            Ball ball = Place<Ball>("Ball");
            Assert.Equal(1, Owned("Ball"));
            Assert.Equal((Vector2) place, (Vector2) ball.transform.position);
            Assert.Equal(new[] { "Ball" }, SavedItems.Select(i => i.Name));

            PointAtTop();
            // With the held ball at the top ToInventoryUI must show; after Release it hides and
            // the ball leaves the scene and the save.
            Assert.True(ToInventoryUI.Instance.gameObject.activeSelf);
            Release();
            Assert.True(ball == null);
            Assert.Equal(2, Owned("Ball"));
            Assert.Empty(SavedItems);
            Assert.False(ToInventoryUI.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void LooseItemsAreSavedAndRestoredWithTheirState()
        {
            Home();
            PointAt(pony.Position);
            Soap soap = Place<Soap>("Soap");
            Touch(soap);
            // One rub leaves the soap at toughness 3 and x scale 0.925; the ball is dropped 3
            // units right of the pony, and after Relaunch both must come back with those values
            // and that position.
            Rub(soap);
            Release();
            Vector3 place = pony.Position + new Vector3(3f, 0f, 0f);
            PointAt(place);
            Place<Ball>("Ball");
            Release();

            Relaunch();
            Soap restored = Object.FindObjectsOfType<Soap>().Single();
            Assert.Equal(3, ((FoodData) restored.Data).Toughness);
            Assert.Equal(0.925f, restored.transform.localScale.x, 3);
            Assert.Equal((Vector2) place, (Vector2) Object.FindObjectsOfType<Ball>().Single().transform.position);
        }

        [Fact]
        public void BittenFoodIsNotTakenBackIntoTheInventory()
        {
            Home();
            pony.SetProperty(pony.ponyData.Satiety, 3);
            PointAt(pony.MouthPosition);
            Food apple = Place<Food>("Apple");
            Touch(apple);
            Host.Run(1.6f);
            // The apple leaves the pony after one bite; at the top ToInventoryUI must stay hidden,
            // and after Release the apple stays in the scene with no apples owned.
            apple.gameObject.SendMessage("OnTriggerExit2D", pony.body.GetComponent<Collider2D>());
            PointAtTop();
            Assert.False(ToInventoryUI.Instance.gameObject.activeSelf);
            Release();
            Assert.True(apple != null);
            Assert.Equal(0, Owned("Apple"));
        }

        [Fact]
        public void WithNoneLeftThereIsNothingToPlace()
        {
            Home();
            // Place adds the only ball and places it, leaving none owned, so the reopened
            // inventory must hide the Place button.
            Place<Ball>("Ball");
            Release();
            Host.Click(Inventory.Instance.OpenInventoryButton);
            Assert.False(PlayItemsWindow.Instance.PlaceButton.gameObject.activeSelf);
        }
    }
}
