/*
 * Menu button that switches to "LootBoxScene" when clicked and starts its attention animation once
 * LootBoxManager reports that a box can be opened.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Scripts.Loot;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Loot
{
  public class OpenLootBoxMenuButton : MonoBehaviour
  {
    public Lerper AnimationLerper;
    public Button Button;

    public void Start()
    {
      Button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
      LocationChangeManager.Instance.BeginChangeLocation("LootBoxScene", true);
    }

    public void Update()
    {
      if (LootBoxManager.Instance.LootBoxCanBeOpenedNoNetwork)
      {
        // Began is checked so Increase is not restarted every frame after the animation has begun.
        if (AnimationLerper.Began == false)
        {
          AnimationLerper.Increase();
        }
      }
    }
  }
}
