using System;
using System.Globalization;

namespace Zaldaren.Translation;

/// <summary>
/// Represents language data entries provided by <see cref="ILanguages.GetLanguageData"/>.
/// </summary>
public interface ILanguageData : IEquatable<ILanguageData>, IComparable
{
    /// <summary>
    /// Gets the code of the culture. 
    /// <para>Can include Subtag and possibly Culture Type separated by a dash: Language-Subtag</para>
    /// </summary>
    string Code { get; }

    /// <summary>
    /// Gets the standard name of the culture in the current language.
    /// <para><see cref="CultureInfo.DisplayName"/></para>
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Gets the standard name of the culture in its native language.
    /// <para><see cref="CultureInfo.NativeName"/></para>
    /// </summary>
    string NativeName { get; }

    /// <summary>
    /// Gets the geographic location of the culture.
    /// <para>Unknown for invariant culture,</para>
    /// <para>The English name in neutral culture, such as France,</para>
    /// <para>The English name in specific culture, such as France.</para>
    /// </summary>
    string Location { get; }

    /// <summary>
    /// Gets a value indicating whether the culture is right to left.
    /// </summary>
    bool IsRightToLeft { get; }

    /// <summary>
    ///     gets the two letter ISOLanguage name
    /// </summary>
    string TwoLetterISOLanguageName { get; }

    /// <summary>
    ///     gets the three letter ISOLanguage name
    /// </summary>
    string ThreeLetterISOLanguageName { get; }

    /// <summary>
    /// Gets the script of the culture.
    /// </summary>
    string Script { get; }

    /// <summary>
    /// Gets the variant of the culture.
    /// </summary>
    string Variant { get; }

    /// <summary>
    /// Gets the CultureInfo if Zaldaren is using the language.
    /// </summary>
    CultureInfo CultureInfo { get; }
}
