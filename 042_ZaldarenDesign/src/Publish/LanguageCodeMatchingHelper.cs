/*
 * Rewrites a few older language codes to their replacements, matching them in any case, and
 * returns every other code unchanged.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish
{
	public static class LanguageCodeMatchingHelper
    {
        static readonly Dictionary<string, string?> LegacyMappings = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase)
        {
            {"tl", "fil"},
            {"ht", "fr-HT"},
            {"sr", "sr-Latn"}
        };

        public static string? ApplyLegacyMapping(string? languageCode)
        {
            // For example, "TL" comes back as "fil", while "fr" has no entry and is returned as
            // given.
            return LegacyMappings.TryGetValue(languageCode, out var update) ? update : languageCode;
        }
    }
}
