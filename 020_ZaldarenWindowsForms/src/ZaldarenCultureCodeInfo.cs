using System;
using System.Globalization;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Maps each ZaldarenCultureCode member to the name of its language, in the language of the
    /// user interface, and to its culture name.
    /// </summary>
    internal static class ZaldarenCultureCodeInfo
    {
        public static string GetDescription(this ZaldarenCultureCode zaldarenCultureCode)
        {
            string name = zaldarenCultureCode switch
            {
                ZaldarenCultureCode.English => "en",
                ZaldarenCultureCode.French => "fr",
                ZaldarenCultureCode.German => "de",
                ZaldarenCultureCode.Spanish => "es",
                ZaldarenCultureCode.Portuguese => "pt",
                _ => throw new ArgumentOutOfRangeException(nameof(zaldarenCultureCode)),
            };
            return CultureInfo.GetCultureInfo(name).DisplayName;
        }

        /// <summary>
        /// The culture name of the user interface language, as the player's string tables name
        /// their languages (e.g. "en-US").
        /// </summary>
        public static string GetCode(ZaldarenCultureCode zaldarenCultureCode)
        {
            return zaldarenCultureCode switch
            {
                ZaldarenCultureCode.English => "en-US",
                ZaldarenCultureCode.French => "fr-FR",
                ZaldarenCultureCode.German => "de-DE",
                ZaldarenCultureCode.Spanish => "es-ES",
                ZaldarenCultureCode.Portuguese => "pt-BR",
                _ => throw new ArgumentOutOfRangeException(nameof(zaldarenCultureCode)),
            };
        }

        /// <summary>
        /// The user interface language of a culture name (e.g. "fr-FR" or "fr"), by its language part;
        /// English for a language the user interface does not have.
        /// </summary>
        public static ZaldarenCultureCode CodeToEnum(string cultureName)
        {
            string language = (cultureName ?? string.Empty).Split('-')[0].ToLowerInvariant();
            return language switch
            {
                "fr" => ZaldarenCultureCode.French,
                "de" => ZaldarenCultureCode.German,
                "es" => ZaldarenCultureCode.Spanish,
                "pt" => ZaldarenCultureCode.Portuguese,
                _ => ZaldarenCultureCode.English,
            };
        }

        /// <summary>
        /// The culture name of a spell checker language (its id in Spelling/Languages.resx, e.g.
        /// 24941 for American English); null for a language it does not name.
        /// </summary>
        public static string GetCode(int spellCheckerLanguageId)
        {
            return spellCheckerLanguageId switch
            {
                24941 => "en-US",
                25202 => "en-GB",
                26226 => "fr-FR",
                26996 => "it-IT",
                _ => null,
            };
        }
    }
}
