namespace ElbeLia.Commands;

using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Represents a ribbon command responsible for moving quiz question groups.
/// </summary>
/// <remarks>This command is used to move quiz questions within or between question groups. It is typically
/// invoked from a ribbon control and provides access to a popup menu for move operations.</remarks>
public sealed class RibbonMoveQuestionGroupCommand : BaseCommand, IRibbonPopupCommand
{
    private MoveQuestionGroupRibbonPopup popup;

    internal RibbonMoveQuestionGroupCommand()
    {
        this.Image = SR.GetSharedImage("Quiz.move16.png");
        this.Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => Resources.AndMoveGroup;
    public override string ToolTipTitle => Resources.MoveGroupToolTip;

    /// <summary>
    /// Always enabled, whatever is selected; validity is left to the popup.
    /// </summary>
    protected override void OnUpdate()
    {
        this.Enabled = true;
        this.Visible = true;
    }

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// The popup is created on first access and reused afterwards.
    /// </summary>
    public IRibbonPopup Popup => this.popup ??= new MoveQuestionGroupRibbonPopup();

    protected override void Dispose(bool disposing)
    {
        // The popup is disposed only if it was created.
        base.Dispose(disposing);
        if (disposing && this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }
    }
}
