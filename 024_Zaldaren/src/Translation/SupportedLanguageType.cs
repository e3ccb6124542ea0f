namespace Zaldaren.Translation;

/// <summary>
///     Represents the supported language types
/// </summary>
public enum SupportedLanguageType
{
    /// <summary>
    ///     Represents target languages.
    /// </summary>
    Target,

    /// <summary>
    ///     Represents source languages.
    /// </summary>
    Source
}
