/*
 * Applies the normal notes style, keeping the existing formatting, to the notes of every slide
 * that shares the current master, by swapping in the keep-formatting reset.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class UpdateNotesKeepFormattingTextStylesAllSlidesCommand : UpdateNotesTextStylesAllSlidesCommand
{
    public override string ToolTipTitle => Resources.ApplyNormalAllSlidesKeepFormattingToolTip;

    protected override void ApplyNormalCore(TextEditor editor)
    {
        UpdateNotesKeepFormattingTextStylesCommand.ApplyNormalKeepFormatting(editor);
    }
}
