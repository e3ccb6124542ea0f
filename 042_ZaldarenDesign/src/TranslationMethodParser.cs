/*
 * Parses a TranslationMethod name, returning the given default for null, blank or unparsable
 * input.
 */
using System;
namespace Zaldaren.Design;

public static class TranslationMethodParser
{
    public static TranslationMethod Parse(string translationMethodString,
        TranslationMethod defaultTranslationMethod)
    {
        if (string.IsNullOrWhiteSpace(translationMethodString))
            return defaultTranslationMethod;
        // Enum.TryParse here is case-sensitive and also accepts numeric strings.
        if (!Enum.TryParse(translationMethodString, out TranslationMethod result))
            return defaultTranslationMethod;

        return result;
    }
}
