using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Adds a cue point to the slide's timeline at the playhead, as the timeline's C key does: one
/// undo step, none where a cue point already sits there.
/// </summary>
[Command("AddCuePointAtPlayhead")]
public sealed class AddCuePointAtPlayheadCommand : BaseCommand
{
    internal AddCuePointAtPlayheadCommand()
    {
        Shortcut = Shortcut.None;
    }

    public override string Text => Resources.Properties.Resources.AddCuePoint;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object?[]? values)
    {
        if (EditingSlide)
            MainForm.SlideView.Timeline.View.TimelineTable.AddTimelineCuePoint();
    }

    protected override void OnUpdate()
    {
        // Hidden where a cue point already sits at the playhead.
        var slide = ProjectProvider.CurrentSlideBase;
        Visible = slide is not null && slide.TimelineCuePoints.Find(item => item.PaintTime == ProjectFile.TimelineService.CurrentTime) is null;
        Enabled = Visible;
    }
}
