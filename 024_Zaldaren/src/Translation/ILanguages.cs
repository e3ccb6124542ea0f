using System.Collections.Generic;

namespace Zaldaren.Translation;

/// <summary>
/// A project's languages: the primary (source) language, the one being displayed, and lookup by
/// culture name.
/// </summary>
public interface ILanguages : IReadOnlyCollection<ILanguage>
{
    ILanguage PrimaryLanguage { get; }

    ILanguage DisplayLanguage { get; }

    /// <summary>
    /// The primary language as set, or null when none is set (no fallback).
    /// </summary>
    ILanguage ExplicitPrimaryLanguage { get; }

    /// <summary>
    /// Every language but the primary one.
    /// </summary>
    IEnumerable<ILanguage> TranslatedLanguages { get; }

    void SetDisplayLanguage(ILanguage language, DisplayLanguageChangeReason reason);

    void SetPrimaryCulture(string languageCode);

    /// <summary>
    /// The language with that code, added first when the project has none.
    /// </summary>
    ILanguage GetOrAdd(string languageCode);

    void RemoveLanguage(ILanguage language);

    bool IsTranslated(ILanguage language);

    bool IsDisplayingPrimaryLanguage();

    bool ContainsRtlAndLtrLanguages();

    bool IsPrimary(ILanguage language);

    /// <summary>
    /// The language with that culture name, or null when the project has none.
    /// </summary>
    ILanguage GetLanguage(string cultureName);
}
