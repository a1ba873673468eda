/*
 * Options button that toggles the music source's mute flag and labels itself with the localized On
 * or Off state.
 */
using Assets.Plugins.RichUnity.Audio;
using SmartLocalization;

namespace Assets.Scripts.UI.OptionsButtons
{
  public class ChangeMusicButton : LocalizedTextButton
  {
    AudioManager audioManager;
    
    public override void Awake()
    {
      base.Awake();
      audioManager = AudioManager.Instance;
    }

    protected override void OnClick()
    {
      audioManager.MusicSource.mute = !audioManager.MusicSource.mute;
      // The label is refreshed at once so it matches the new mute state.
      OnChangeLanguage(LanguageManager);
    }

    protected override void OnChangeLanguage(LanguageManager languageManager)
    {
      string text = audioManager.MusicSource.mute ? languageManager.GetTextValue("Options.Off") : languageManager.GetTextValue("Options.On");
      Text.text = languageManager.GetTextValue("Options.Music")+": "+text;
    }
  }
}
