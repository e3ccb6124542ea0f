namespace Zaldaren.Translation;

/// <summary>
///     Provides properties to manage localized text values on a language-by-language basis.
/// </summary>
/// <typeparam name="T">The type of the values.</typeparam>
public interface ILocalizedProperty<T>
{
    /// <summary>
    ///     Gets the value associated with a specific language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>The value associated with the language.</returns>
    /// <remarks>
    ///     <para>If the property does not already have a value for the language, the neutral language value is returned.</para>
    /// </remarks>
    T this[ILanguage language] { get; set; }

    /// <summary>
    /// This overload adds a fallback of the same type T. Because defaultValue is part of the index,
    /// assigning through this indexer also supplies a defaultValue argument.
    /// </summary>
    T this[ILanguage language, T defaultValue] { get; set; }
}

/// <summary>
///     Provides properties to manage localized text values on a language-by-language basis.
/// </summary>
public interface ILocalizedString : ILocalizedProperty<string>
{
    /// <summary>
    ///     Check to see if the checksum of this and the source checksum are the same.
    /// </summary>
    /// <param name="language">The language to check.</param>
    /// <param name="sourceCheckSum">The source checksum to check against.</param>
    /// <returns> true if the checksums are different, otherwise false.</returns>
    bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum);

    /// <summary>
    /// Set the value and source checksum for a language.
    /// </summary>
    /// <param name="language"> The language to set.</param>
    /// <param name="value">The value of the localized string.</param>
    /// <param name="sourceCheckSum">The checksum of the value.</param>
    void Set(ILanguage language, string value, string? sourceCheckSum = null);

    /// <summary>
    /// Gets the value for a language, applying the display language value if the check sums are different, or
    /// falling back to the primary language. 
    /// </summary>
    /// <param name="languages">The languages to pull from.</param>
    /// <param name="displayLanguage">The current display language.</param>
    /// <param name="defaultValue">The value to return if none is found.</param>
    /// <returns>The value.</returns>
    string Get(ILanguages languages, ILanguage displayLanguage, string defaultValue);

    /// <summary>
    /// Sets the source check sum for all languages.
    /// </summary>
    /// <param name="sourceCheckSum">The source checksum to set.</param>
    void SetSourceCheckSumForAllLanguages(string sourceCheckSum);
}
