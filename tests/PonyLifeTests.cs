/*
 * Drives the pony's life end to end through the example host: each test clicks UI controls,
 * advances simulated time with Host.Run, then checks scene names, pony components, HUD text and
 * the saved PonyData. Tests start from helpers inherited from ShopTest, such as EnterHome. Several
 * of them check persistence by relaunching or restarting and reading the pony again. Timed
 * behaviour is checked with two Run calls, one just before a threshold and one just after, so an
 * off-by-one in timing makes one of the pair fail.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.Appearance;
using Assets.Scripts.UI.Ponies;
using Example;
using Example.Scenes;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the pony's life, one test each, run through the example host's scenes.
    /// </summary>
    public class PonyLifeTests : ShopTest
    {
        /// <summary>
        /// Single throws when the manager holds zero or several ponies, so tests that add a second
        /// pony index Ponies directly instead of using this.
        /// </summary>
        private static Pony OnlyPony
        {
            get { return PoniesManager.Instance.Ponies.Single(); }
        }

        [Fact]
        public void CreationShowsTheChosenRaceAndColoursAndSavesTheFirstPonyFree()
        {
            // The balance is read before play so the last assertion can show that the first pony
            // costs nothing.
            int coins = Coins;
            Host.Play();
            PonyCreationManager manager = PonyCreationScene.Manager;
            Pony preview = manager.ponyToCreate;

            // RaceButtons[2] is expected to pick the unicorn: the preview shows its horn and hides
            // its wings, and the saved race is Race.Unicorn.
            Host.Click(manager.RaceButtons[2]);
            Assert.True(preview.body.Horn.gameObject.activeSelf);
            Assert.False(preview.body.Wings.gameObject.activeSelf);

            // ColorButtons[1] points the picker at the hair. Setting the three HSL sliders must
            // recolour the preview's hair at once, and the body colour is recorded so the save can
            // show it was left alone.
            Host.Click(manager.ColorButtons[1]);
            HSLColorPicker picker = manager.colorPicker;
            picker.HueSlider.value = 0.6f;
            picker.SaturationSlider.value = 0.8f;
            picker.LightSlider.value = 0.9f;
            Color hair = picker.Color;
            Color body = preview.GetBodyBundle().Color;
            Assert.Equal(hair, preview.GetHairBundle().Color);

            Host.CreatePony();

            // CreatePony must land in the home scene with exactly one saved pony that matches the
            // preview.
            Assert.Equal(HomeScene.Name, Host.SceneName);
            PonyData saved = Game.PoniesData.Ponies.Single();
            Assert.Equal(Race.Unicorn, saved.race);
            Assert.Equal(hair, (Color) saved.HairColor);
            Assert.Equal(body, (Color) saved.BodyColor);
            Assert.True(OnlyPony.body.Horn.gameObject.activeSelf);
            Assert.Equal(coins, Coins);
        }

        [Fact]
        public void ALaterPonyCostsTheCreationPriceIsSavedAtOnceAndPrevOrTooFewCoinsCreateNothing()
        {
            EnterHome();
            // The balance is set to the price plus 500, so one paid creation must leave exactly
            // 500.
            MasterOfCoin.Instance.CoinValue.CurrentValue = GamePonyCreator.PonyCreationPrice + 500;

            Host.Click(HomeScene.NewPonyButton);
            Assert.True(Host.RunUntilScene(PonyCreationScene.Name));
            Assert.True(PonyCreationScene.Manager.CoinUI.activeSelf);
            // The price label is the creation price followed by "@"; the editor's price texts use
            // the same form.
            Assert.Equal(GamePonyCreator.PonyCreationPrice + "@", PonyCreationScene.Manager.PriceText.text);
            // Leaving with Prev must create nothing and charge nothing.
            Host.Click(PonyCreationScene.Manager.PrevButton);
            Assert.True(Host.RunUntilScene(HomeScene.Name));
            Assert.Single(Game.PoniesData.Ponies);
            Assert.Equal(GamePonyCreator.PonyCreationPrice + 500, Coins);

            Host.Click(HomeScene.NewPonyButton);
            Assert.True(Host.RunUntilScene(PonyCreationScene.Name));
            Host.CreatePony();

            Assert.Equal(HomeScene.Name, Host.SceneName);
            Assert.Equal(500, Coins);
            Assert.Equal(2, Game.PoniesData.Ponies.Count);
            // Both ponies are expected to have their bodies enabled in the home scene.
            Assert.Equal(2, PoniesManager.Instance.Ponies.Count(pony => pony.EnableBody));

            // After the restart, coins and pony count come from the save, which shows the purchase
            // was stored at once rather than on exit.
            Restart();
            Host.Play();
            Assert.Equal((500, 2), (Coins, Game.PoniesData.Ponies.Count));
            Host.Click(HomeScene.NewPonyButton);
            Assert.True(Host.RunUntilScene(PonyCreationScene.Name));
            // With 500 coins left, pressing Yes is expected to keep the creation scene and leave
            // coins and ponies unchanged, even after two seconds of running.
            Host.Click(PonyCreationScene.Manager.YesButton);
            Host.Run(2f);
            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
            Assert.Equal((500, 2), (Coins, Game.PoniesData.Ponies.Count));
        }

        [Fact]
        public void SavedPoniesAppearWithTheirLookAtTheirPlaceAndOnlyInTheirScene()
        {
            EnterHome();
            // The saved data is edited directly. A second pony is added whose Location is the loot
            // box scene and whose Y is -10.
            PonyData data = Game.PoniesData.Ponies.Single();
            data.age = Age.Teen;
            data.race = Race.Pegas;
            data.BodyColor = new Color(0.2f, 0.4f, 0.6f);
            data.HairstyleIndex = 2;
            data.HatIndex = 0;
            PonyData away = Prefabs.NewPonyData();
            away.Location = LootBoxScene.Name;
            away.Position.Y = -10f;
            Game.PoniesData.Ponies.Add(away);
            // The live pony is moved and one frame is run before relaunching; after reload, X and
            // Y are expected back.
            OnlyPony.Position = new Vector3(31f, 1.5f, 0f);
            Host.Run(Host.FrameTime);

            Relaunch();

            Pony pony = PoniesManager.Instance.Ponies[0];
            // Age.Teen is expected to load the Body_2 prefab. Exactly one Body may exist, inactive
            // ones included, so the earlier body must not be left behind.
            Assert.NotNull(pony.transform.Find("Body_2(Clone)"));
            Assert.Single(pony.GetComponentsInChildren<Body>(true));
            Assert.True(pony.body.Wings.gameObject.activeSelf);
            Assert.False(pony.body.Horn.gameObject.activeSelf);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f), pony.GetBodyBundle().Color);
            // HairstyleIndex 2 must give the sprites of Hairstyles[2] in renderer order. HatIndex
            // 0 shows a hat while the glasses stay hidden.
            Sprite[] ponytail = AppearanceManager.Instance.Hairstyles[2].HairStyleSprites;
            Assert.Equal(ponytail, pony.GetHairBundle().SpriteRenderers.Select(renderer => renderer.sprite));
            Assert.True(pony.body.Hat.gameObject.activeSelf);
            Assert.False(pony.body.Glasses.gameObject.activeSelf);
            // The z of 0 set before relaunch is not kept: after reload the pony stands at z 2.67.
            Assert.Equal(new Vector3(31f, 1.5f, 2.67f), pony.Position);
            Assert.True(pony.EnableBody);
            // The pony placed in the loot box scene is loaded into the manager with its body
            // disabled. Its saved Y of -10 is expected to come back within -3.5 to 5.
            Assert.False(PoniesManager.Instance.Ponies[1].EnableBody);
            Assert.InRange(PoniesManager.Instance.Ponies[1].Position.y, -3.5f, 5f);
        }

        [Fact]
        public void NeedsFallByOneEachPeriodWithAMinusIconTheHudFollowsAndTheValuesAreSaved()
        {
            EnterHome();
            Pony pony = OnlyPony;
            // Clicking the portrait's toggle selects the pony, so the HUD shows its needs.
            Host.Click(pony.PonyPortrate.GetComponent<Toggle>());
            PonyHud hud = PoniesHud.Instance.PonyHud;
            Assert.Equal("10", hud.FunText.text);

            // Fun falls at 180 seconds: it is still 10 at 179.5 and 9 at 180.5. A minus icon,
            // FunIcons[1], appears on the pony.
            Host.Run(179.5f);
            Assert.Equal(10, pony.ponyData.Fun.CurrentValue);
            Host.Run(1f);
            Assert.Equal(9, pony.ponyData.Fun.CurrentValue);
            Assert.Equal("9", hud.FunText.text);
            PropertyChangedIcon icon = pony.GetComponentInChildren<PropertyChangedIcon>();
            Assert.Equal(icon.FunIcons[1], icon.SpriteRenderer.sprite);

            // Runs on to 335 seconds in all. By then Rest, Toilet, Satiety, Hygiene and Fun have
            // each fallen exactly once, while Health stays 10. The icon shown is now the hygiene
            // minus, so hygiene fell last in this window.
            Host.Run(335f - 180.5f);
            PonyData data = pony.ponyData;
            Assert.Equal(new[] { 9, 9, 9, 9, 9, 10 },
                new[] { data.Rest, data.Toilet, data.Satiety, data.Hygiene, data.Fun, data.Health }.Select(need => need.CurrentValue));
            Assert.Equal(new[] { "9", "9", "9", "9", "9", "10" },
                new[] { hud.SleepText, hud.ToiletText, hud.SatietyText, hud.HygieneText, hud.FunText, hud.HealthText }.Select(text => text.text));
            icon = pony.GetComponentInChildren<PropertyChangedIcon>();
            Assert.Equal(icon.HygieneIcons[1], icon.SpriteRenderer.sprite);

            // After relaunch the five needs that fell stay at 9.
            Relaunch();
            data = OnlyPony.ponyData;
            Assert.Equal(new[] { 9, 9, 9, 9, 9 },
                new[] { data.Rest, data.Toilet, data.Satiety, data.Hygiene, data.Fun }.Select(need => need.CurrentValue));
        }

        [Fact]
        public void MoodFollowsTheNeedsTheBadOneCriesTheGoodOneSmilesAndLaughsAtFunAndThePortraitShowsIt()
        {
            EnterHome();
            Pony pony = OnlyPony;
            PonyPortrait portrait = pony.PonyPortrate;
            SpriteRenderer mouth = pony.mouth.GetComponent<SpriteRenderer>();
            Host.Run(2f);
            // Losing one point of Fun from full still leaves the mood Good, with the good mouth
            // and a smiling portrait.
            pony.AddProperty(pony.ponyData.Fun, -1);
            Assert.Equal(Mood.Good, pony.ponyData.mood);
            Assert.Equal(pony.mouth.GoodSprite, mouth.sprite);
            Assert.True(portrait.SmileFace.activeSelf);

            // Raising Fun switches the mouth to the laugh sprite at once.
            pony.AddProperty(pony.ponyData.Fun, 1);
            Assert.Equal(pony.mouth.LaughSprite, mouth.sprite);
            Host.Run(2f);

            // Taking ten each from Satiety and Rest turns the mood Bad: tears play, the mouth
            // cries and the portrait turns sad.
            pony.AddProperty(pony.ponyData.Satiety, -10);
            pony.AddProperty(pony.ponyData.Rest, -10);
            Assert.Equal(Mood.Bad, pony.ponyData.mood);
            Assert.True(pony.eyes.TearsFX.isPlaying);
            Assert.Equal(pony.mouth.CrySprite, mouth.sprite);
            Assert.True(portrait.SadFace.activeSelf);
            Assert.False(portrait.SmileFace.activeSelf);

            // Giving back two points of Rest lifts the mood only to Normal: the tears stop and the
            // portrait shows the poker face.
            pony.AddProperty(pony.ponyData.Rest, 2);
            Assert.Equal(Mood.Normal, pony.ponyData.mood);
            Assert.False(pony.eyes.TearsFX.isPlaying);
            Assert.True(portrait.PokerFace.activeSelf);
            Assert.False(portrait.SadFace.activeSelf);
        }

        [Fact]
        public void ThePonySaysAPhraseByItsFunThatFadesAndAnnouncesALowNeed()
        {
            EnterHome();
            Pony pony = OnlyPony;
            // No phrase is shown at 9.5 seconds. By 10.5 seconds a label holds one line of the
            // localized Fun_High text, which is split on newlines, and is fully opaque.
            Host.Run(9.5f);
            Text label = PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>();
            Assert.Null(label);
            Host.Run(1f);
            label = PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>();
            Assert.Contains(label.text, LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_High").Split('\n'));
            Assert.Equal(1f, label.color.a);
            // Three seconds later the label's alpha is below one half, so the phrase fades.
            Host.Run(3f);
            Assert.True(label.color.a < 0.5f);

            // With Satiety down six, the same label is expected to announce hunger within 40
            // seconds, so the label object is reused.
            pony.AddProperty(pony.ponyData.Satiety, -6);
            Host.Run(40f);
            Assert.Equal("I'm hungry!", label.text);
        }

        [Fact]
        public void TheTalkToggleOpensTheDialogAPhraseGetsTheReplyAndClosingOrSleepingEndsIt()
        {
            EnterHome();
            Pony pony = OnlyPony;
            Toggle talk = pony.PonyPortrate.OpenPonyDialogToggle;
            PonyDialogWindowUI dialog = PonyDialogWindowUI.instance;

            // The talk toggle opens the dialog bound to this pony. The pony greets, and three
            // player phrases are offered.
            Host.Click(talk);
            Assert.True(dialog.Window.activeSelf);
            Assert.Same(pony, dialog.pony);
            Text answer = PonyPhrasesUISpawner.instance.GetComponentInChildren<Text>();
            Assert.Equal("Hi! Let's talk!", answer.text);
            PlayerPhraseButtonUI[] buttons = dialog.PhraseButtonsParent.GetComponentsInChildren<PlayerPhraseButtonUI>();
            Assert.Equal(new[] { "How are you?", "Tell me a joke!", "Goodbye!" }, buttons.Select(button => button.GetComponentInChildren<Text>().text));

            Host.Click(buttons[0].GetComponent<Button>());
            Assert.Equal("I feel great!", answer.text);
            Host.Run(Host.FrameTime);
            Assert.Equal(3, dialog.PhraseButtonsParent.GetComponentsInChildren<PlayerPhraseButtonUI>().Length);

            // Clicking the toggle a second time closes the window and unbinds the pony.
            Host.Click(talk);
            Assert.False(dialog.Window.activeSelf);
            Assert.Null(dialog.pony);

            // The dialog is reopened and Rest is lowered so that sleep is allowed. Falling asleep
            // must close the dialog.
            Host.Click(talk);
            pony.AddProperty(pony.ponyData.Rest, -3);
            Assert.True(pony.SleepRequest());
            Assert.False(dialog.Window.activeSelf);
            Assert.Null(dialog.pony);
        }

        [Fact]
        public void ThePonyGrowsAfterTheSavedTimeIntoTheNextBodyAndItsAgeAndTimeAreSaved()
        {
            EnterHome();
            // The saved pony is made a baby with 5 seconds left to grow, and the game is restarted
            // on that save. A baby uses Body_0.
            SaveAndRestart(data =>
            {
                data.age = Age.Baby;
                data.TimeRemainingToGrow = 5f;
            });
            Pony pony = OnlyPony;
            Assert.NotNull(pony.transform.Find("Body_0(Clone)"));
            // Still a baby at 4.5 seconds. At 5.5 seconds it is a child, and Body_1 is the only
            // body and the active one.
            Host.Run(4.5f);
            Assert.Equal(Age.Baby, pony.ponyData.age);

            Host.Run(1f);
            Assert.Equal(Age.Child, pony.ponyData.age);
            Assert.Equal("Body_1(Clone)", pony.GetComponentsInChildren<Body>(true).Single().name);
            Assert.Same(pony.body, pony.GetComponentInChildren<Body>());
            // The timer restarts near 1500, less the half second that ran past the threshold.
            Assert.InRange(pony.ponyData.TimeRemainingToGrow, 1499f, 1500f);

            // After ten more seconds and a relaunch, about 1489.5 seconds remain, so the timer
            // keeps counting down and is saved.
            Host.Run(10f);
            Relaunch();
            Assert.Equal(Age.Child, OnlyPony.ponyData.age);
            Assert.NotNull(OnlyPony.transform.Find("Body_1(Clone)"));
            Assert.InRange(OnlyPony.ponyData.TimeRemainingToGrow, 1489f, 1490f);
        }

        [Fact]
        public void SleepIsRefusedAtFullRestElseRestRisesEverySevenSecondsAndThePonyWakesAtFullRest()
        {
            EnterHome();
            Pony pony = OnlyPony;
            // At full Rest the sleep request is refused and the pony stays Idle.
            Assert.False(pony.SleepRequest());
            Assert.Equal(State.Idle, pony.ponyData.state);

            // Rest drops from 10 to 8, so sleep is allowed and the eyes close.
            pony.AddProperty(pony.ponyData.Rest, -2);
            Assert.True(pony.SleepRequest());
            Assert.Equal(State.Sleep, pony.ponyData.state);
            Assert.Equal(pony.eyes.ClosedSprite, pony.eyes.EyeRenderers[0].sprite);
            // Rest gains one point every seven seconds: 8 at 6.5 seconds, 9 at 7.5 and 10 at 14.5.
            // Reaching 10 wakes the pony back to Idle.
            Host.Run(6.5f);
            Assert.Equal(8, pony.ponyData.Rest.CurrentValue);
            Host.Run(1f);
            Assert.Equal(9, pony.ponyData.Rest.CurrentValue);
            Assert.Equal(State.Sleep, pony.ponyData.state);
            Host.Run(7f);
            Assert.Equal(10, pony.ponyData.Rest.CurrentValue);
            Assert.Equal(State.Idle, pony.ponyData.state);
        }

        [Fact]
        public void LowHealthAndHygieneMakeThePonySickWithAThermometerTabletsHealAndItEndsAboveTheThreshold()
        {
            EnterHome();
            Pony pony = OnlyPony;
            // Health and Hygiene fall by seven each, to 3. Within half a second the pony is sick,
            // with a thermometer on its head.
            pony.AddProperty(pony.ponyData.Health, -7);
            pony.AddProperty(pony.ponyData.Hygiene, -7);
            Host.Run(0.5f);
            Assert.True(pony.ponyData.IsSick);
            Transform thermometer = pony.body.Head.transform.Find("Thermometer(Clone)");
            Assert.True(thermometer.gameObject.activeSelf);

            // Feed(0, true, true) is expected to raise Health by one per call: 3 becomes 4, and
            // three calls give 6.
            pony.Feed(0, true, true);
            Assert.Equal(4, pony.ponyData.Health.CurrentValue);
            pony.Feed(0, true, true);
            pony.Feed(0, true, true);
            // With Health 6 and Hygiene 5 the pony is still sick. Hygiene 6 ends the sickness and
            // destroys the thermometer.
            pony.AddProperty(pony.ponyData.Hygiene, 2);
            Host.Run(0.5f);
            Assert.True(pony.ponyData.IsSick);
            pony.AddProperty(pony.ponyData.Hygiene, 1);
            Host.Run(0.5f);
            Assert.False(pony.ponyData.IsSick);
            // The check uses == rather than Assert.Null so that a destroyed Unity object counts as
            // null.
            Assert.True(thermometer == null);
        }

        [Fact]
        public void ThePonyDiesIsRevivedForRubiesAndAfterAnotherDeathIsBuriedOutOfTheSceneHudAndSave()
        {
            EnterHome();
            Pony pony = OnlyPony;
            PonyPortrait portrait = pony.PonyPortrate;
            // The pony is selected, then left with Health 1 and Satiety 0. Death is expected
            // between 14 and 14.5 seconds.
            Host.Click(portrait.GetComponent<Toggle>());
            pony.AddProperty(pony.ponyData.Health, -9);
            pony.AddProperty(pony.ponyData.Satiety, -10);
            Host.Run(14f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Host.Run(0.5f);
            Assert.Equal(State.Death, pony.ponyData.state);
            Assert.Equal(pony.eyes.DeadSprite, pony.eyes.EyeRenderers[0].sprite);
            Assert.True(portrait.DeathFace.activeSelf);
            // A second after death, the revive and burial buttons appear and the edit button
            // hides. Calling SetState(State.Death) again must keep the death face.
            Host.Run(1f);
            Assert.True(portrait.RessurectPonyButton.gameObject.activeSelf);
            Assert.True(portrait.RipPonyButton.gameObject.activeSelf);
            Assert.False(portrait.EditPonyButton.gameObject.activeSelf);
            pony.SetState(State.Death);
            Host.Run(1f);
            Assert.True(portrait.DeathFace.activeSelf);

            // Reviving costs the ruby button's price. After three seconds the pony is Idle with
            // Health 5 to 10 and Satiety 5, and it stays so for 80 more seconds.
            int rubies = Rubies;
            Host.Click(portrait.RessurectPonyButton);
            Host.Run(0.5f);
            Host.Click(PoniesHud.Instance.RessurectPonyRubyButton.Button);
            Assert.Equal(rubies - PoniesHud.Instance.RessurectPonyRubyButton.Price, Rubies);
            Host.Run(3f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.InRange(pony.ponyData.Health.CurrentValue, 5, 10);
            Assert.Equal(5, pony.ponyData.Satiety.CurrentValue);
            Assert.False(portrait.DeathFace.activeSelf);
            Host.Run(80f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.InRange(pony.ponyData.Health.CurrentValue, 5, 10);

            // Taking ten Health kills the pony again. The burial button, then the paradise button,
            // remove the pony from the scene, the manager, the HUD portraits and, after relaunch,
            // from the save.
            pony.AddProperty(pony.ponyData.Health, -10);
            Host.Run(1f);
            Host.Click(portrait.RipPonyButton);
            Host.Run(0.5f);
            Host.Click(PoniesHud.Instance.SendPonyToParadiseButton);
            Host.Run(3f);
            Assert.True(pony == null);
            Assert.Empty(PoniesManager.Instance.Ponies);
            Assert.Empty(PoniesHud.Instance.PonyPortrainsTransform.GetComponentsInChildren<PonyPortrait>());
            Relaunch();
            Assert.Empty(Game.PoniesData.Ponies);
        }

        [Fact]
        public void TheEditorChangesTheLookShowsThePriceApplyChargesAndSavesAndDenyRestores()
        {
            EnterHome();
            Pony pony = OnlyPony;
            // A balance of 1000 makes the charge of 350 visible as the 650 left afterwards.
            MasterOfCoin.Instance.CoinValue.CurrentValue = 1000;
            PonyAppereanceEditor editor = PonyAppereanceEditor.Instance;

            Host.Click(pony.PonyPortrate.EditPonyButton);
            Assert.Same(pony, editor.Pony);
            // Next hair moves to Hairstyles[1] at 150. Adding a hat and a new hair hue brings the
            // total to 350, and the hue is applied to the hair at once.
            Host.Click(editor.NextHairButton);
            Assert.Equal(AppearanceManager.Instance.Hairstyles[1].HairStyleSprites, pony.GetHairBundle().SpriteRenderers.Select(renderer => renderer.sprite));
            Assert.Equal("150@", editor.HairPriceText.text);
            Host.Click(editor.NextHatButton);
            Assert.True(pony.body.Hat.gameObject.activeSelf);
            editor.ColorPicker.HueSlider.value = 0.3f;
            Color hair = editor.ColorPicker.Color;
            Assert.Equal(hair, pony.GetHairBundle().Color);
            Assert.Equal("350@", editor.TotalPriceText.text);
            // Apply unbinds the editor and charges the total: 1000 - 350 = 650.
            Host.Click(editor.ApplyButton);
            Assert.Null(editor.Pony);
            Assert.Equal(650, Coins);

            // In a second session, glasses are added and the hair is stepped back. Deny must
            // restore the look applied before: no glasses, Hairstyles[1]. No coins are charged.
            Host.Click(pony.PonyPortrate.EditPonyButton);
            Host.Click(editor.NextGlassesButton);
            Assert.True(pony.body.Glasses.gameObject.activeSelf);
            Host.Click(editor.PrevHairButton);
            Host.Click(editor.DenyButton);
            Assert.False(pony.body.Glasses.gameObject.activeSelf);
            Assert.Equal(AppearanceManager.Instance.Hairstyles[1].HairStyleSprites, pony.GetHairBundle().SpriteRenderers.Select(renderer => renderer.sprite));
            Assert.Equal(650, Coins);

            Relaunch();
            PonyData data = OnlyPony.ponyData;
            // The save keeps hair 1, hat 0 and glasses -1 (the hidden glasses), along with the
            // applied hair colour.
            Assert.Equal(new[] { 1, 0, -1 }, new[] { data.HairstyleIndex, data.HatIndex, data.GlassesIndex });
            Assert.Equal(hair, (Color) data.HairColor);
            Assert.Equal(hair, OnlyPony.GetHairBundle().Color);
        }

        [Fact]
        public void ThePonyFollowsThePointerWhileHeldInTheDragStateAndReleaseReturnsToPlay()
        {
            EnterHome();
            Pony pony = OnlyPony;
            GameObject head = pony.body.Head.gameObject;
            // The pointer is placed 100 right of and 200 above the screen centre, the button is
            // held, and OnMouseDown is sent straight to the head.
            Input.mousePosition = new Vector3(Screen.width / 2f + 100f, Screen.height / 2f + 200f, 0f);
            Input.SetMouseButton(0, true);
            head.SendMessage("OnMouseDown");
            Host.Run(0.5f);

            // After half a second the game is in DragPony and the grab pointer shows. The head
            // sits where the pointer projects at the head's depth, within three decimals.
            Assert.Equal(GameStateManager.States.DragPony, GameStateManager.Instance.State);
            Assert.True(GrabPointer.Instance.gameObject.activeSelf);
            Vector3 pointer = Input.mousePosition;
            pointer.z = head.transform.position.z - Camera.main.transform.position.z;
            Vector3 target = Camera.main.ScreenToWorldPoint(pointer);
            Assert.Equal(target.x, head.transform.position.x, 3);
            Assert.Equal(target.y, head.transform.position.y, 3);
            GrabPointer grab = GrabPointer.Instance;
            Transform dragged = grab.DraggableObject.transform;
            // The line sprite's scaled width must equal the distance from the grab pointer to a
            // point half DraggingOffsetY along the dragged object's up, so the line stretches to
            // that point.
            Vector3 end = dragged.position + dragged.up * grab.DraggableObject.DraggingOffsetY / 2;
            Assert.Equal((end - grab.transform.position).magnitude, grab.Line.sprite.bounds.size.x * grab.Line.transform.lossyScale.x, 3);

            // Releasing the button returns the game to Play and disables the head's TargetJoint2D.
            Input.SetMouseButton(0, false);
            Host.Run(0.1f);
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);
            Assert.False(head.GetComponent<TargetJoint2D>().enabled);
        }

        /// <summary>
        /// Leaves the game with the first pony's saved state changed, and plays again.
        /// </summary>
    }
}
