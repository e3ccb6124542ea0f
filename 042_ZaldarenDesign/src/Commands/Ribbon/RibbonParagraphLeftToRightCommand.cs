/*
 * Sets the current paragraph to left-to-right inside one undo group, on FormatterContext and,
 * through CheckIfNeedInlineEdit, on the inline editor's selected paragraph. The button shows only
 * when right-to-left support is installed or the project mixes right-to-left and left-to-right
 * languages.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that sets the current paragraph to Left-to-Right.
/// </summary>
[Command("19C21504-1B51-415C-8B46-6845F4CACC56")]
public class RibbonParagraphLeftToRightCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    public RibbonParagraphLeftToRightCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.LeftToRight16);
        QuickAccessKey = "9";
    }

    /// <inheritdoc/>
    public override string ToolTipTitle => Resources.RibbonParagraphLeftToRightCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphLeftToRightCommandTransactionName))
        {
            FormatterContext.RightToLeft = false;

            // The base helper decides whether the editor's selected paragraph is changed directly.
            CheckIfNeedInlineEdit(editor =>
            {
                editor.Selection.Paragraph.RightToLeft = false;
            });
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // A null RightToLeft reads as false, so an unknown or mixed direction shows this button as
        // checked.
        Checked = !FormatterContext.RightToLeft.GetValueOrDefault();
        // With a null Project both project checks yield false, so visibility then depends only on
        // IsRightToLeftInstalled.
        Visible = CommonUtils.IsRightToLeftInstalled || (Project?.IsMultiLanguageProject == true && Project?.Languages.ContainsRtlAndLtrLanguages() == true);
    }
}
