namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using MessagePack;

    /// <summary>
    /// Hides unused screen recordings from the project assets as one undo step.
    /// </summary>
    internal sealed class DeleteUnusedScreenRecorder2RecordingsPopupCommand : BaseCommand
    {
        internal DeleteUnusedScreenRecorder2RecordingsPopupCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Delete24);
            Events = Zaldaren.Design.Commands.ProjectEvent.CurrentSlideChanged;
        }

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.DeleteUnusedScreenRecordings;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return ElbeLia.Properties.Resources.DeleteUnusedScreenRecordings;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            // Without a project there is nothing to inspect.
            var project = Zaldaren.Design.ProjectProvider.Current;
            if(project == null)
            {
                return;
            }

            // Make sure that pending changes do not resurrect objects that we would otherwise delete:
            Stage?.SlideView.Commit();

            // With none unused, the user is told so and no confirmation is asked.
            var unusedRecordings = ElbeLia.ScreenRecorder2.ScreenRecorder2Recordings.Unused(project.Assets);
            if(unusedRecordings.Count == 0)
            {
                Zaldaren.Windows.Forms.MessageBoxEx.ShowInformation(ElbeLia.Properties.Resources.DeleteUnusedScreenRecordingsNone);
                return;
            }

            // Anything but Yes leaves the recordings untouched.
            if(Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(ElbeLia.Properties.Resources.DeleteUnusedScreenRecordingsConfirm, System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            // UndoManager may be null, in which case Hide receives a null transaction.
            using(var transaction = project.UndoManager?.BeginUndoGrouping(ElbeLia.Properties.Resources.DeleteUnusedScreenRecordings, null))
            {
                ElbeLia.ScreenRecorder2.ScreenRecorder2Recordings.Hide(unusedRecordings, transaction);
            }

            // It is safe to rely on the undo CollectionChanged event (which will not be raised when nested transactions aren't completed), to set dirty state.
            // Making dirty ensures that State updates.
            // The project must also be saved for the changes to persist, as it only considers those files already part of it.
            Zaldaren.Design.ProjectFile.Current?.MakeDirty(true);
        }

        protected override void OnUpdate()
        {
            // Enabled whenever a project is open, even if no recording is unused.
            Enabled = Zaldaren.Design.ProjectProvider.Current != null;
            Visible = true;
        }
    }
}
