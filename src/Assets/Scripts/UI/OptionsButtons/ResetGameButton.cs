/*
 * Options button whose ResetGame deletes the saved game through PPNGameDataLoader. The button is
 * interactable only while a save exists, and clicking it only refreshes its text.
 */
using Assets.Scripts.Save.DataLoaders;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.UI;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.UI.OptionsButtons
{
  public class ResetGameButton : LocalizedTextButton
  {
    /// <summary>
    /// Set by UpdateButton, which first runs in Start; ResetGame needs that to have happened.
    /// </summary>
    PPNGameDataLoader gameDataLoader;
    TextFontSwitcher textFontSwitcher;

    public override void Awake()
    {
      base.Awake();
    }

    public void Start()
    {
      textFontSwitcher = GetComponent<TextFontSwitcher>();
      UpdateButton();
    }

    public void UpdateButton()
    {
      // The loader is fetched again on each update, so SourceExists reflects the current save
      // state.
      gameDataLoader = DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>();
      if (gameDataLoader.SourceExists)
      {
        textFontSwitcher.SetFont(false);
        GetComponent<UnityEngine.UI.Button>().interactable = true;
      }
      else
      {
        textFontSwitcher.SetFont(true);
        GetComponent<UnityEngine.UI.Button>().interactable = false;
      }
    }

    public void ResetGame()
    {
      gameDataLoader.DeleteSource();
      // After deleting the source, "PonyCreation" is also removed from the loader's scene names.
      DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>().RemoveSceneName("PonyCreation");
    }

    protected override void OnClick()
    {
      OnChangeLanguage(LanguageManager);
    }

    protected override void OnChangeLanguage(LanguageManager languageManager)
    {
      Text.text = languageManager.GetTextValue("Options.ResetGame");
    }
  }
}
