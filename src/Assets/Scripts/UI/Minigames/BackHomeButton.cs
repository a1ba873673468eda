using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Assets.Plugins.RichUnity.Save;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
  /// <summary>
  /// Returns from a minigame to the scene recorded in the saved game data.
  /// </summary>
  public class BackHomeButton : MonoBehaviour
  {
    public Button Button;
    /// <summary>
    /// Null when no game data was found; OnClick then returns to the main menu.
    /// </summary>
    SceneData sceneData;
    public void Start()
    {
      Button.onClick.AddListener(OnClick);
      var gameData = DataSaveManager.Instance.GetData<PPNGameData>();
      
      if (gameData != null)
      {
        sceneData = gameData.SceneData;
      }
    }

    public void OnClick()
    {
      LocationChangeManager.Instance.BeginChangeLocation(sceneData != null ? sceneData.SceneName : "MainMenu", true);
    }
  }
}
