/*
 * Opens a project file, taking the path from the first argument or, when none is usable, from an
 * open-file dialog. It does nothing while a project is loading, remembers the chosen folder and
 * ignores a request for the project that is already open. Inside an OpenProject activity scope it
 * then asks to save the current project, leaves touch view and opens the file, checking the
 * result. Only after a successful open does it dispatch the ready-for-interaction call.
 */
using System;
using System.IO;

using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands
{
    public class OpenCommand : BaseCommand
    {
        protected OpenCommand()
        {
            Shortcut = Shortcut.CtrlO;
            Events = ProjectEvent.ViewChanged;
            Image = StockResources.GetSharedImage(StockImages.Open);
        }

        public override string Text
        {
            get { return Properties.Resources.OpenCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.OpenCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (ProjectFileBase<IProject>.Loading)
            {
                return;
            }

            string filename;
            // No values, a non-string first value, or a null, empty or whitespace path all lead to
            // the dialog; cancelling the dialog ends the command.
            if (values == null || values.Length == 0 || (filename = values[0] as string) == null || string.IsNullOrWhiteSpace(filename))
            {
                using (System.Windows.Forms.OpenFileDialog dialog = new())
                {
                    dialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectOpenFilter;
                    dialog.DefaultExt = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultExt;
                    dialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectBrowseDirectory;
                    // FilterIndex is one-based, so 2 selects the second entry in
                    // ProjectOpenFilter.
                    dialog.FilterIndex = 2;
                    if (Dialog.ShowDialog(dialog) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    filename = dialog.FileName;
                }
            }
            // The folder is remembered before the duplicate check, so even a request for the
            // already open project updates the browse folder.
            ProjectBrowseFolder.Remember(Path.GetDirectoryName(filename));
            // Some dialogs don't close down properly & cause the same project to open twice.
            if (ProjectFile.Current != null && string.Compare(ProjectFile.Current.FileName, filename, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return;
            }

            // The scope covers saving and opening, and every early return inside it still disposes
            // the scope.
            using (_ = Zaldaren.Instances.EventSources.ProjectOps.Activities.OpenProject())
            {
                if (!Save(true))
                {
                    return;
                }

                if (View == ViewType.Touch)
                {
                    MainForm.GoBack();
                }
                // CheckOpenResult receives the open result and the filename; a false return skips
                // the ready dispatch below.
                if (!Command.CheckOpenResult(MainForm.OpenProject(filename, false), filename))
                {
                    return;
                }
            }

            // Skipped when Project is null; the returned task is passed to Forget rather than
            // awaited.
            Project?.DispatchReadyForInteraction(false).Forget();
        }

        protected virtual bool EditTemplate
        {
            get { return true; }
        }

        protected override void OnUpdate()
        {
            // Disabled while a project is loading, matching the early return in OnExecute, and
            // while the Master view is shown.
            Enabled = !ProjectFileBase<IProject>.Loading && !(View == Views.Master);
            Visible = true;
        }
    }
}
