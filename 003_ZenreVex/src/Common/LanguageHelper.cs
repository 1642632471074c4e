using System.Globalization;

namespace ZenreVex.Common
{
    public static class LanguageHelper
    {
        /// <summary>
        /// The language of the installed Windows: Русский for a Russian system, otherwise English.
        /// Read from the installed UI culture, so a language the user picked in the program does
        /// not change it.
        /// </summary>
        public static Languages GetDefaultLanguage()
        {
            return CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "ru" ? Languages.Русский : Languages.English;
        }
    }
}
