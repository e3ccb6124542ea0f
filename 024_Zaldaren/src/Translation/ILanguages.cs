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

    bool IsPrimary(ILanguage language);

    /// <summary>
    /// The language with that culture name, or null when the project has none.
    /// </summary>
    ILanguage GetLanguage(string cultureName);
}
