/*
 * Slide layer side panel entry that stays hidden. OnUpdate enables it only while the project
 * file's timeline service has a time manager. Its events are set to None in place of any base
 * flags, and execution does nothing.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelSubSlideCommand : BaseCommand
{
    private SidePanelSubSlideCommand()
    {
        Events = ProjectEvent.None;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.SlideLayer; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = false;
        Enabled = ProjectFile.TimelineService.TimeManager != null;
    }
}
