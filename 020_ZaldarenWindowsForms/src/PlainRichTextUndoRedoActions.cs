/*
 * Names the kinds of text edit an undo or redo step can stand for; None is zero, the default of an
 * unset value.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Windows.Forms
{
    #region Enumerations

    /// <summary>
    /// Enumeration of undo/redo actions.
    /// </summary>
    [LocalizableDescription(typeof(PlainRichTextUndoRedoActionsInfo))]
    public enum PlainRichTextUndoRedoActions
    {
        /// <summary>
        /// No action.
        /// </summary>
        None,

        /// <summary>
        /// Members take implicit values in order, so inserting one renumbers all later members.
        /// </summary>
        Typing,

        Paste,

        Cut,

        AddHyperLink,

        EditHyperLink,

        RemoveHyperLink,

        Bold,
        Italic,
        Underline,
        Superscript,
        SubScript,
        Formatting,

        AutoCorrect,
        Spelling
    }


    #endregion
}
