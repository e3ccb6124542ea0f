/*
 * An untitled command used only as an update hook. On current-slide or view changes, OnUpdate
 * passes the current view to the question side panel when that panel exists.
 */
using ElbeLia.Forms.FormView;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands;

internal sealed class QuestionSidePanelViewUpdatedCommand : BaseCommand
{
    public QuestionSidePanelViewUpdatedCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ViewChanged;
    }

    public override string ToolTipTitle => string.Empty;

    public override string Text => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        if (QuestionSidePanel.Instance is not null)
        {
            QuestionSidePanel.Instance.NotifyViewUpdated(View);
        }
    }
}
