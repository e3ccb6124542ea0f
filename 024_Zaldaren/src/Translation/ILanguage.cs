namespace Zaldaren.Translation;

/// <summary>
/// Represents a language supported by Zaldaren.
/// </summary>
public interface ILanguage
{
    /// <summary>
    ///     Gets the unique language identifier.
    /// </summary>
    /// <remarks>
    ///     <para>The identifier is an ISO code, such as "fr-FR" or "de".</para>
    /// </remarks>
    string Name { get; }

    /// <summary>
    /// The forality of this language; to be applied for source or target language depending on context.
    /// </summary>
    Formality Formality { get; set; }

    /// <summary>
    ///     Gets the name of the language local to the current culture.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    ///     Gets the name of the language accoriding to its own local
    /// </summary>
    string DisplayNativeName { get; }

    /// <summary>
    ///     gets the two letter ISOLanguage name
    /// </summary>
    string TwoLetterName { get; }

    /// <summary>
    ///     gets the three letter ISOLanguage name
    /// </summary>
    string ThreeLetterName { get; }

    /// <summary>
    ///     Gets the right to left status of the language
    /// </summary>
    bool IsRightToLeft { get; }

    /// <summary>
    ///     Gets the culture the language stands for.
    /// </summary>
    System.Globalization.CultureInfo CultureInfo { get; }

    /// <summary>
    /// returns the pure virtual language for this langauge, i.e. en for en-GB, en-AU, en-CA, en-US, etc...
    /// </summary>
    /// <returns></returns>
    ILanguage GetNeutralLanguage();
}
