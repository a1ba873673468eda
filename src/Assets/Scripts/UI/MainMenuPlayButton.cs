/*
 * Main menu play button. If a saved game exists, it saves, reloads the "HomeScene" data and moves
 * to the scene named in the loaded SceneData without saving again. If no save exists, it goes to
 * "PonyCreation" instead.
 */
using Assets.Scripts.LocationChange;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Save.DataLoaders;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
  public class MainMenuPlayButton : MonoBehaviour
  {
    public Lerper MainMenuLerper;
    
    public void Awake()
    {
      GetComponent<Button>().onClick.AddListener(ChangeLocation);
    }

    private void ChangeLocation()
    {
      var gameDataLoader = DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>();
      
      if (gameDataLoader.SourceExists)
      {
        if (DataSaveManager.Instance != null)
        {
          DataSaveManager.Instance.Save();
          // Saving before Load keeps current state from being lost when the data is reloaded from
          // the save.
          bool loaded = DataSaveManager.Instance.Load("HomeScene");

          // On a failed load nothing happens; the menu stays open and no location change starts.
          if (loaded)
          {
            Debug.Log("Load HomeScene");
            PPNGameData gameData = DataSaveManager.Instance.GetData<PPNGameData>();
            // ChangeLocationNoSave is used because the data was just saved and reloaded above.
            GetComponent<LocationChangeProxy>().ChangeLocationNoSave(gameData.SceneData.SceneName);
            MainMenuLerper.Decrease();
          }
        }
      }
      else
      {
        GetComponent<LocationChangeProxy>().ChangeLocation("PonyCreation");
      }
    }
  }
}
