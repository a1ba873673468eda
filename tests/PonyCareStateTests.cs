/*
 * Checks the pony care rules by playing the home scene with the first pony through direct property
 * changes, simulated clicks, drags and elapsed time. The rules covered are need thresholds,
 * sickness, mood, phrases, growth, death, revival and the appearance editor's prices. Kill empties
 * health through AddProperty. Revive and the burial test go through the portrait toggle and the
 * HUD buttons, and Drag and Release set the mouse state around a direct OnMouseDown. Some tests
 * change the saved pony through SaveAndRestart before acting, and the burial test writes a second
 * pony into the save and restarts.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Dragging;
using Assets.Scripts.Managers;
using Assets.Scripts.UI.Ponies;
using Example;
using Example.Scenes;
using Ponies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the pony's life rests on: need thresholds, timers, mood weights, growth order and
    /// prices, with a harmless mistake per group.
    /// </summary>
    public class PonyCareStateTests : ShopTest
    {
        private static Pony FirstPony
        {
            get { return PoniesManager.Instance.Ponies[0]; }
        }

        private static void Kill(Pony pony)
        {
            // Adding minus the current health brings it to exactly 0 whatever it was, e.g. 10 +
            // (−10) = 0; the tests then expect the pony to be in State.Death.
            pony.AddProperty(pony.ponyData.Health, -pony.ponyData.Health.CurrentValue);
        }

        private static void Revive(Pony pony)
        {
            // This opens the pony's portrait panel and waits a second before pressing resurrect,
            // then pays with rubies and gives the revival 3 s.
            Host.Click(pony.PonyPortrate.GetComponent<Toggle>());
            Host.Run(1f);
            Host.Click(pony.PonyPortrate.RessurectPonyButton);
            Host.Click(PoniesHud.Instance.RessurectPonyRubyButton.Button);
            Host.Run(3f);
        }

        private static void Drag(Pony pony)
        {
            // The mouse is held at the screen centre before OnMouseDown, so the drag starts there;
            // 0.1 s lets the drag state take hold.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.SetMouseButton(0, true);
            pony.body.Head.gameObject.SendMessage("OnMouseDown");
            Host.Run(0.1f);
        }

        private static void Release()
        {
            // Releasing the button and letting frames run is what ends the drag.
            Input.SetMouseButton(0, false);
            Host.Run(0.1f);
        }

        [Fact]
        public void APonyThatDiesAsleepIsRevivedAwakeWithItsRestAndFunFallingAgain()
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Rest, -5);
            pony.SleepRequest();
            Kill(pony);
            // The pony is killed while asleep, then revived.
            Revive(pony);

            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.False(pony.body.SleepFX.isPlaying);
            int rest = pony.ponyData.Rest.CurrentValue;
            // Fun drops to 9 after 181 s. Rest is compared against its value just after the
            // revival.
            Host.Run(181f);
            Assert.Equal(rest, pony.ponyData.Rest.CurrentValue);
            Assert.Equal(9, pony.ponyData.Fun.CurrentValue);
        }

        [Fact]
        public void AfterABurialTheOtherPonysPhrasesFollowIt()
        {
            EnterHome();
            // A second pony is added to the save in the home scene, saved and reloaded so that
            // both ponies are spawned.
            Game.PoniesData.Ponies.Add(Prefabs.NewPonyData());
            Game.PoniesData.Ponies[1].Location = HomeScene.Name;
            DataSaveManager.Instance.Save();
            Restart();
            Host.Play();
            Pony first = FirstPony;
            Pony second = PoniesManager.Instance.Ponies[1];
            // The second pony is placed 10 units to the right of the first.
            second.Position = first.Position + new Vector3(10f, 0f, 0f);
            Host.Run(41f);
            Kill(first);
            Host.Click(first.PonyPortrate.GetComponent<Toggle>());
            Host.Run(1f);
            // The burial path goes through the portrait's RIP button and then the HUD's paradise
            // button, leaving one pony.
            Host.Click(first.PonyPortrate.RipPonyButton);
            Host.Click(PoniesHud.Instance.SendPonyToParadiseButton);
            Host.Run(3f);
            Assert.Single(PoniesManager.Instance.Ponies);

            Host.Run(41f);
            // After 41 s, exactly one phrase must be visible (alpha above 0.01), and it must
            // target the surviving pony; Single throws if none or several are showing.
            PonyPhrase shown = PonyPhrasesUISpawner.instance.GetComponentsInChildren<PonyPhrase>().Single(phrase => phrase.text.color.a > 0.01f);
            Assert.Same(second, shown.target);
        }

        [Fact]
        public void GrowingUpWhileHeldEndsTheDragAndGivesPlayBack()
        {
            EnterHome();
            // With 1 s left to grow, the pony grows up while it is being held.
            SaveAndRestart(data => data.TimeRemainingToGrow = 1f);
            Pony pony = FirstPony;
            Drag(pony);
            Host.Run(1f);
            Assert.Equal(Age.Teen, pony.ponyData.age);
            // Growing ends the drag and returns to Play although the mouse is still down. After a
            // release, a new drag works again.
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);
            Release();
            Drag(pony);
            Assert.Equal(GameStateManager.States.DragPony, GameStateManager.Instance.State);
        }

        [Fact]
        public void ReleasingAPonyThatCannotBeDraggedAnyMoreStillEndsTheDrag()
        {
            EnterHome();
            Pony pony = FirstPony;
            Drag(pony);
            // Drag is disabled mid-drag, yet the release still returns to Play and turns off the
            // head's joint.
            pony.DragEnabled = false;
            Release();
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);
            Assert.False(pony.body.Head.GetComponent<TargetJoint2D>().enabled);
        }

        [Theory]
        [InlineData("Satiety", Mood.Normal)]
        [InlineData("Rest", Mood.Good)]
        public void MoodWeighsEachEmptiedNeedByItsWeight(string emptied, Mood mood)
        {
            EnterHome();
            Pony pony = FirstPony;
            // Reflection reads the public PonyData field named by the test data; a name that
            // matches no field makes GetField return null and the cast throw. Emptying satiety
            // leaves mood at Normal while emptying rest leaves it Good, so satiety weighs more.
            var property = (Assets.Plugins.RichUnity.Properties.Property) typeof(PonyData).GetField(emptied).GetValue(pony.ponyData);
            pony.AddProperty(property, -10);
            Assert.Equal(mood, pony.ponyData.mood);
        }

        [Fact]
        public void ADeadPonysNeedsAndMoodStayAsTheyWere()
        {
            EnterHome();
            Pony pony = FirstPony;
            Kill(pony);
            // Once the pony is dead, these cuts are ignored: satiety stays at 10 and mood stays
            // Good.
            pony.AddProperty(pony.ponyData.Satiety, -10);
            pony.AddProperty(pony.ponyData.Rest, -10);
            Assert.Equal(10, pony.ponyData.Satiety.CurrentValue);
            Assert.Equal(Mood.Good, pony.ponyData.mood);
        }

        [Fact]
        public void ToiletBelowFivePoopsOnTheFloorOnceInThreeMinutes()
        {
            EnterHome();
            Pony pony = FirstPony;
            // 5 is not below five, so no poop appears yet.
            pony.AddProperty(pony.ponyData.Toilet, -5);
            Assert.Equal(5, pony.ponyData.Toilet.CurrentValue);
            Assert.Empty(Object.FindObjectsOfType<Assets.Scripts.Items.Shit>());

            // Dropping below five spawns one poop, resets toilet to 7 or 8 and leaves hygiene at
            // 7.
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.InRange(pony.ponyData.Toilet.CurrentValue, 7, 8);
            Assert.Equal(7, pony.ponyData.Hygiene.CurrentValue);
            Assert.Single(Object.FindObjectsOfType<Assets.Scripts.Items.Shit>());
            // This takes toilet below five again after 170 s, still inside the three-minute wait,
            // so no second poop appears. After 11 s more (181 in all), the next drop spawns it.
            pony.AddProperty(pony.ponyData.Toilet, -4);
            Host.Run(170f);
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.Single(Object.FindObjectsOfType<Assets.Scripts.Items.Shit>());
            Host.Run(11f);
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.Equal(2, Object.FindObjectsOfType<Assets.Scripts.Items.Shit>().Length);
        }

        [Fact]
        public void EmptySatietyTakesAHealthPointEveryFourteenSecondsUntilThePonyEats()
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Satiety, -10);
            // Health is untouched at 14 s, has lost a point by 15 s, and has lost another by 29.4
            // s.
            Host.Run(14f);
            Assert.Equal(10, pony.ponyData.Health.CurrentValue);
            Host.Run(1f);
            Assert.Equal(9, pony.ponyData.Health.CurrentValue);
            Host.Run(14.4f);
            Assert.Equal(8, pony.ponyData.Health.CurrentValue);
            // After one feeding, health stays between 8 and 10 over 30 s, so the losses stop.
            pony.Feed(1);
            Host.Run(30f);
            Assert.InRange(pony.ponyData.Health.CurrentValue, 8, 10);
        }

        [Fact]
        public void SleepHoldsTheFunDecayWhichStartsAgainOnWaking()
        {
            EnterHome();
            Pony pony = FirstPony;
            // Fun falls once within 181 s, as the revival test shows. Waiting 170 s brings it
            // close, so without the hold it would drop during the 15 s nap.
            Host.Run(170f);
            pony.AddProperty(pony.ponyData.Rest, -2);
            pony.SleepRequest();
            Host.Run(15f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Equal(10, pony.ponyData.Fun.CurrentValue);
            Host.Run(170f);
            Assert.Equal(10, pony.ponyData.Fun.CurrentValue);
            Host.Run(10f);
            // Fun stays 10 for 170 s after waking and drops to 9 within 10 s more.
            Assert.Equal(9, pony.ponyData.Fun.CurrentValue);
        }

        [Fact]
        public void OneLowNeedAloneDoesNotMakeThePonySick()
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Health, -6);
            pony.AddProperty(pony.ponyData.Hygiene, -7);
            Host.Run(0.5f);
            // After these cuts, with hygiene low and health still at 4, the pony is not sick; one
            // more health point lost makes it sick.
            Assert.False(pony.ponyData.IsSick);
            pony.AddProperty(pony.ponyData.Health, -1);
            Host.Run(0.5f);
            Assert.True(pony.ponyData.IsSick);
        }

        [Fact]
        public void ASickPonyVomitsFoodWithoutSatietyAndATabletGivesAHealthyPonyNoHealth()
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Satiety, -5);
            pony.AddProperty(pony.ponyData.Health, -5);
            pony.Feed(0, true, true);
            // This feeding, a tablet by the test's name, leaves health at 5 because the pony is
            // not sick yet.
            Assert.Equal(5, pony.ponyData.Health.CurrentValue);

            pony.AddProperty(pony.ponyData.Health, -2);
            pony.AddProperty(pony.ponyData.Hygiene, -7);
            Host.Run(0.5f);
            Assert.True(pony.ponyData.IsSick);
            // The sick pony's food adds no satiety, empties hygiene to 0 and spawns one Vomit.
            pony.Feed(3);
            Assert.Equal(5, pony.ponyData.Satiety.CurrentValue);
            Assert.Equal(0, pony.ponyData.Hygiene.CurrentValue);
            Assert.Single(Object.FindObjectsOfType<Assets.Scripts.Items.Vomit>());
        }

        [Fact]
        public void TheEmptiestLowNeedIsSaidTheHeavierOneOnATieAndNothingWhileAsleep()
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Fun, -7);
            pony.AddProperty(pony.ponyData.Hygiene, -8);
            Host.Run(10.5f);
            Text label = PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>();
            // Fun at 3 and hygiene at 2 make hygiene the emptiest need, so after 10.5 s the bath
            // phrase is shown.
            Assert.Equal("I want to take a bath!", label.text);

            pony.AddProperty(pony.ponyData.Satiety, -8);
            Host.Run(40f);
            // Satiety at 2 ties with hygiene, and the hunger phrase wins the tie.
            Assert.Equal("I'm hungry!", label.text);

            // The label is cleared so that any phrase spoken while asleep would show; after 13 s
            // asleep it is still empty.
            label.text = "";
            pony.AddProperty(pony.ponyData.Rest, -2);
            pony.SleepRequest();
            Host.Run(13f);
            Assert.Equal("", label.text);
        }

        [Theory]
        [InlineData(7, "PonyRandomPhrases.Fun_Normal")]
        [InlineData(5, "PonyRandomPhrases.Fun_Low")]
        public void ThePhraseIsChosenByTheFunBand(int fun, string key)
        {
            EnterHome();
            Pony pony = FirstPony;
            pony.AddProperty(pony.ponyData.Fun, fun - 10);
            Host.Run(10.5f);
            Text label = PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>();
            // The label must be one of the newline-separated lines of the localized text for that
            // fun band.
            Assert.Contains(label.text, SmartLocalization.LanguageManager.Instance.GetTextValue(key).Split('\n'));
        }

        [Fact]
        public void AnAdultGrowsNoMore()
        {
            EnterHome();
            SaveAndRestart(data =>
            {
                data.age = Age.Adult;
                data.TimeRemainingToGrow = 1f;
            });
            // After 1.5 s the adult is unchanged, with a single Body_3 body, and its growth
            // countdown stays frozen.
            Host.Run(1.5f);
            Assert.Equal(Age.Adult, FirstPony.ponyData.age);
            Assert.Equal("Body_3(Clone)", FirstPony.GetComponentsInChildren<Ponies.Appearance.Body>(true).Single().name);
            float remaining = FirstPony.ponyData.TimeRemainingToGrow;
            Host.Run(2f);
            Assert.Equal(remaining, FirstPony.ponyData.TimeRemainingToGrow);
        }

        [Fact]
        public void APegasusThatDiesInFlightStopsFlying()
        {
            EnterHome();
            SaveAndRestart(data => data.race = Race.Pegas);
            Ponies.Appearance.Wings wings = FirstPony.body.wingsBehaviour;
            // This polls once a second for up to 60 s until the pegasus takes off.
            for (float time = 0f; !wings.IsFlying && time < 60f; time += 1f)
            {
                Host.Run(1f);
            }
            Assert.True(wings.IsFlying);
            Kill(FirstPony);
            // Death ends the flight at once.
            Assert.False(wings.IsFlying);
        }

        [Fact]
        public void RevivingWithoutEnoughRubiesIsRefused()
        {
            EnterHome();
            Pony pony = FirstPony;
            MasterOfCoin.Instance.RubyValue.CurrentValue = 4;
            Kill(pony);
            Revive(pony);
            Assert.Equal(State.Death, pony.ponyData.state);
            // With 4 rubies the revival is refused: the pony stays dead and the balance stays 4.
            Assert.Equal(4, Rubies);
        }

        [Fact]
        public void EditorPricesAreScaledAndCutTheColourFeeIsWholeNextStopsAtTheEndAndTooFewCoinsRefuseApply()
        {
            EnterHome();
            Pony pony = FirstPony;
            var editor = Assets.Scripts.Pony.Appearance.PonyAppereanceEditor.Instance;
            editor.PricePercent = 0.35f;
            MasterOfCoin.Instance.CoinValue.CurrentValue = 100;
            Host.Click(pony.PonyPortrate.EditPonyButton);
            Host.Click(editor.NextHatButton);
            Host.Click(editor.NextEarringsButton);
            editor.ColorPicker.LightSlider.value = 0.2f;
            // At a price percent of 0.35, the hat costs 52 and the earrings 21, and the colour
            // change adds a whole 50, for a total of 123.
            Assert.Equal("52@", editor.HatPriceText.text);
            Assert.Equal("21@", editor.EarringsPriceText.text);
            Assert.Equal("123@", editor.TotalPriceText.text);

            // 123 is more than the 100 coins, so Apply is refused: the balance is kept and the
            // editor stays open on the same pony.
            Host.Click(editor.ApplyButton);
            Assert.Same(pony, editor.Pony);
            Assert.Equal(100, Coins);
            // Going back on the earrings removes their 21, leaving 102. Another press on next hat
            // keeps the hat shown, and reverting the colour leaves only 52, which Apply takes: 100
            // − 52 = 48.
            Host.Click(editor.PrevEarringsButton);
            Assert.Equal("102@", editor.TotalPriceText.text);
            Host.Click(editor.NextHatButton);
            Assert.True(pony.body.Hat.gameObject.activeSelf);
            Host.Click(editor.RevertColorButton);
            Assert.Equal("52@", editor.TotalPriceText.text);
            Host.Click(editor.ApplyButton);
            Assert.Equal(48, Coins);
        }

        [Fact]
        public void GoodbyeOrHidingThePonyEndsTheTalkAndASleepingPonyDoesNotTalk()
        {
            EnterHome();
            Pony pony = FirstPony;
            Toggle talk = pony.PonyPortrate.OpenPonyDialogToggle;
            PonyDialogWindowUI dialog = PonyDialogWindowUI.instance;
            Host.Click(talk);
            // The third phrase button says goodbye, which closes the window and turns the talk
            // toggle off.
            Host.Click(dialog.PhraseButtonsParent.GetComponentsInChildren<Button>()[2]);
            Assert.Equal("Bye! See you soon!", PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>().text);
            Assert.False(dialog.Window.activeSelf);
            Assert.False(talk.isOn);

            Host.Click(talk);
            Assert.True(dialog.Window.activeSelf);
            // Moving the pony to the loot box scene and checking its location closes the open
            // dialog.
            pony.ChangeLocation(LootBoxScene.Name);
            pony.CheckLocation();
            Assert.False(dialog.Window.activeSelf);

            pony.ChangeLocation(HomeScene.Name);
            pony.CheckLocation();
            Host.Click(talk);
            Assert.True(dialog.Window.activeSelf);
            pony.AddProperty(pony.ponyData.Rest, -2);
            // Falling asleep closes the dialog, and while the pony sleeps the toggle opens nothing
            // and the dialog holds no pony.
            pony.SleepRequest();
            Assert.False(dialog.Window.activeSelf);
            Assert.False(talk.isOn);
            Host.Click(talk);
            Assert.False(dialog.Window.activeSelf);
            Assert.Null(dialog.pony);
        }

        /// <summary>
        /// Leaves the game with the first pony's saved state changed, and plays again.
        /// </summary>
    }
}
