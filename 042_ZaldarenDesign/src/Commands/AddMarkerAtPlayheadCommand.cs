/*
 * Adds a marker on the current slide at the timeline's current time, as one undo group. It does
 * nothing if a marker already sits at that time. OnUpdate uses the same time check, so the command
 * is shown only when adding would succeed.
 */
using System.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
///     Add marker at time command.
/// </summary>
/// <seealso cref="Zaldaren.Design.Commands.BaseCommand" />
[Command("AddMarkerAtPlayhead")]
public sealed class AddMarkerAtPlayheadCommand : BaseCommand
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="AddMarkerAtPlayheadCommand" /> class.
    /// </summary>
    internal AddMarkerAtPlayheadCommand()
    {
        this.Shortcut = Shortcut.None;
    }

    /// <summary>
    ///     Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.AddMarkerAtPlayheadCommandText;

    /// <summary>
    ///     Gets the name of the tool tip title.
    /// </summary>
    /// <value>The name of the tool tip title.</value>
    public override string ToolTipTitle => string.Empty;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        if (!EditingSlide)
        {
            return;
        }

        // The delegate only repaints the timeline table. Its null-conditional chain lets it run
        // even if some part of the view path is null.
        using (var undoGroup = UndoManager.BeginUndoGrouping(
                   Properties.Resources.AddMarkerAtPlayheadCommandTransactionName, delegate
                   {
                       MainForm?.SlideView?.Timeline?.View?.TimelineTable?.Invalidate();
                   }))
        {
            // The marker list joins the undo group before it changes, so the group can record the
            // list as it was.
            undoGroup.Add(ProjectProvider.CurrentSlideBase.Markers);

            var slide = ProjectProvider.CurrentSlideBase;
            var time = Zaldaren.Design.ProjectFile.TimelineService.CurrentTime;
            // Exact equality on PaintTime. If a marker already exists there, nothing is added and
            // the project is not marked dirty.
            var marker = slide.Markers.Find(item => item.PaintTime == time);
            if (marker == null)
            {
                // The id feeds both the marker and its name. For example, id 3 fills the CuePointX
                // resource text with 3.
                var nextId = slide.Markers.GetNextId();
                marker = new Marker(time, nextId, string.Format(Resources.Properties.Resources.CuePointX, nextId));
                slide.Markers.Add(marker);
                MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
                ProjectProvider.Current.MakeDirty();
            }
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        var slide = ProjectProvider.CurrentSlideBase;
        var visible = slide != null;
        var time = Zaldaren.Design.ProjectFile.TimelineService.CurrentTime;
        if (visible)
        {
            // Hidden and disabled when there is no slide or a marker already exists at the current
            // time.
            visible = slide.Markers.Find(item => item.PaintTime == time) == null;
        }

        this.Visible = visible;
        this.Enabled = this.Visible;
    }
}
