using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Moves the playhead to a time of the selected timeline layers and scrolls the timeline to it.
/// The playhead is no part of the story, so the move is no undo step.
/// </summary>
public abstract class AlignPlayheadToCommandBase : BaseCommand
{
    protected AlignPlayheadToCommandBase()
    {
        Shortcut = Shortcut.None;
    }

    public override string ToolTipTitle => string.Empty;

    private static List<TimeLayer> SelectedLayers =>
        ProjectProvider.CurrentSlideBase?.Shapes.TimeLayers.SelectedLayers.OfType<TimeLayer>().ToList() ?? new List<TimeLayer>();

    /// <summary>
    /// The time of the selected layers the playhead moves to.
    /// </summary>
    protected abstract int GetTime(IEnumerable<TimeLayer> layers);

    protected override void OnExecute(params object?[]? values)
    {
        var layers = SelectedLayers;
        if (!EditingSlide || layers.Count == 0) return;

        ProjectFile.TimelineService.CurrentTime = GetTime(layers);
        MainForm.SlideView.Timeline.View.TimelineTable.ScrollToPlayhead();
    }

    protected override void OnUpdate()
    {
        // Shown while a slide is open, enabled while one of its layers is selected.
        Visible = ProjectProvider.CurrentSlideBase is not null;
        Enabled = Visible && SelectedLayers.Count > 0;
    }
}
