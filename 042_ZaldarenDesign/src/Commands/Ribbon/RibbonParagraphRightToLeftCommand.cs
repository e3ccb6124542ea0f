/*
 * Provides the ribbon button that switches paragraph direction to right-to-left. Executing it sets
 * the formatter context's flag and, through the CheckIfNeedInlineEdit callback, the paragraph at
 * the editor's selection. Both changes share one undo group. Update shows the button as checked
 * from the context flag.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonParagraphRightToLeftCommand : RibbonFontBaseCommand
{
    public RibbonParagraphRightToLeftCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.RightToLeft_32x);
        QuickAccessKey = "0";
    }

    public override string ToolTipTitle => Properties.Resources.RibbonParagraphRightToLeftCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // Opening the undo group first keeps the context change and the inline-editor change
        // together as one undo step.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonParagraphRightToLeftCommandTransactionName)) 
        {
            FormatterContext.RightToLeft = true;
            
            // The lambda only sets the selected paragraph; whether and when it runs is decided by
            // CheckIfNeedInlineEdit.
            CheckIfNeedInlineEdit(editor =>
            {
                editor.Selection.Paragraph.RightToLeft = true;
            });
        }
    }
    
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // RightToLeft is a nullable bool, so a null value shows the button unchecked.
        Checked = FormatterContext.RightToLeft ?? false;
        // The comparisons with true turn a null Project into false, so with no project only an
        // installed right-to-left system makes the button visible.
        Visible = CommonUtils.IsRightToLeftInstalled || (Project?.IsMultiLanguageProject == true && Project?.Languages.ContainsRtlAndLtrLanguages() == true);
    }
}
