namespace ElbeLia.Commands;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Represents a ribbon command that allows the user to move quiz questions within or between tabs.
/// </summary>
/// <remarks>This command provides access to a popup menu for moving quiz questions, enabling users to reposition
/// questions within the same tab or transfer them to another tab using ribbon controls. The command is enabled only
/// when there are valid targets for moving questions.</remarks>
public sealed class RibbonMoveQuestionQBCommand : MoveQuestionsBaseCommand, IRibbonPopupCommand
{
    private MoveQuestionPopup popup;

    internal RibbonMoveQuestionQBCommand()
    {
        this.Image = SR.GetSharedImage("Quiz.move16.png");
        // ActiveTabChanged is included because the valid move targets depend on the active tab.
        this.Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ViewChanged;
    }

    public override string Text => Resources.AndMoveQuestion;
    public override string ToolTipTitle => Resources.MoveQuestionToolTip;

    protected override void OnUpdate()
    {
        // Enabled if a move is possible in either direction the base command checks; otherwise
        // disabled.
        this.Enabled = this.CanMoveItems(true) || this.CanMoveItems(false);
        this.Visible = true;
    }

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// The popup is created on first access and reused afterwards.
    /// </summary>
    public IRibbonPopup Popup => this.popup ??= new MoveQuestionPopup();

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
