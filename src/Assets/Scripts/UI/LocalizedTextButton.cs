/*
 * Base for buttons whose text follows the current language. Awake caches the Text and the
 * LanguageManager, subscribes the subclass's OnChangeLanguage and wires its OnClick to the Button.
 * OnEnable reapplies the language every time the object is enabled, so text is current even after
 * changes missed while it was disabled.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public abstract class LocalizedTextButton : MonoBehaviour
    {
        public Text Text { get; private set; }
        public LanguageManager LanguageManager { get; private set; }

        protected abstract void OnClick();
        protected abstract void OnChangeLanguage(LanguageManager languageManager);

        public virtual void Awake()
        {
            Text = GetComponent<Text>();
            LanguageManager = LanguageManager.Instance;

            LanguageManager.OnChangeLanguage += OnChangeLanguage;

            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public virtual void OnEnable()
        {
            OnChangeLanguage(LanguageManager);
        }
        public virtual void OnDestroy()
        {
            // The unsubscription is skipped when no manager instance exists.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }
    }
}
