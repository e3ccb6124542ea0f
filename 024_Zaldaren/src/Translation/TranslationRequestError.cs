namespace Zaldaren.Translation;

/// <summary>
///     Represents a TranslationRequestError
/// </summary>
public enum TranslationRequestError
{
    /// <summary>
    /// None is zero, so a default-initialized value means no error.
    /// </summary>
    None,
    LimitExceeded,
    InvalidGlossary,
    BackfillSourceContentRequired
}
