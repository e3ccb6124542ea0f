using System;
using Zaldaren.Translation;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Compares language codes as the translate dialog matches the project's language against the
    /// translation languages: the same code ignoring case, or, for a loose match, two codes of one
    /// neutral language (en, en-US and en-GB). Two null codes are the same; an unknown code matches
    /// only itself.
    /// </summary>
    internal static class LanguageCodeComparer
    {
        public static bool Equals(string? code, string? otherCode, bool matchNeutralLanguage)
        {
            if (string.Equals(code, otherCode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (!matchNeutralLanguage || code is null || otherCode is null)
            {
                return false;
            }

            var neutral = NeutralName(code);
            return neutral != null && string.Equals(neutral, NeutralName(otherCode), StringComparison.OrdinalIgnoreCase);
        }

        private static string? NeutralName(string code) =>
            CultureInfoFactory.GetCultureInfo(code, false)?.NeutralCulture()?.Name;
    }
}
