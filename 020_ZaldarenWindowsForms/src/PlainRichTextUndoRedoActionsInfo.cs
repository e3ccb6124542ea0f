/*
 * Turns each undo/redo action value into a localized display label taken from the project's
 * resources, exposed as an extension method so callers can write action.GetDescription().
 */
using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Declared static because C# allows extension methods only in non-generic static classes.
    /// </summary>
    internal static class PlainRichTextUndoRedoActionsInfo
    {
        /// <summary>
        /// The result is an empty string for None, so callers can show it without a null check.
        /// </summary>
        public static string GetDescription(this PlainRichTextUndoRedoActions plainRichTextUndoRedoActions)
        {
            // Each listed member maps to the resource property of the same name. Any other value,
            // such as an integer cast to the enum that matches no arm, throws
            // ArgumentOutOfRangeException naming the parameter, so a member added to the enum
            // needs its own arm here.
            return plainRichTextUndoRedoActions switch
            {
                PlainRichTextUndoRedoActions.None => string.Empty,
                PlainRichTextUndoRedoActions.Typing => Properties.Resources.Typing,
                PlainRichTextUndoRedoActions.Paste => Properties.Resources.Paste,
                PlainRichTextUndoRedoActions.Cut => Properties.Resources.Cut,
                PlainRichTextUndoRedoActions.AddHyperLink => Properties.Resources.AddHyperLink,
                PlainRichTextUndoRedoActions.EditHyperLink => Properties.Resources.EditHyperLink,
                PlainRichTextUndoRedoActions.RemoveHyperLink => Properties.Resources.RemoveHyperLink,
                PlainRichTextUndoRedoActions.Bold => Properties.Resources.Bold,
                PlainRichTextUndoRedoActions.Italic => Properties.Resources.Italic,
                PlainRichTextUndoRedoActions.Underline => Properties.Resources.Underline,
                PlainRichTextUndoRedoActions.Superscript => Properties.Resources.Superscript,
                PlainRichTextUndoRedoActions.SubScript => Properties.Resources.SubScript,
                PlainRichTextUndoRedoActions.Formatting => Properties.Resources.Formatting,
                PlainRichTextUndoRedoActions.AutoCorrect => Properties.Resources.AutoCorrect,
                PlainRichTextUndoRedoActions.Spelling => Properties.Resources.Spelling,
                _ => throw new ArgumentOutOfRangeException(nameof(plainRichTextUndoRedoActions)),
            };
        }
    }
}
