/*
 * Right-aligns text, with Ctrl+R as the shortcut. Inside one undo group it sets the alignment on
 * FormatterContext and, through CheckIfNeedInlineEdit, on the inline editor's selected paragraph.
 * It shows as checked whenever the context alignment is Right.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that right-justifies content on the current slide.
/// </summary>
[CommandAttribute("B2596C2B-2835-4B85-9596-AB072B5AF7B6")]
public class RibbonParagraphRightJustifyCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphRightJustifyCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.RightJustifyText16);
        Shortcut = System.Windows.Forms.Shortcut.CtrlR;
        QuickAccessKey = "AR";
    }

    /// <inheritdoc/>
    public override string ToolTipTitle => Resources.RibbonParagraphRightJustifyCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphRightJustifyCommandTransactionName))
        {
            FormatterContext.TextAlign = TextAlign.Right;

            // The base helper decides whether the callback runs against the editor's selected
            // paragraph.
            CheckIfNeedInlineEdit(editor =>
            {
                editor.Selection.Paragraph.Alignment = TextAlign.Right;
            });
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Checked ignores Enabled, so a disabled button can still show as checked when the
        // alignment is Right.
        Checked = FormatterContext.TextAlign == TextAlign.Right;
    }
}
