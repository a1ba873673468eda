/*
 * Button that reloads the current location without saving, so a minigame restarts.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
  public class RepeatMinigameButton : MonoBehaviour
  {
    public Button Button;
    
    public void Start()
    {
      Button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
      LocationChangeManager.Instance.ReloadLocation(needSave:false);
    }
  }
}
