/*
 * Creates a subfolder. Targets default to the current folder when the selection holds no folders.
 * Execution deselects the selected subfolders, asks for a name and permissions, and creates a
 * FolderViewModel with the parent and the pending server creation task. If that task fails, the
 * new view model is detached again.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class NewFolderCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;
        private readonly TeamMediaBrowserViewModel model;

        public NewFolderCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel model, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, model, diagnostics)
        {
            this.dialog = dialog;
            this.model = model;
        }

        protected override IEnumerable<object> CollectTargets(object parameter)
        {
            // Only folders in the selection are kept as targets.
            var results = base.CollectTargets(parameter).OfType<FolderViewModel>().ToArray();

            if (!results.Any())
            {
                // if no targets, then target current folder
                return new[] {model.CurrentFolder};
            }

            return results;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            // Disabled during a search, and only for folders that allow creation.
            return !model.IsSearching
                   && target is FolderViewModel folder
                   && folder.CanCreate;
        }

        protected override Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            // The new folder is selected only when the command came from a Button.
            return target is FolderViewModel folder
                ? DeselectAndCreateFolderAsync(folder, options.Args.Source is Button)
                : Task.FromResult(false);
        }

        internal async Task<FolderViewModel> CreateFolderAsync(FolderViewModel folder, bool selectedOnCreation = false)
        {
            // show take new folder name dialog
            var result = FolderNameDialog.ShowDialog(model.Team, folder.Folder.IsShared && folder.Folder.IsRoot, dialog);

            // A dismissed name dialog creates nothing.
            if (result == null)
            {
                // if name is null return null
                return null;
            }

            // The id is generated on the client, so the view model can exist before the server
            // replies. InitialPermissions is null when the dialog returned no permissions.
            var args = new CreateFolderArgs
            {
                Id = Guid.NewGuid(),
                Name = result.NewName,
                ParentFolderId = folder.Folder.Id,
                InitialPermissions = result.NewPermissions?.Permissions
            };

            var newFolder = new FolderViewModel(args, folder, model.TeamMedia.CreateFolderAsync(args), model)
            {
                IsSelected = selectedOnCreation
            };

            // On success, the server's folder replaces the args-based one. On failure, the error
            // is shown as a toast, the folder is detached by clearing ParentFolder, and null is
            // returned.
            try
            {
                newFolder.Folder = await newFolder.FolderCreationTask.ConfigureAwait(true);
                return newFolder;
            }
            catch (Exception ex)
            {
                // alert the user to the error
                model.ToastNotifications.AddError(Resources.TeamMediaGenericErrorMessage, ex);

                // remove the folder
                newFolder.ParentFolder = null;
            }

            return null;
        }

        /// <summary>
        /// Returns true only when CreateFolderAsync produced a folder.
        /// </summary>
        private async Task<bool> DeselectAndCreateFolderAsync(FolderViewModel folder, bool selectOnCreation)
        {
            // de-select all sub-folders
            foreach (var subfolder in model.SelectedSubfolders)
            {
                // Clears the existing subfolder selection, so only the new folder, when
                // selectOnCreation is set, ends up selected.
                subfolder.IsSelected = false;
            }

            return await CreateFolderAsync(folder, selectOnCreation).ConfigureAwait(true) != null;
        }
    }
}
