/*
 * Deletes the selected time range from the timeline and refreshes the views that depend on it.
 * OnExecute runs under a wait cursor, inside a timeline visual-update scope and an undo group that
 * records the TimeManager before any change. OnUpdate shows and enables the command only when a
 * TimeManager exists and has a selection. Sound layer wave images are rebuilt through the shared
 * UpdateSoundWaves.
 */
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Commands
{
    public class TimelineRemoveSelectionCommand : TimelineSoundCommand
    {
        #region Constructors

        protected TimelineRemoveSelectionCommand()
        {
            Events = ProjectEvent.None;
            Enabled = true;
            Visible = true;
        }

        #endregion Constructors

        #region Properties

        public override string Text
        {
            get { return Design.Properties.Resources.TimelineRemoveSelectionCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Design.Properties.Resources.TimelineRemoveSelectionCommandToolTipTitle; }
        }

        #endregion Properties

        #region Methods

        protected override void OnExecute(params object[] values)
        {
            using (new WaitCursor())
            {
                using (BaseCommand.Timeline.BeginVisualUpdate(Zaldaren.Design.Properties.Resources.TimelineRemoveSelectionCommandTransactionName))
                {
                    using (var grp = Zaldaren.Design.ProjectFile.TimelineService.TimeManager.UndoManager.BeginUndoGrouping(Design.Properties.Resources.TimelineRemoveSelectionCommandTransactionName, null))
                    {
                        // The TimeManager joins the undo group before RemoveSelection, so undo can
                        // bring back the removed range.
                        grp.Add(Zaldaren.Design.ProjectFile.TimelineService.TimeManager);

                        Zaldaren.Design.ProjectFile.TimelineService.TimeManager.RemoveSelection();
                        // The current time moves to SelectionStart while the selection still
                        // exists; CancelSelection comes only after this read.
                        Zaldaren.Design.ProjectFile.TimelineService.CurrentTime = Zaldaren.Design.ProjectFile.TimelineService.TimeManager.SelectionStart;

                        Zaldaren.Design.ProjectFile.TimelineService.TimeManager.CancelSelection();
                        // The container is marked as changed, and the sound wave images are
                        // rebuilt because the audio timing has changed. Then the table is
                        // repainted.
                        ProjectProvider.Current.ShapeContainer.MakeDirty();
                        UpdateSoundWaves();
                        BaseCommand.TimelineTable.Invalidate();
                    }
                }
            }

        }

        protected override void OnUpdate()
        {
            // Visible and Enabled always match: both are false when there is no TimeManager or no
            // selection.
            Visible = Zaldaren.Design.ProjectFile.TimelineService.TimeManager != null
                 && Zaldaren.Design.ProjectFile.TimelineService.TimeManager.HasSelection;
            Enabled = Visible;
        }

        #endregion Methods
    }
}
