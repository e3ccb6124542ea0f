using System;
using System.Windows.Forms;

using ZaldarenLIB = Zaldaren;

namespace ElbeLia.Commands
{
    using System.IO;

    using Zaldaren.Configuration;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Diagnostics;
    using Zaldaren.IO;
    using Zaldaren.ThreeSixty.Remoting.Model;
    using Zaldaren.Windows.Forms;
    using Autofac;
    using CloudManager;
    using Overrides;
    using Zaldaren.ThreeSixty.Model.CloudManager;
    using MessagePack;

    /// <summary>
    /// Initiates the File menu, Save As command in ElbeLia.
    /// </summary>
    [ZaldarenDisplayName("&Save As...")]
    [ZaldarenShortcut("Ctrl+Shift+S")]
    public sealed class SaveAsCommand : Zaldaren.Design.Commands.SaveAsCommand
    {
        private CloudProjectSync _cloudProjectSync;

        private IDesktopServiceConfiguration _serviceConfiguration;

        private CloudProjectFileCache _cloudProjectFileCache;

        /// <summary>
        /// Outcome of the browse-and-save step: no project was saved, it was saved locally, or
        /// the author chose "Save to Zaldaren 360 Library..." and a cloud copy is to be saved.
        /// </summary>
        private enum BrowseOutcome
        {
            Cancelled,

            SavedLocally,

            SaveToLibrary
        }

        /// <summary>
        /// Resolved from the container on first use, so the command does no container work until
        /// Save As runs.
        /// </summary>
        private CloudProjectSync Sync => this._cloudProjectSync ?? (this._cloudProjectSync = ContainerFactoryBase.Container.Resolve<CloudProjectSync>());

        private IDesktopServiceConfiguration ServiceConfiguration => this._serviceConfiguration ?? (this._serviceConfiguration = ContainerFactoryBase.Container.Resolve<IDesktopServiceConfiguration>());

        private CloudProjectFileCache FileCache => this._cloudProjectFileCache ?? (this._cloudProjectFileCache = ContainerFactoryBase.Container.Resolve<CloudProjectFileCache>());

        /// <summary>
        /// Executes the Save As command.
        /// </summary>
        /// <param name="values">Command values.</param>
        protected override void OnExecute(params object[] values)
        {
            var projectFile = ProjectFile;

            // Templates, unsaved-to-file documents and installs without the cloud manager get the
            // base Save As dialog, with no library button.
            if (projectFile == null ||
                projectFile.IsTemplate ||
                !this.ServiceConfiguration.IsCloudManagerAvailable)
            {
                base.OnExecute(values);
                return;
            }

            // The Save to Zaldaren 360 Library... button can hand back to this dialog
            // (for example when the author asks to save a copy on this computer instead),
            // so this flow loops rather than recursing.
            while (true)
            {
                // fileName and filterIndex are set only for the outcome they belong to: a local
                // path for SavedLocally, a library file name for SaveToLibrary.
                var outcome = this.BrowseWithLibraryOption(projectFile, out var fileName, out var filterIndex);

                if (outcome == BrowseOutcome.Cancelled)
                {
                    return;
                }

                if (outcome == BrowseOutcome.SaveToLibrary)
                {
                    // A false result means the cloud flow finished or stopped; true means the
                    // author asked for a copy on this computer, so the dialog is shown again.
                    if (!Command.GetCommand<SaveToCloudCommand>().SaveFromSaveAsDialog(fileName))
                    {
                        return;
                    }

                    continue;
                }

                // A local save under a new name releases the file the document was saved in before.
                var previousFilePath = projectFile.FileName;

                // The old file is released only when the save succeeded, there was an old path,
                // and it differs from the new one, so saving over the same file keeps it held.
                if (Save(projectFile, fileName, filterIndex) &&
                    !string.IsNullOrEmpty(previousFilePath) &&
                    !PathHelper.PathsEqual(previousFilePath, fileName))
                {
                    this.Sync.NotifyFileReleased(previousFilePath);
                }

                // The save commands follow the project's new file name.
                CloudSaveIconSwap.RefreshSaveCommands();

                return;
            }
        }

        /// <summary>
        /// Shows the save-file dialog with the Save to Zaldaren 360 Library... button attached
        /// for cloud-capable projects.
        /// </summary>
        /// <param name="projectFile">The project being saved.</param>
        /// <param name="fileName">The completed file path of a local save.</param>
        /// <param name="filterIndex">The selected file type for a local save.</param>
        private BrowseOutcome BrowseWithLibraryOption(Zaldaren.Design.ProjectFile projectFile, out string fileName, out int filterIndex)
        {
            // Defaults for the cancel and library outcomes; filterIndex 1 is the dialog's first
            // file type.
            fileName = null;
            filterIndex = 1;

            var currentFilePath = projectFile.FileName;
            var environmentSettings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;

            // A cloud-tracked project's file name means nothing to the author, so the dialog
            // starts from the default projects folder and suggests the project's title instead.
            var isCloudTracked = this.FileCache.IsCloudTracked(currentFilePath);
            var initialDirectory = isCloudTracked ? null : SaveAsCommand.GetInitialDirectory(currentFilePath);
            // Falls back to the default projects folder when there is no usable folder, including
            // every cloud-tracked project.
            initialDirectory = string.IsNullOrEmpty(initialDirectory)
                ? Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.DefaultProjectDirectory
                : initialDirectory;

            string suggestedName;

            // The title is used only when it is a legal file name; otherwise the file name is
            // suggested as for any project.
            if (isCloudTracked &&
                projectFile.Project is Project cloudProject &&
                FileHelper.IsLegalName(cloudProject.Title))
            {
                suggestedName = cloudProject.Title;
            }
            else
            {
                // A new project's file name loses its extension here, and WithExtension adds the
                // default one back below.
                suggestedName = projectFile.IsNew
                    ? Path.GetFileNameWithoutExtension(currentFilePath)
                    : Path.GetFileName(currentFilePath);
            }

            var dialog = new SaveFileDialogWithButton
            {
                Title = "Save As",
                Filter = environmentSettings.ProjectSaveFilter,
                DefaultExtension = environmentSettings.DefaultExt,
                InitialDirectory = initialDirectory,
                FileName = WithExtension(suggestedName, environmentSettings.DefaultExt),
                ButtonText = "Save to your Zaldaren 360 &Library",
                IsButtonProminent = true,
                FileNameValidator = SaveAsCommand.ConfirmLegalFileName
            };

            var result = dialog.ShowDialog(MainForm);

            // Save to Zaldaren 360 Library... was clicked: the author gets the cloud save
            // dialog, with the name they typed carried over as the default project name.
            if (result == FileDialogWithButtonResult.ButtonClicked)
            {
                // Unlike the local path, this is a bare name with extension, taken from the typed
                // name or the suggestion.
                fileName = SaveAsCommand.ResolveLibraryFileName(dialog.FileName, suggestedName, environmentSettings.DefaultExt);

                return BrowseOutcome.SaveToLibrary;
            }

            // A click on OK still cancels when the workspace refuses the chosen file.
            if (result != FileDialogWithButtonResult.FileChosen ||
                !Workspace.CanSaveToFile(dialog.FileName))
            {
                return BrowseOutcome.Cancelled;
            }

            filterIndex = dialog.FilterIndex;
            fileName = SaveAsCommand.CompleteFileName(dialog.FileName, filterIndex);

            return BrowseOutcome.SavedLocally;
        }

        /// <summary>
        /// Names a project being handed to the cloud from the save dialog: the name the author
        /// typed if it names a file, otherwise the dialog's suggested project name.
        /// </summary>
        internal static string ResolveLibraryFileName(string typedFileName, string suggestedName, string extension)
        {
            // Only the final path segment counts, so a typed folder path contributes just its file
            // name.
            var typedName = string.IsNullOrEmpty(typedFileName) ? null : Path.GetFileName(typedFileName);

            return WithExtension(
                !string.IsNullOrEmpty(typedName) && FileHelper.IsLegalName(typedName) ? typedName : suggestedName,
                extension);
        }

        /// <summary>
        /// Adds the project's file extension to a project name unless it already carries it.
        /// </summary>
        internal static string WithExtension(string name, string extension)
        {
            // Null or empty names come back unchanged, with no extension added.
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            // The match ignores case and a leading dot on extension, so "a.STORY" with extension
            // ".story" is left as is, while "a" becomes "a.story".
            var extensionToken = name.EndsWith("." + extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase);

            return extensionToken ? name : name + "." + extension.TrimStart('.');
        }
    }
}
