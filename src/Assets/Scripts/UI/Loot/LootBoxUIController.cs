/*
 * Drives the loot box screen. It shows either an openable box or a locked box with a countdown and
 * a video reward group, opens the box through LootBoxManager, and then shows and grants the
 * reward. Any step that needs the network goes through NoNetworkUI when NetworkDateTime reports no
 * connection; the pending action is put on the panel lerper's DecreasingBeginEvent, so it waits
 * until the panel starts hiding. Start reads the return scene and configures the view, Update
 * swaps the locked view back once the box can be opened, and resuming the app re-initialises
 * LootBoxManager before configuring again.
 */
using System.Collections.Generic;
using Assets.Scripts.Coins;
using Assets.Scripts.DailyGift;
using Assets.Scripts.Loot;
using Assets.Scripts.Loot.LootBoxes;
using Assets.Scripts.Managers;
using Assets.Scripts.Save;
using Assets.Scripts.Save.Data;
using static Assets.Scripts.Save.Data.InventoryData;
using Assets.Scripts.Save.DataLoaders;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.Loot;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Loot
{
  public class LootBoxUIController : MonoBehaviour
  {
    public NoNetworkUIController NoNetworkUI;
    public LootBox LootBox;
    public Button BackButton;
    
    /// <summary>
    /// Stays null when no PPNGameData exists, and the back button then returns to the main menu.
    /// </summary>
    SceneData sceneData;
    public Plugins.RichUnity.Lerps.Lerper LootBoxShowHideLerper;
    public Button OpenLootBoxButton;
    public GameObject LootBoxShadow;
    public Text OpenTheGiftText;
    public Text RemainingTimeText;
    public GameObject VideoRewardGroup;
    public Image DisabledLootBoxImage;

    public SoundSource LootBoxOpeningSound;

    public Plugins.RichUnity.Lerps.Lerper LootWindowLerper;
    public Image LootWindowObjectImage;

    public Sprite CoinSprite;
    public Text LootObjectCount;

    /// <summary>
    /// Shortcut into the shared Inventory singleton's object table, so reading it needs
    /// Inventory.Instance to exist.
    /// </summary>
    public Dictionary<string, InventoryObjectData> ObjectsDict => Inventory.Instance.InventoryData.ObjectsDict;

    public void Start()
    {
      OpenLootBoxButton.onClick.AddListener(OnOpenLootBoxButtonClick);
      BackButton.onClick.AddListener(OnBackButtonClick);
      
      // GetData can return null when no game data exists; sceneData is then left null and
      // OnBackButtonClick falls back to the main menu.
      var gameData = DataSaveManager.Instance.GetData<PPNGameData>();
      
      if (gameData != null)
      {
        sceneData = gameData.SceneData;
      }
      
      ConfigureUIWithNetworkCheck();
    }

    private void ConfigureUIWithNetworkCheck()
    {
      if (NetworkDateTime.NetworkReachable == false)
      {
        // Listeners are cleared first so that only ConfigureUI runs when the panel hides, not
        // actions queued by earlier offline attempts on the same shared panel.
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.RemoveAllListeners();
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.AddListener(ConfigureUI);
        NoNetworkUI.Show();
      }
      else
      {
        ConfigureUI();
      }
    }

    public void ConfigureUI()
    {
      if (LootBoxManager.Instance.LootBoxCanBeOpenedNoNetwork)
      {
        ShowEnabledLootBox();
      }
      else
      {
        ShowDisabledLootBox();
      }
      
      // Increase runs on every configure, including the repeats after a resume, so the box view is
      // shown each time.
      LootBoxShowHideLerper.Increase();
      Debug.Log("LootBoxUI was configured");
    }

    /// <summary>
    /// The enabled and disabled views toggle the same six objects in opposite ways; Update relies
    /// on RemainingTimeText being active to tell that the disabled view is on screen.
    /// </summary>
    private void ShowEnabledLootBox()
    {
      OpenLootBoxButton.gameObject.SetActive(true);
      LootBoxShadow.gameObject.SetActive(true);
      OpenTheGiftText.gameObject.SetActive(true);
      DisabledLootBoxImage.gameObject.SetActive(false);
      RemainingTimeText.gameObject.SetActive(false);
      VideoRewardGroup.gameObject.SetActive(false);
    }

    private void ShowDisabledLootBox()
    {
      OpenLootBoxButton.gameObject.SetActive(false);
      LootBoxShadow.gameObject.SetActive(false);
      OpenTheGiftText.gameObject.SetActive(false);
      DisabledLootBoxImage.gameObject.SetActive(true);
      RemainingTimeText.gameObject.SetActive(true);
      VideoRewardGroup.gameObject.SetActive(true);
    }

    private void OnOpenLootBoxButtonClick()
    {
      if (NetworkDateTime.NetworkReachable)
      {
        OpenLootBox();
      }
      else
      {
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.RemoveAllListeners();
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.AddListener(OpenLootBox);
        NoNetworkUI.Show();
      }
    }

    /// <summary>
    /// Public so it can be queued on NoNetworkUI. The openability check is repeated here because a
    /// deferred call can run well after the click, when the state may have changed.
    /// </summary>
    public void OpenLootBox()
    {
      if (LootBoxManager.Instance.LootBoxCanBeOpenedNoNetwork)
      {
        var loot = LootBoxManager.Instance.OpenLootBox(LootBox);
        
        // loot.Item uses Unity's object truth test. A missing item means the loot is coins, shown
        // as CoinSprite with Amount as the count, while an item shows its child SpriteRenderer's
        // sprite with the count hidden.
        if (loot.Item)
        {
          LootObjectCount.gameObject.SetActive(false);
          LootWindowObjectImage.sprite = loot.Item.GetComponentInChildren<SpriteRenderer>().sprite;
        }
        else
        {
          LootObjectCount.gameObject.SetActive(true);
          LootObjectCount.text = loot.Amount.ToString();
          LootWindowObjectImage.sprite = CoinSprite;
        }
        
        // SetNativeSize resizes the image to the chosen sprite's own pixel size, because item
        // sprites and the coin sprite can differ.
        LootWindowObjectImage.SetNativeSize();

        LootWindowLerper.Increase();
        
        // The reward is granted after the window starts showing: an item goes into Inventory, and
        // coins are added to the MasterOfCoin value.
        if (loot.Item)
        {
          Inventory.Instance.AddObject(loot.Item);
        }
        else
        {
          MasterOfCoin.Instance.CoinValue.AddValue(loot.Amount);
        }
        
        LootBoxOpeningSound.PlaySound(1f, 1f, false);
        
        // Switching to the disabled view turns RemainingTimeText on, which makes Update start
        // refreshing the countdown.
        ShowDisabledLootBox();
      }
    }

    
    private void OnBackButtonClick()
    {
      LocationChangeManager.Instance.BeginChangeLocation(sceneData != null ? sceneData.SceneName : "MainMenu", true);
    }
    
    public void Update()
    {
      // Does work only while the disabled view is shown. Once the box is openable,
      // ShowEnabledLootBox hides RemainingTimeText, so this check stays idle until the next
      // opening.
      if (RemainingTimeText.gameObject.activeSelf)
      {
        if (LootBoxManager.Instance.LootBoxCanBeOpenedNoNetwork)
        {
          ShowEnabledLootBox();
        }
        else
        {
          // Otherwise the countdown text is rewritten every frame from the manager's formatted
          // remaining time.
          RemainingTimeText.text = LootBoxManager.Instance.LootBoxRemainingTimeHHMMSS;
        }
      }
    }

    private void OnResumeConfigureUI()
    {
      // TryToInit comes first so that ConfigureUI reads openability from refreshed manager state
      // after the pause.
      LootBoxManager.Instance.TryToInit();
      ConfigureUI();
    }
    
    private void OnApplicationPause(bool pauseStatus)
    { 
      // Only resuming (pauseStatus false) is handled; pausing does nothing here.
      if (pauseStatus == false)
      {
        if (NetworkDateTime.NetworkReachable == false)
        {
          NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.RemoveAllListeners();
          NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.AddListener(OnResumeConfigureUI);
          NoNetworkUI.Show();
        }
        else
        {
          OnResumeConfigureUI();
        }
      }
    }
  }
}
