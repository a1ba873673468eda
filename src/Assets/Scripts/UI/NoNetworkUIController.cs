/*
 * Panel shown when the network is missing. Its repeat button hides it once NetworkDateTime reports
 * a connection and otherwise shows it again. Other controllers hook their deferred actions onto
 * ShowHideLerper's hide.
 */
using Assets.Scripts.DailyGift;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
  
  public class NoNetworkUIController : MonoBehaviour
  {
    
    public Button RepeatButton;
    public Lerper ShowHideLerper;
    public void Start()
    {
      RepeatButton.onClick.AddListener(OnRepeatButtonClick);
    }

    public void OnRepeatButtonClick()
    {
      if (NetworkDateTime.NetworkReachable)
      {
        // Hide calls Decrease, the point where callers' DecreasingBeginEvent handlers are meant to
        // run.
        Hide();
      }
      else
      {
        Show();
      }
    }

    public void Show()
    {
      ShowHideLerper.Increase();
    }

    public void Hide()
    {
      ShowHideLerper.Decrease();
    }
  }
}
