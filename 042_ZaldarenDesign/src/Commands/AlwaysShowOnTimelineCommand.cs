/*
 * Toggles the AlwaysShow flag of the selected timeline layers. The command shows as checked when
 * any visible selected layer has AlwaysShow. Executing applies the opposite of that state through
 * the timeline table, inside an undo group that records the time manager.
 */
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Commands;

public sealed class AlwaysShowOnTimelineCommand : BaseCommand
{
    #region Construction

    private AlwaysShowOnTimelineCommand()
    {
        Events = ProjectEvent.None;
        Enabled = true;
        Visible = true;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get { return Properties.Resources.AlwaysShowOnTimelineCommandText; }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Properties.Resources.AlwaysShowOnTimelineCommandToolTipTitle;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        using (var @group = UndoManager.BeginUndoGrouping(Properties.Resources.AlwaysShowOnTimelineCommandTransactionName))
        {
            @group.Add(ProjectFile.TimelineService.TimeManager);

            // Example: with three selected layers where one has AlwaysShow, GetCheckState is true
            // and the value passed is false. If none has it, true is passed.
            MainForm.SlideView.Timeline.View.TimelineTable
                    .UpdateAlwaysShowForSelected(!GetCheckState());
        }
    }

    /// <summary>
    /// Find returns the first matching layer or null, so the result is true as soon as one visible
    /// selected layer has AlwaysShow.
    /// </summary>
    private static bool GetCheckState()
    {
        return MainForm.SlideView.Timeline.View.TimelineTable
               .VisibleSelectedTimeLayers.Find(item => item.TimeLayerContext.AlwaysShow) is not null;
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Checked = GetCheckState();
    }

    #endregion
}
