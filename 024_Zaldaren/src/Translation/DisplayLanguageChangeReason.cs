namespace Zaldaren.Translation;

/// <summary>
///     Represents a events relating to language changes.
/// </summary>
public enum DisplayLanguageChangeReason
{
    /// <summary>
    ///     Represents the <see cref ="PrimaryLanguageChanged"> event.
    /// </summary>
    PrimaryLanguageChanged,
    /// <summary>
    /// Members are numbered by declaration order, so PrimaryLanguageChanged is zero and the default
    /// value.
    /// </summary>
    AuthorSelected,

    /// <summary>
    ///     Represents the <see cref ="LanguageAdded"> event.
    /// </summary>
    LanguageAdded,

    /// <summary>
    ///     Represents the <see cref ="LanguageRemoved"> event.
    /// </summary>
    LanguageRemoved,

    IssueShown,

    /// <summary>
    ///     Represents an undo or redo event.
    /// </summary>
    UndoRedo,

    /// <summary>
    ///     The display language went back to the source before a translation was launched.
    /// </summary>
    TranslationLaunch,

    /// <summary>
    ///     Shows an avatar video in its target language.
    /// </summary>
    Avatars
}
