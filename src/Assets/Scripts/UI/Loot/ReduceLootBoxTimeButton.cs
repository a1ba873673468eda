/*
 * Rubies purchase that adds 3600 to LootBoxManager.ExtraLootBoxTime and reschedules the box
 * notification. When offline, the change is deferred until the no-network panel starts hiding.
 */
using Assets.Scripts.Loot;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Loot
{
  public class ReduceLootBoxTimeButton : BuyForRubiesButton
  {
    public NoNetworkUIController NoNetworkUI;
    public override void OnBuy()
    {
      // The base purchase runs first, whatever the network state; only the time change waits for a
      // connection.
      base.OnBuy();
      
      if (Assets.Scripts.DailyGift.NetworkDateTime.NetworkReachable)
      {
        ReduceLootBoxTime();
      }
      else
      {
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.RemoveAllListeners();
        NoNetworkUI.ShowHideLerper.DecreasingBeginEvent.AddListener(ReduceLootBoxTime);
        NoNetworkUI.Show();
      }
    }

    public void ReduceLootBoxTime()
    {
      LootBoxManager.Instance.ExtraLootBoxTime += 3600f;
      // The notification is set up again right after the change so it follows the new
      // ExtraLootBoxTime.
      LootBoxManager.Instance.SetUpNotification();
    }
  }
}
