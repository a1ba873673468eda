/*
 * Options button that cycles through the supported languages on each click and shows "Language: "
 * plus the loaded language's abbreviation.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.UI.OptionsButtons
{
  public class ChangeLanguageButton : LocalizedTextButton
  {
    List<SmartCultureInfo> languages;
    int currentLanguageIndex;

    public override void Awake()
    {
      base.Awake();
      languages = LanguageManager.GetSupportedLanguages();
      // FindIndex gives -1 if the loaded culture is not in the list, so the first click then
      // selects index 0.
      currentLanguageIndex = languages.FindIndex(
        language =>
          language.languageCode.Equals(LanguageManager.CurrentlyLoadedCulture.languageCode));
    }

    protected override void OnClick()
    {
      currentLanguageIndex++;
      // Wraps around: with three languages, index 2 becomes 3 and is reset to 0.
      if (currentLanguageIndex == languages.Count)
      {
        currentLanguageIndex = 0;
      }
      LanguageManager.ChangeLanguage(languages[currentLanguageIndex]);
    }

    protected override void OnChangeLanguage(LanguageManager languageManager)
    {
      Text.text = languageManager.GetTextValue("Options.Language")+": "+languageManager.GetTextValue("Options.LanguageAbbreviation");
    }
  }
}
