/*
 * Options button that starts the tutorial and resumes the game. It is greyed out and not clickable
 * until at least one pony exists.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Tutorial;
using Assets.Plugins.RichUnity.UI;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.UI.OptionsButtons
{
  public class HowToPlayButton : LocalizedTextButton
  {
    public override void Awake()
    {
      base.Awake();
    }

    public void Start()
    {
      OnChangeLanguage(LanguageManager);
      // UpdateButton runs in Start and in every OnEnable, so the state follows the pony count each
      // time the options are shown.
      UpdateButton();
    }

    public void OnEnable()
    {
      UpdateButton();
    }

    public void UpdateButton()
    {
      // With zero ponies, the font switcher is set to its alternate font and the button is made
      // non-interactable.
      if (global::Ponies.PoniesManager.Instance.Ponies.Count > 0)
      {
        GetComponent<TextFontSwitcher>().SetFont(false);
        GetComponent<UnityEngine.UI.Button>().interactable = true;
      }
      else
      {
        GetComponent<TextFontSwitcher>().SetFont(true);
        GetComponent<UnityEngine.UI.Button>().interactable = false;
      }
    }

    public void BeginTutorial()
    {
      TutorialController.Instance.BeginTutorial();
      // The game is resumed right after the tutorial begins, so it runs unpaused.
      GamePauser.Instance.Resume();
    }
    
    protected override void OnClick()
    {
      OnChangeLanguage(LanguageManager);
      BeginTutorial();
    }
    
    protected override void OnChangeLanguage(LanguageManager languageManager)
    {
      Text.text = languageManager.GetTextValue("Tutorial.HowToPlay");
    }
  }
}
