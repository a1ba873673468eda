/*
 * Publishes the latest awakened instance and its Lerper through a static Instance for other
 * minigame code.
 */
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;

namespace Assets.Scripts.UI.Minigames
{
  public class MinigameCoinUI : MonoBehaviour
  {
    public static MinigameCoinUI Instance { get; private set; }

    public Lerper Lerper;

    public void Awake()
    {
      Instance = this;
    }
  }
}
