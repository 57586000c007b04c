// Stand-in for R2API's LanguageAPI: keeps each added text per language in memory, where the host
// looks a token up as the game would.
using System.Collections.Generic;

namespace R2API
{
    public static class LanguageAPI
    {
        private static readonly Dictionary<string, Dictionary<string, string>> TextsByLanguage =
            new Dictionary<string, Dictionary<string, string>>();

        public static void Add(string key, string value, string language)
        {
            Dictionary<string, string> texts;
            if (!TextsByLanguage.TryGetValue(language, out texts))
            {
                texts = new Dictionary<string, string>();
                TextsByLanguage.Add(language, texts);
            }

            texts[key] = value;
        }

        /// <summary>
        /// Returns the text added for the key under the language, or null when there is none.
        /// </summary>
        public static string GetString(string key, string language)
        {
            Dictionary<string, string> texts;
            string value;
            return TextsByLanguage.TryGetValue(language, out texts) && texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
