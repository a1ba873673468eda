/*
 * Integration tests drive the game through a test host: each one enters a scene, changes balances
 * or saved data, clicks buttons or advances simulated time, then checks wallet values, saved data,
 * UI state and sent notifications. ShopTest gives shared accessors for saved data and currency, a
 * world tap, and relaunch helpers that background the host before restarting. EconomyTests builds
 * on these for wallet, shop, inventory, daily bonus, loot box and ad checks. Order matters: saved
 * data edited before a relaunch is what the relaunched game reads, and reachability set after a
 * relaunch needs a scene load or a click to take effect.
 */
using System;
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Ads;
using Assets.Scripts.Coins;
using Assets.Scripts.DailyGift;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Assets.Scripts.UI.ItemsWindows;
using Assets.Scripts.UI.Loot;
using Example;
using Example.Scenes;
using SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Balances, saved data, in-world taps and a new launch, shared by the game's test classes.</summary>
    public abstract class ShopTest : GameTest
    {
        /// <summary>
        /// Each access looks the data up again through the save manager, so after a restart these
        /// read the new instance's data rather than a reference captured earlier.
        /// </summary>
        protected static StableData Stable => DataSaveManager.Instance.GetData<StableData>();
        protected static PPNGameData Game => DataSaveManager.Instance.GetData<PPNGameData>();
        protected static int Coins => MasterOfCoin.Instance.CoinValue.CurrentValue;
        protected static int Rubies => MasterOfCoin.Instance.RubyValue.CurrentValue;

        /// <summary>
        /// Credits the wallet directly, skipping the spawned coin that the wallet test checks.
        /// </summary>
        protected static void Earn(int coins)
        {
            MasterOfCoin.Instance.CoinValue.AddValue(coins);
        }

        protected static int Owned(string name)
        {
            // Returns 0 for a name never added, so tests can assert on items that were never
            // bought without a lookup failure.
            return Game.InventoryData.ObjectsDict.TryGetValue(name, out InventoryData.InventoryObjectData owned) ? owned.Count : 0;
        }

        /// <summary>A press and release on the object's collider, as the engine sends a tap in the world.</summary>
        protected static void Tap(Component component)
        {
            // SendMessage calls the named method on every component of the object; pressing before
            // releasing matches the order Unity uses for a tap released on the same collider.
            component.gameObject.SendMessage("OnMouseDown");
            component.gameObject.SendMessage("OnMouseUpAsButton");
        }

        /// <summary>Quits to the background (the game saves) and launches again into the home scene.</summary>
        protected void Relaunch(bool home = true)
        {
            // Backgrounding comes before Restart so current state is saved first; tests that check
            // the main menu right after launch pass false and skip EnterHome.
            Host.Background();
            Restart();
            if (home)
            {
                EnterHome();
            }
        }

        /// <summary>Changes the first saved pony, saves, and launches again into the home scene.</summary>
        protected void SaveAndRestart(System.Action<Ponies.PonyData> change)
        {
            // Needs at least one saved pony; this saves explicitly rather than through Background,
            // then calls Host.Play instead of EnterHome.
            change(Game.PoniesData.Ponies[0]);
            DataSaveManager.Instance.Save();
            Restart();
            Host.Play();
        }
    }

    public class EconomyTests : ShopTest
    {
        private static PlayItemsWindow Store => PlayItemsWindow.Instance;
        /// <summary>
        /// Name of the description at the store's current page index.
        /// </summary>
        private static string Shown => Store.ItemDescriptions[Store.CurrentObjectIndex].name;
        /// <summary>
        /// Text of the first Text under the buy button, in the form "10@" for the Apple.
        /// </summary>
        private static string Price => Store.BuyButton.GetComponentInChildren<Text>().text;

        // 1. Wallet

        [Fact]
        public void SpawnedCoinFliesUpAndIsCreditedShownAndSaved()
        {
            EnterHome();
            // The source is made at runtime; Single fails unless Spawn produced exactly one coin.
            var source = new GameObject("CoinSource").AddComponent<CoinSource>();
            source.Value = 5;
            source.Spawn();
            Coin coin = Object.FindObjectsOfType<Coin>().Single();
            float startY = coin.transform.position.y;

            // After 0.3 s the coin must have risen; after 2 s more it must be deactivated,
            // credited and shown, and Relaunch(false) checks the 5 coins were saved.
            Host.Run(0.3f);
            Assert.True(coin.transform.position.y > startY);
            Host.Run(2f);
            Assert.False(coin.gameObject.activeSelf);
            Assert.Equal(5, Coins);
            Assert.Equal("5", Object.FindObjectsOfType<CoinDisplay>().Single().Text.text);

            Relaunch(false);
            Assert.Equal(5, Coins);
        }

        [Fact]
        public void FirstLaunchGivesTheStartRubiesOnce()
        {
            EnterHome();
            Assert.Equal(10, Rubies);
            Assert.Equal("10", Object.FindObjectsOfType<RubyDisplay>().Single().Text.text);

            // A second launch must not add another 10, so the start rubies are given once.
            Relaunch(false);
            Assert.Equal(10, Rubies);
        }

        // 2. Shop

        [Fact]
        public void FoodStorePagesWithPricesAndBuyAddsOneWithAPopup()
        {
            EnterHome();
            // 30 coins cover the 15 Carrot: 30 - 15 = 15 remains. The pages run Apple, Carrot,
            // Cake, with Prev hidden on the first page and Next hidden on the last.
            Earn(30);
            Host.Click(HomeScene.FoodStoreButton);
            Host.Run(1f);
            Assert.Equal(1f, Store.Lerper.Value);
            Assert.Equal(("Apple", "10@", "0"), (Shown, Price, Store.CountText.text));
            Assert.False(Store.PrevObjectButton.gameObject.activeSelf);

            Host.Click(Store.NextObjectButton);
            Assert.Equal(("Carrot", "15@"), (Shown, Price));
            Host.Click(Store.BuyButton);
            Assert.Equal(15, Coins);
            Assert.Equal(("1", 1), (Store.CountText.text, Owned("Carrot")));
            // The inventory's change popup is checked after 0.1 s.
            Host.Run(0.1f);
            Assert.True(Inventory.Instance.ValueChangedLabel.gameObject.activeSelf);

            Host.Click(Store.NextObjectButton);
            Assert.Equal(("Cake", "30@"), (Shown, Price));
            Assert.False(Store.NextObjectButton.gameObject.activeSelf);
        }

        [Fact]
        public void BuyNeedsTheWholePrice()
        {
            EnterHome();
            // 39 is one short of the 40 Ball, so the button is not interactable and a click
            // changes nothing; after Earn(1) the store is reopened, the buy leaves 0, and 0 < 40
            // disables the button again.
            Earn(39);
            Host.Click(HomeScene.ToyStoreButton);
            Assert.Equal(("Ball", "40@"), (Shown, Price));
            Assert.False(Store.BuyButton.interactable);
            Host.Click(Store.BuyButton);
            Assert.Equal((39, 0), (Coins, Owned("Ball")));

            Earn(1);
            Host.Click(HomeScene.ToyStoreButton);
            Host.Click(Store.BuyButton);
            Assert.Equal((0, 1), (Coins, Owned("Ball")));
            Assert.False(Store.BuyButton.interactable);
        }

        [Fact]
        public void InventoryPagesThroughOwnedItemsOnly()
        {
            EnterHome();
            // With nothing owned, the place button and count stay hidden.
            Host.Click(Inventory.Instance.OpenInventoryButton);
            Assert.False(Store.PlaceButton.gameObject.activeSelf);
            Assert.False(Store.CountText.gameObject.activeSelf);

            // Foods[0] and Foods[2] are Apple and Cake; Carrot is skipped, so Next goes straight
            // from Apple to Cake and then hides.
            Inventory.Instance.AddObject(Prefabs.Foods[0]);
            Inventory.Instance.AddObject(Prefabs.Foods[2]);
            Host.Click(Inventory.Instance.OpenInventoryButton);
            Assert.True(Store.InventoryTitle.gameObject.activeSelf);
            Assert.False(Store.BuyButton.gameObject.activeSelf);
            Assert.Equal(("Apple", "1"), (Shown, Store.CountText.text));
            Host.Click(Store.NextObjectButton);
            Assert.Equal("Cake", Shown);
            Assert.False(Store.NextObjectButton.gameObject.activeSelf);
        }

        // 7. Daily bonus

        private static DailyBonusController Calendar => MainMenuScene.DailyBonus;

        /// <summary>
        /// Array.FindIndex gives -1 when no item is marked today, which the theory uses for a shut
        /// calendar.
        /// </summary>
        private static int TodayIndex => Array.FindIndex(Calendar.Items, item => item.TodayText.gameObject.activeSelf);

        [Fact]
        public void NewDayOpensTheCalendarAndClaimPaysSavesAndReminds()
        {
            // Clearing first lets Single count only this test's reminder; no scene is entered, so
            // the calendar must open by itself within a second of launch.
            NotificationManager.Sent.Clear();
            Host.Run(1f);
            Assert.Equal(1f, Calendar.Lerper.Value);
            // A fresh save shows item 0 as today, item 1 as tomorrow and a 50 coin bonus.
            Assert.Equal((0, 1, "50@"), (TodayIndex, Array.FindIndex(Calendar.Items, item => item.TomorrowText.gameObject.activeSelf), Calendar.TodayBonusText.text));

            Host.Click(Calendar.GetRewardButton);
            Host.Run(1f);
            // Claiming must close the calendar, pay 50, save index 0 and a reward day within a
            // minute of now, and send one reminder one day ahead whose text contains "100".
            Assert.Equal(0f, Calendar.Lerper.Value);
            Assert.Equal(50, Coins);
            Assert.Equal(0, Stable.LastDailyRewardIndex);
            Assert.True((DateTime.UtcNow - DateTime.Parse(Stable.DailyRewardDay)).TotalMinutes < 1);
            SentNotification reminder = NotificationManager.Sent.Single();
            Assert.Equal(TimeSpan.FromDays(1), reminder.Delay);
            Assert.Contains("100", reminder.Message);

            // On the same day a relaunch must not open the calendar again or pay twice.
            Relaunch(false);
            Host.Run(1f);
            Assert.False(Calendar.Lerper.Began);
            Assert.Equal(50, Coins);
        }

        [Theory]
        [InlineData(25, 0, 1)]   // the next day continues the cycle
        [InlineData(73, 1, 0)]   // a missed day starts again at day one
        [InlineData(7 * 24 + 1, 6, 0)] // after the last day, day one
        [InlineData(47, 1, -1)]  // whole days only: day 1 was already claimed
        [InlineData(23, 0, -1)]  // less than a day
        public void CalendarOpensOnTheDayDue(int hoursSinceCycleStart, int lastIndex, int dueIndex)
        {
            // The saved day is written with DateTime.ToString in the current culture, the same
            // format DateTime.Parse reads back in the claim test. Example: 25 hours back with last
            // index 0 must open on item 1.
            Stable.DailyRewardDay = DateTime.UtcNow.AddHours(-hoursSinceCycleStart).ToString();
            Stable.LastDailyRewardIndex = lastIndex;
            Relaunch(false);
            Host.Run(1f);
            // When dueIndex is -1 the calendar must not begin and no item is marked today.
            Assert.Equal(dueIndex >= 0, Calendar.Lerper.Began);
            Assert.Equal(dueIndex, TodayIndex);
        }

        [Fact]
        public void WithoutNetworkTheCalendarStaysShut()
        {
            Stable.DailyRewardDay = DateTime.UtcNow.AddHours(-25).ToString();
            Relaunch(false);
            // Reachability is set after the relaunch and the main menu reloaded, so the calendar
            // check runs offline; 25 hours back would otherwise open it, as in the first theory
            // case.
            Application.internetReachability = NetworkReachability.NotReachable;
            UnityEngine.SceneManagement.SceneManager.LoadScene(MainMenuScene.Name);
            Host.Run(1f);
            Assert.False(Calendar.Lerper.Began);
        }

        // 8. Loot box

        private static LootBoxUIController Box => LootBoxScene.Controller;

        /// <summary>
        /// EnterHome then Relaunch(false) saves the first-launch state and returns to the main
        /// menu; reachability is set before the click so the loot box scene starts with it.
        /// </summary>
        private void EnterLootBox(bool network = true)
        {
            EnterHome();
            Relaunch(false);
            Application.internetReachability = network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            Host.Click(MainMenuScene.LootBoxButton);
            Assert.True(Host.RunUntilScene(LootBoxScene.Name));
            Host.Run(1f);
        }

        [Fact]
        public void LootBoxOpensIntoAnItemThenCountsDownAndRubiesCutAnHour()
        {
            NotificationManager.Sent.Clear();
            EnterLootBox();
            Assert.True(Box.OpenLootBoxButton.gameObject.activeSelf);

            // The seed fixes the roll; the test relies on seed 2 giving an item, whose sprite name
            // is the inventory key.
            UnityEngine.Random.InitState(2);
            Host.Click(Box.OpenLootBoxButton);
            Host.Run(1f);
            Assert.Equal(1f, Box.LootWindowLerper.Value);
            Assert.False(Box.LootObjectCount.gameObject.activeSelf);
            Assert.Equal(1, Owned(Box.LootWindowObjectImage.sprite.name));
            Assert.False(Box.OpenLootBoxButton.gameObject.activeSelf);
            // Opening starts a wait of just under 24 hours.
            Assert.StartsWith("23:59:5", Box.RemainingTimeText.text);

            // One purchase costs 3 rubies (10 - 3 = 7) and takes an hour off, and the latest
            // notification is moved to 23 hours, compared to whole minutes.
            Host.Click(LootBoxScene.ReduceTimeButton.Button);
            Host.Run(0.1f);
            Assert.Equal(7, Rubies);
            Assert.StartsWith("22:59:5", Box.RemainingTimeText.text);
            Assert.Equal(TimeSpan.FromHours(23).TotalMinutes, NotificationManager.Sent.Last().Delay.TotalMinutes, 0);

            Host.Click(Box.BackButton);
            Assert.True(Host.RunUntilScene(HomeScene.Name));
        }

        [Fact]
        public void CoinLootShowsItsAmountAndPaysIt()
        {
            EnterLootBox();
            UnityEngine.Random.InitState(3);
            Host.Click(Box.OpenLootBoxButton);
            Assert.True(Box.LootObjectCount.gameObject.activeSelf);
            // The wallet starts at 0, so the shown amount must equal the balance; seed 3 gives
            // coins between 100 and 500 and no item.
            Assert.Equal(int.Parse(Box.LootObjectCount.text), Coins);
            Assert.InRange(Coins, 100, 500);
            Assert.Empty(Game.InventoryData.ObjectsDict);
        }

        [Fact]
        public void BoxBeforeItsTimeStaysShutUntilBoughtHoursCoverTheWait()
        {
            // Received 23.5 hours ago leaves 29 minutes, and opening early does nothing.
            Stable.LootBoxReceivedDateTime = DateTime.UtcNow.AddMinutes(-23 * 60 - 30).ToString();
            EnterLootBox();
            Assert.StartsWith("00:29:", Box.RemainingTimeText.text);
            Host.Click(Box.OpenLootBoxButton);
            Assert.Equal(0f, Box.LootWindowLerper.Value);

            // 10 - 8 = 2 rubies is below the 3 an hour costs, so nothing is spent and no extra
            // time saved; after adding 1, spending 3 covers the 29 minutes and the open button
            // shows.
            MasterOfCoin.Instance.RubyValue.AddValue(-8);
            Host.Run(0.1f);
            Host.Click(LootBoxScene.ReduceTimeButton.Button);
            Assert.Equal((2, 0f), (Rubies, Stable.ExtraLootBoxTime));

            MasterOfCoin.Instance.RubyValue.AddValue(1);
            Host.Run(0.1f);
            Host.Click(LootBoxScene.ReduceTimeButton.Button);
            Host.Run(0.1f);
            Assert.Equal(0, Rubies);
            Assert.True(Box.OpenLootBoxButton.gameObject.activeSelf);
        }

        [Fact]
        public void WithoutNetworkTheBoxWaitsForTheNoNetworkWindow()
        {
            // Offline, the no-network window shows and the box does not; Repeat while still
            // offline keeps the window up.
            EnterLootBox(false);
            Assert.Equal(1f, Box.NoNetworkUI.ShowHideLerper.Value);
            Assert.False(Box.LootBoxShowHideLerper.Began);

            Host.Click(Box.NoNetworkUI.RepeatButton);
            Host.Run(1f);
            Assert.Equal(1f, Box.NoNetworkUI.ShowHideLerper.Value);

            // Once reachable, Repeat must hide the window and show the box.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Host.Click(Box.NoNetworkUI.RepeatButton);
            Host.Run(1f);
            Assert.Equal(0f, Box.NoNetworkUI.ShowHideLerper.Value);
            Assert.Equal(1f, Box.LootBoxShowHideLerper.Value);
            Assert.True(Box.OpenLootBoxButton.gameObject.activeSelf);
        }

        // 9. Ads

        [Fact]
        public void BannerShowsAfterTwoSecondsForAMinuteThenHidesForOneEvenWhilePaused()
        {
            EnterHome();
            // Paused first; the banner is absent at 1.5 s, shown at 2.5 s and still at 61.5 s,
            // hidden at 62.5 s and shown again at 63.5 s.
            Host.Click(HomeScene.Pauser.GetComponent<Button>());
            Host.Run(1.5f);
            Assert.False(AdManager.Instance.BannerShown);
            Host.Run(1f);
            Assert.True(AdManager.Instance.BannerShown);
            Host.Run(59f);
            Assert.True(AdManager.Instance.BannerShown);
            Host.Run(1f);
            Assert.False(AdManager.Instance.BannerShown);
            Host.Run(1f);
            Assert.True(AdManager.Instance.BannerShown);
        }

        [Fact]
        public void WatchedRewardedVideoGivesOneRubyAndResumesTheGame()
        {
            EnterHome();
            // Pausing must not bring up the Yes button; after Show and Yes, half a second later
            // rubies go from 10 to 11, time scale is back at 1 and the pause menu is closed.
            var video = Object.FindObjectsOfType<RewardedVideoUI>().Single();
            Assert.True(video.ShowVideoButton.gameObject.activeSelf);
            Host.Click(HomeScene.Pauser.GetComponent<Button>());
            Assert.False(video.YesButton.gameObject.activeInHierarchy);

            Host.Click(video.ShowVideoButton);
            Host.Click(video.YesButton);
            Assert.False(video.YesButton.gameObject.activeInHierarchy);
            Host.Run(0.5f);
            Assert.Equal(11, Rubies);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(HomeScene.Pauser.PauseMenu.activeSelf);
        }
    }
}
