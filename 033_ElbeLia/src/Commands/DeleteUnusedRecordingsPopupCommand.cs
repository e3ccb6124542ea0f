/*
 * Removes each recording that the open project no longer uses, after committing pending slide view
 * edits and asking the user to confirm. Each removed recording is disposed right after it leaves
 * the project's Recordings collection. The command is enabled whenever a project is open.
 */
namespace ElbeLia.Commands
{
    #region Namespaces

    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using Zaldaren.Resources.Properties;
    using System.Reactive.Linq;
    using ElbeLia.Capture.Interfaces;
    using Zaldaren.Windows.Forms;

    #endregion

    public sealed class DeleteUnusedRecordingsPopupCommand : BaseCommand
    {
        internal DeleteUnusedRecordingsPopupCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Delete24);
        }

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.DeleteUnusedRecordings;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return ElbeLia.Properties.Resources.DeleteUnusedRecordings;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            var prj = StoryFile.CurrentProject;
            if (prj == null || prj.Recordings == null) { return; }

            // A null Stage skips the commit. The commit runs before the prompt, so it happens even
            // if the user answers No.
            Stage?.SlideView.Commit(false, true);

            if (Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(ElbeLia.Properties.Resources.DeleteUnusedRecordingsConfirm, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Loops over the read-only view from AsReadOnly. Entries that are not IRecording,
                // that are still used, or that are no longer in the collection are left alone.
                foreach (var recording in prj.Recordings.AsReadOnly())
                {
                    var item = recording as IRecording;
                    if (item != null)
                    {
                        if (!item.UsedByProject)
                        {
                            if (prj.Recordings.Contains(item))
                            {
                                prj.Recordings.Remove(item);

                                item.Dispose();
                            }
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Enabled = StoryFile.CurrentProject != null;
            Visible = true;
        }
    }
}
