/*
 * Fills this object's Text from the localization table, using desktopLocalizedKey in desktop mode
 * and localizedKey otherwise. Start subscribes to language changes and applies the text once at
 * once; OnDestroy unsubscribes if a manager instance still exists.
 */
using Assets.Scripts.Managers;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [RequireComponent(typeof(Text))]
    public class Logo : MonoBehaviour
    {
        private Text textObject;

        public string localizedKey = "INSERT_KEY_HERE";

        public string desktopLocalizedKey = "INSERT_KEY_HERE";

        // Use this for initialization
        void Start()
        {
            textObject = GetComponent<Text>();
            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;

            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            // DesktopManager.Instance is read without a null check, so it must exist by the time
            // Start and any language change run.
            if (DesktopManager.Instance.DesktopModeOn)
            {
                textObject.text = LanguageManager.Instance.GetTextValue(desktopLocalizedKey); 
            }
            else
            {
                textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
            }
        }
    }
}
