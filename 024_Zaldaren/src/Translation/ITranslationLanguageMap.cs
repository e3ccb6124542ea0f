using System.Collections.Generic;

namespace Zaldaren.Translation;

/// <summary>
/// Maps Zaldaren language codes to language codes supported by the translation provider.
/// </summary>
public interface ITranslationLanguageMap
{
    /// <summary>
    /// Gets the source languages supported by the translation provider.
    /// </summary>
    List<ITranslatableLanguageItem> SourceLanguages { get; }

    /// <summary>
    /// Gets the target languages supported by the translation provider keyed by the source language code.
    /// </summary>
    Dictionary<string, List<ITranslatableLanguageItem>> TargetLanguagesMap { get; }

    /// <summary>
    /// Gets the default source language.
    /// </summary>
    ITranslatableLanguageItem DefaultSourceLanguage { get; }

    /// <summary>
    /// Returns true when the given language code is a right to left language.
    /// </summary>
    /// <param name="languageCode">The language code to check.</param>
    /// <returns>True when the given language code is a right to left language.</returns>
    bool IsLanguageRightToLeft(string languageCode);
}
