/*
 * Center-aligns text, with Ctrl+E as the shortcut. Inside one undo group it sets the alignment on
 * FormatterContext and passes CheckIfNeedInlineEdit a callback that sets the same alignment on the
 * inline editor's selected paragraph. Checked is true when the context alignment is Center.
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
/// A <see cref="ICommand"/> that center-justifies content on the current slide.
/// </summary>
[Command("569AC13D-2323-4528-8AC0-889C8D95C469")]
public class RibbonParagraphCenterJustifyCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphCenterJustifyCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CenterJustifyText16);
        Shortcut = System.Windows.Forms.Shortcut.CtrlE;
        QuickAccessKey = "AC";
    }

    /// <inheritdoc/>
    public override string ToolTipTitle => Resources.RibbonParagraphCenterJustifyCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphCenterJustifyCommandTransactionName))
        {
            FormatterContext.TextAlign = TextAlign.Center;

            // The base helper decides whether the callback runs; when it does, the editor's
            // selected paragraph gets the alignment directly.
            CheckIfNeedInlineEdit(editor =>
                            {
                                editor.Selection.Paragraph.Alignment = TextAlign.Center;
                            });
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Unlike the left-align command, Checked is not tied to Enabled here, so a disabled button
        // can still show as checked.
        Checked = FormatterContext.TextAlign == TextAlign.Center;
    }
}
