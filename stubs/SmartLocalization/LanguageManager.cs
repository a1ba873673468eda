// Stand-in for the SmartLocalization plug-in: reads the language files that ship with the game
// (Localization/<languageCode>.txt beside the game's binaries, one `key=value` per line, `\n` in a value = new line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        public const string DefaultLanguageCode = "en";

        private static LanguageManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public event Action<LanguageManager> OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static string LanguagesFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Localization"); }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Created on first use and kept across scene loads, so the loaded language stays until it is changed.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject("LanguageManager");
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<LanguageManager>();
                    instance.Load(new SmartCultureInfo(DefaultLanguageCode));
                }
                return instance;
            }
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return Directory.GetFiles(LanguagesFolder, "*.txt")
                .Select(path => Path.GetFileNameWithoutExtension(path))
                .OrderBy(code => code, StringComparer.Ordinal)
                .Select(code => new SmartCultureInfo(code))
                .ToList();
        }

        /// <summary>
        /// Null for a key the loaded language lacks.
        /// </summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            Load(cultureInfo);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        private void Load(SmartCultureInfo cultureInfo)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(LanguagesFolder, cultureInfo.languageCode + ".txt")))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\n");
                }
            }
            CurrentlyLoadedCulture = cultureInfo;
        }
    }
}
