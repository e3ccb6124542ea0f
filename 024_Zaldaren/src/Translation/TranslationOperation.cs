namespace Zaldaren.Translation;

/// <summary>
///     Represents an action to take on the xml file
/// </summary>
public enum TranslationOperation
{
    /// <summary>
    /// Translate is zero, the default value when none is set.
    /// </summary>
    Translate,
    Update,
    Import
}
