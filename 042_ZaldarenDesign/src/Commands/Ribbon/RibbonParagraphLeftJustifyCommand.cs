/*
 * Left-aligns text, with Ctrl+L as the shortcut. Inside one undo group it sets the alignment on
 * FormatterContext and, through CheckIfNeedInlineEdit, on the inline editor's selected paragraph.
 * It shows as checked only when it is enabled and the alignment is Left.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that left-justifies content on the current slide.
/// </summary>
[Command("D5FF84F6-3A08-4563-90DC-D53465D12CBF")]
public class RibbonParagraphLeftJustifyCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphLeftJustifyCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.LeftJustifyText16);
        Shortcut = System.Windows.Forms.Shortcut.CtrlL;
        QuickAccessKey = "AL";
    }

    /// <inheritdoc/>
    public override string ToolTipTitle => Resources.RibbonParagraphLeftJustifyCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphLeftJustifyCommandTransactionName))
        {
            FormatterContext.TextAlign = TextAlign.Left;

            // The base helper decides whether this callback runs against the editor's selected
            // paragraph.
            CheckIfNeedInlineEdit(editor =>
            {
                editor.Selection.Paragraph.Alignment = TextAlign.Left;
            });
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Requiring Enabled means a disabled button never shows as checked, even if the context
        // reports Left.
        Checked = Enabled && FormatterContext.TextAlign == TextAlign.Left;
    }
    
}
