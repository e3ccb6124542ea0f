using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Command that deletes all timeline markers of the current slide.
    /// </summary>
    [CommandAttribute("DeleteAllCuePoints")]
    public sealed class DeleteAllCuePointsCommand : BaseCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteAllCuePointsCommand"/> class.
        /// </summary>
        internal DeleteAllCuePointsCommand()
        {
            Shortcut = Shortcut.None;
        }

        /// <summary>
        /// Gets the menu text.
        /// </summary>
        /// <value>The menu text.</value>
        public override string Text => Zaldaren.Design.Properties.Resources.DeleteAllMarkersCommandText;

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value>The tool tip title.</value>
        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Only acts while a slide is being edited; otherwise the call does nothing and leaves the
        /// project clean.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            if (EditingSlide)
            {
                using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(
                           Zaldaren.Design.Properties.Resources.DeleteAllMarkersCommandTransactionName,
                           () => MainForm?.SlideView?.Timeline?.View?.TimelineTable?.Invalidate()))
                {
                    // The cue point collection is recorded before Clear so undo can restore every
                    // marker; adding it after would capture an empty list.
                    undoGroup.Add(ProjectProvider.CurrentSlideBase.TimelineCuePoints);
                    ProjectProvider.CurrentSlideBase.TimelineCuePoints.Clear();

                    // The table is repainted here for the change itself; the callback passed above
                    // repaints it again when the group is undone or redone.
                    MainForm.SlideView.Timeline.View.TimelineTable.Invalidate();
                    ProjectProvider.Current.MakeDirty(false);
                }
            }
        }

        protected override void OnUpdate()
        {
            // Hidden as well as disabled when there is no slide or no markers, so clearing an
            // empty list is never offered.
            Visible = ProjectProvider.CurrentSlideBase != null && (ProjectProvider.CurrentSlideBase.TimelineCuePoints.Count > 0);
            Enabled = Visible;
        }
    }
}
