using System.Windows.Forms;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
///     Deletes the indicated marker.
/// </summary>
[Command("DeleteMarker")]
public sealed class DeleteMarkerCommand : BaseCommand
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="DeleteMarkerCommand" /> class.
    /// </summary>
    internal DeleteMarkerCommand()
    {
        this.Shortcut = Shortcut.None;
    }

    /// <summary>
    ///     Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.DeleteMarkerCommandText;

    /// <summary>
    ///     Gets the name of the tool tip title.
    /// </summary>
    /// <value>The name of the tool tip title.</value>
    public override string ToolTipTitle => string.Empty;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        // The marker to delete comes from the first argument; with no arguments nothing happens.
        if (IsNullOrEmpty(values))
        {
            return;
        }

        if (!EditingSlide)
        {
            return;
        }

        using (var undoGroup = UndoManager.BeginUndoGrouping(
                   Properties.Resources.DeleteMarkerCommandTransactionName, delegate
                   {
                       MainForm?.SlideView?.Timeline?.View?.TimelineTable?.Invalidate();
                   }))
        {
            // Snapshot taken before the membership check, so deleting a marker that is not on this
            // slide still leaves an undo group with no change.
            undoGroup.Add(ProjectProvider.CurrentSlideBase.Markers);

            var slide = ProjectProvider.CurrentSlideBase;
            var marker = (Marker)values[0];

            // A marker from another slide or one already deleted is ignored rather than throwing,
            // and the project is not marked dirty.
            if (slide.Markers.Contains(marker))
            {
                slide.Markers.Remove(marker);
                MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
                ProjectProvider.Current.MakeDirty();
            }
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        this.Visible = ProjectProvider.CurrentSlideBase != null;
        this.Enabled = this.Visible;
    }
}
