/*
 * Rubies purchase on the minigame game-over window that grants the earned coins a second time and
 * doubles the shown amount. After that, or when nothing was earned, it greys itself out.
 */
using Assets.Scripts.Coins;
using Assets.Plugins.RichUnity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
  
  public class DoubleCoinsButton : BuyForRubiesButton
  {
    public Image BackgroundImage;
    public Sprite DeactivatedBackgroundSprite;
    public TextFontSwitcher TextFontSwitcher;
    int earnedCoins;
    bool coinsSetted;
    
    public int EarnedCoins
    {
      get { return earnedCoins; }
      set
      {
        // Only the first assignment is kept. The later SetEarnedCoins(EarnedCoins*2) from OnBuy
        // updates the text but leaves the value unchanged, so earning 15 shows 30 and adds 15
        // more.
        if (coinsSetted == false)
        {
          coinsSetted = true;
          earnedCoins = value;
          if (earnedCoins == 0)
          {
            Deactivate();
          }
        }
      }
    }

    public void Deactivate()
    {
      BackgroundImage.sprite = DeactivatedBackgroundSprite;
      TextFontSwitcher.SetFont(true);
      // Disabling the component and the button together stops any further purchase.
      this.enabled = false;
      Button.interactable = false;
    }

    public override void OnBuy()
    {
      base.OnBuy();
      MinigameGameOverUI.Instance.SetEarnedCoins(EarnedCoins*2);
      MasterOfCoin.Instance.CoinValue.AddValue(EarnedCoins);
      Deactivate();
    }
  }
}
