using System;

namespace Zaldaren.Translation;

/// <summary>
///     Represents a language supported by a translation provider.
/// </summary>
public interface ITranslatableLanguageItem : IEquatable<ITranslatableLanguageItem>, IComparable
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
    ///     Gets the Name associated with the key.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Whether the language was recently used.
    /// </summary>
    bool RecentlyUsed { get; }

    /// <summary>
    /// Whether a language is right to left or not.
    /// </summary>
    bool IsRightToLeft { get; }

    /// <summary>
    /// The translation provider that provided this language.
    /// </summary>
    string Provider { get; }
}
