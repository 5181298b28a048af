// Stand-in for the SmartLocalization plug-in: a LanguageManager that reads the game's language
// files (Languages/<code>.txt beside the game, one "key=value" a line, "\n" for a line break).
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

        private static LanguageManager instance;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>Folders read for each language, in order; later ones add or replace keys.</summary>
        public static readonly List<string> LanguageFolders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Languages") };

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        public static bool HasInstance { get { return instance != null; } }

        /// <summary>The code of the loaded language.</summary>
        public string LoadedLanguage { get; private set; }

        /// <summary>A code with no language file keeps the loaded language.</summary>
        public void ChangeLanguage(string languageCode)
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            bool found = false;
            foreach (string folder in LanguageFolders)
            {
                string file = Path.Combine(folder, languageCode + ".txt");
                if (string.IsNullOrEmpty(languageCode) || !File.Exists(file)) continue;
                found = true;
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq <= 0 || line.StartsWith("#")) continue;
                    loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                }
            }
            if (!found) return;
            texts = loaded;
            LoadedLanguage = languageCode;
            OnChangeLanguage?.Invoke(this);
        }

        /// <summary>Null for a key the language does not hold.</summary>
        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string value) ? value : null;
        }

        /// <summary>Host: forget the loaded language, as a new run of the game.</summary>
        public static void ResetInstance() { instance = null; }
    }
}
