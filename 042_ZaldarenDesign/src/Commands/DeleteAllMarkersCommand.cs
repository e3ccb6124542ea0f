using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
///     Deletes the all markers.
/// </summary>
[Command("DeleteAllMarkers")]
public sealed class DeleteAllMarkersCommand : BaseCommand
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="DeleteAllMarkersCommand" /> class.
    /// </summary>
    internal DeleteAllMarkersCommand()
    {
        this.Shortcut = Shortcut.None;
    }

    /// <summary>
    ///     Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.DeleteAllMarkersCommandText;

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

        using (var undoGroup = UndoManager.BeginUndoGrouping(
                   Properties.Resources.DeleteAllMarkersCommandTransactionName, delegate
                   {
                       MainForm?.SlideView?.Timeline?.View?.TimelineTable?.Invalidate();
                   }))
        {
            // The snapshot must come before Clear, or undo would restore an empty list.
            undoGroup.Add(ProjectProvider.CurrentSlideBase.Markers);
            ProjectProvider.CurrentSlideBase.Markers.Clear();
            MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
            ProjectProvider.Current.MakeDirty();
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // Hidden when there are no markers, so a click never creates an empty undo entry.
        this.Visible = ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentSlideBase.Markers.Count > 0;
        this.Enabled = this.Visible;
    }
}
