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
/// A <see cref="ICommand"/> that full-justifies content on the current slide.
/// </summary>
[Command("92ECAB2F-6681-461F-B807-1C1153313C47")]
public class RibbonParagraphFullJustifyCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphFullJustifyCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FullJustifyText16);
        QuickAccessKey = "AJ";
    }

    /// <inheritdoc/>
    public override string ToolTipTitle => Resources.RibbonParagraphFullJustifyCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphFullJustifyCommandTransactionName))
        {
            // Full justify is applied through the formatter and, when inline editing is active, to
            // the selected paragraph, within one undo step.
            FormatterContext.TextAlign = TextAlign.Justify;

            CheckIfNeedInlineEdit(editor =>
                {
                    editor.Selection.Paragraph.Alignment = TextAlign.Justify;
                });
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Mixed or other alignments leave the button unchecked.
        Checked = FormatterContext.TextAlign == TextAlign.Justify;
    }
}
