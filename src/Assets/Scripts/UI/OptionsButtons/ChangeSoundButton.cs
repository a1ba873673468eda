/*
 * Options button that toggles AudioManager.SoundOn and labels itself with the localized On or Off
 * state.
 */
using Assets.Plugins.RichUnity.Audio;
using SmartLocalization;

namespace Assets.Scripts.UI.OptionsButtons
{
  public class ChangeSoundButton : LocalizedTextButton
  {
    AudioManager audioManager;
    
    public override void Awake()
    {
      base.Awake();
      audioManager = AudioManager.Instance;
    }

    protected override void OnClick()
    {
      audioManager.SoundOn = !audioManager.SoundOn;
      // Refreshing the label right after the toggle keeps the On or Off text in step with SoundOn.
      OnChangeLanguage(LanguageManager);
    }

    protected override void OnChangeLanguage(LanguageManager languageManager)
    {
      string text = !audioManager.SoundOn ? languageManager.GetTextValue("Options.Off") : languageManager.GetTextValue("Options.On");
      Text.text = languageManager.GetTextValue("Options.Sound")+": "+text;
    }
  }
}
