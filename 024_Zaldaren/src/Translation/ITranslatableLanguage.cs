namespace Zaldaren.Translation;

/// <summary>
///     Represents a language supported by a translation provider.
/// </summary>
public interface ITranslatableLanguage
{
    /// <summary>
    ///     Gets the two letter ISOLanguage name
    /// </summary>
    string Code { get; }

    /// <summary>
    /// Whether a translatable language supports formality settings.
    /// </summary>
    bool SupportsFormality { get; }

    /// <summary>
    /// Whether the language supports glossaries or not.
    /// </summary>
    bool SupportsGlossary { get; }

    /// <summary>
    /// Whether a language is right to left or not.
    /// </summary>
    bool IsRightToLeft { get; }

    /// <summary>
    /// The translation provider that provided this language.
    /// </summary>
    string Provider { get; }
}
