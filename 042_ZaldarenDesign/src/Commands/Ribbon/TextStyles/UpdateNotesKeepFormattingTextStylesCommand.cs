/*
 * Resets the selected notes text to the normal style while keeping its formatting, for the current
 * slide only. The static helper is shared with the all-slides variant.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class UpdateNotesKeepFormattingTextStylesCommand : UpdateNotesTextStylesCommand
{
    public override string ToolTipTitle => Resources.ApplyNormalThisSlideKeepFormattingToolTip;

    protected override void ApplyNormalCore(TextEditor editor)
    {
        ApplyNormalKeepFormatting(editor);
    }

    /// <summary>
    /// The caller must have selected the text already; only the selection's paragraphs are reset.
    /// </summary>
    internal static void ApplyNormalKeepFormatting(TextEditor editor)
    {
        editor.Control.Document.Selection.Paragraph.ResetStylesKeepFormatting(null);
    }
}
