/*
 * Closes the 360-degree media editor after saving it. Under a wait cursor it awaits the editor's
 * SaveChanges(true), then hides the editor and tears it down on the main form's slide view. Last
 * it commits any long-running undo grouping. The command is always visible, and CommandConditions
 * decides whether it is enabled.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class SaveAndCloseThreeSixtyDegreeMediaCommand : AsyncBaseCommand
{
    public override string Text
    {
        get { return Resources.SaveAndClose; }
    }

    public override string ToolTipTitle
    {
        get { return Resources.SaveAndCloseThreeSixtyDegreeMediaToolTip; }
    }

    protected SaveAndCloseThreeSixtyDegreeMediaCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CheckMarkShape);
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        using (new WaitCursor())
        {
            // ConfigureAwait(true) resumes on the captured UI context. The Hide and teardown calls
            // that follow touch WinForms controls and need that thread.
            await SlideView.ThreeSixtyDegreeMediaEditor.SaveChanges(true).ConfigureAwait(true);
            SlideView.ThreeSixtyDegreeMediaEditor.Hide();
            MainForm.SlideView.TeardownThreeSixtyDegreeMediaEditor();
            FormatterContext.CommitLongRunningUndoGrouping(); // complete any long running undo group
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = CommandConditions.IsSaveAndCloseAvailable;
    }
}
