using System.Globalization;
using ZenreVex.Config;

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

        /// <summary>
        /// Before the program loads, every thread is set to read the program's texts in its
        /// language (ConfigLanguage.Language): ru for Русский, en-US otherwise. Numbers and dates
        /// keep the user's formats unless a language was picked (App.OnStartup).
        /// </summary>
        public static void OnPreviewApplicatonLoading()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(ConfigLanguage.I.Language == Languages.Русский ? "ru" : "en-US");
        }

        /// <summary>
        /// The ending a word's root takes with the number: in English "Last" and "Month" give "Last
        /// 1 month", "Last 3 months"; in Russian "Последни" and "месяц" give "Последний 1 месяц",
        /// "Последние 3 месяца", "Последние 5 месяцев".
        /// </summary>
        public static string GetNumericSuffix(int number, NumericStringKeys key, Languages language)
        {
            var lastTwoDigits = number % 100;
            var lastDigit = number % 10;
            var isOne = lastDigit == 1 && lastTwoDigits != 11;
            var isFew = lastDigit >= 2 && lastDigit <= 4 && (lastTwoDigits < 12 || lastTwoDigits > 14);

            if (language == Languages.Русский)
            {
                switch (key)
                {
                    case NumericStringKeys.Last:
                        return isOne ? "й" : "е";
                    default:
                        return isOne ? string.Empty : isFew ? "а" : "ев";
                }
            }

            switch (key)
            {
                case NumericStringKeys.Last:
                    return string.Empty;
                default:
                    return number == 1 ? string.Empty : "s";
            }
        }
    }
}
