/*
 * Holds one application-wide ResourceDictionary and switches its Source between three language
 * XAML files. The enum overload of SetLanguage picks the file, and the string overload maps a name
 * to the enum, falling back to english. GetResourceDictionary creates the dictionary on first use
 * with english. GetString reads localized text by key, so it depends on the dictionary having been
 * created first.
 */
using System;
using System.Windows;

namespace BatchTool
{
    #region LanguageManager
    public static class LanguageManager
    {
        #region Parameters
        public enum LanguageName
        {
            english,
            german,
            french
        };

        /// <summary>
        /// Created once, on the first SetLanguage; later calls only change its Source, so callers
        /// holding this object keep using the same instance.
        /// </summary>
        private static ResourceDictionary ActiveResourceDictionary;
        #endregion

        #region Methods
        /// <summary>
        /// Sets the programs Language. Language has to be added in the
        /// GetResourceDictionary method.
        /// List of all available Cultures:
        /// https://msdn.microsoft.com/en-us/library/system.globalization.culturetypes(v=vs.110).aspx
        /// </summary>
        /// <param name="newLanguage"></param>
        public static void SetLanguage(LanguageName newLanguage)
        {
            if (ActiveResourceDictionary == null)
                ActiveResourceDictionary = new ResourceDictionary();

            // An enum value that no case lists leaves the current Source unchanged.
            switch (newLanguage)
            {
                case LanguageName.german:
                    ActiveResourceDictionary.Source = new Uri(@"..\LanguageManager\German.xaml", UriKind.Relative);
                    break;
                case LanguageName.english:
                    ActiveResourceDictionary.Source = new Uri(@"..\LanguageManager\English.xaml", UriKind.Relative);
                    break;
                case LanguageName.french:
                    ActiveResourceDictionary.Source = new Uri(@"..\LanguageManager\French.xaml", UriKind.Relative);
                    break;
            }
        }

        /// <summary>
        /// Sets the programs Language.
        /// </summary>
        /// <param name="newLanguageFromString"></param>
        public static void SetLanguage(string newLanguageFromString)
        {
            // The comparison is case-sensitive against the enum names: "french" selects French,
            // but "French" or "" falls through to english.
            if (newLanguageFromString == LanguageName.german.ToString())
                SetLanguage(LanguageName.german);
            else if (newLanguageFromString == LanguageName.french.ToString())
                SetLanguage(LanguageName.french);
            else
                SetLanguage(LanguageName.english);
        }

        public static LanguageName Language { get; private set; }

        #region Getter
        public static ResourceDictionary GetResourceDictionary()
        {
            // Defaults to english when no language has been set yet.
            if (ActiveResourceDictionary == null)
            {
                SetLanguage(LanguageName.english);
            }
            return ActiveResourceDictionary;
        }

        public static string GetString(string key)
        {
            // Requires the dictionary to exist and the key to be present; otherwise ToString is
            // called on null and throws.
            return ActiveResourceDictionary[key].ToString();
        }
        #endregion
        #endregion
    }
    #endregion
}
