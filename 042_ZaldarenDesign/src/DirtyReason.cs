namespace Zaldaren.Design;

/// <summary>
/// Tells what kind of change made the document dirty, and so how undo history is recorded for it.
/// </summary>
public enum DirtyReason
{
    /// <summary>
    /// Internal use only
    /// </summary>
    Unknown,
    /// <summary>
    /// A change of editor focus. We'll serialize these changes if possible as quickly as possible to memory and check for changes. Undo history added if there are changes.
    /// </summary>
    EditingContextChange,
    /// <summary>
    /// A data change outside of slides. A command should handle the history itself.
    /// </summary>
    NonVisual,
    /// <summary>
    /// A data change that is (maybe) undoable involving position of shapes on slides.
    /// </summary>
    PositionChange,
    /// <summary>
    /// A change of language.
    /// </summary>
    DisplayLanguageChange
}
