/*
 * Turns a string into a TranslationType, falling back to the caller's default when the string is
 * blank or does not parse.
 */
using System;

namespace Zaldaren.Globalization
{
    public static class TranslationTypeParser
    {
        public static TranslationType Parse(string translationTypeString, TranslationType defaultTranslationType) 
        { 
            if (string.IsNullOrWhiteSpace(translationTypeString)) 
            {
                return defaultTranslationType;
            } 
            // Matching is case-sensitive, and numeric strings also parse.
            return Enum.TryParse(translationTypeString, out TranslationType parsedTranslationType) ? parsedTranslationType : defaultTranslationType; 
        }
    }
}
