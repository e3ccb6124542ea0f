namespace Zaldaren.Translation;

/// <summary>
///     Represents the usage statistics of a translator.
/// </summary>
public interface ITranslatorUsageStatistics
{
    /// <summary>
    ///     Gets the current character count.
    /// </summary>
    long CharacterCount { get; }

    /// <summary>
    ///     Gets the maximum character count.
    /// </summary>
    long CharacterLimit { get; }

    /// <summary>
    ///     Gets the current document count.
    /// </summary>
    long DocumentCount { get; }

    /// <summary>
    ///     Gets the maximum document count.
    /// </summary>
    long DocumentLimit { get; }
}
