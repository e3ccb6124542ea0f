using ZaldarenLIB = Zaldaren;
using Zaldaren.Design.UI;

namespace ElbeLia.Commands
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Configuration;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Diagnostics;
    using Zaldaren.IO;
    using Zaldaren.Model;
    using ElbeLia.Forms.FormView;
    using Zaldaren.ThreeSixty.Model.CloudManager;
    using Zaldaren.ThreeSixty.Remoting.Model;
    using Zaldaren.Threading;
    using Zaldaren.Wpf;
    using Zaldaren.Windows.Forms;
    using Autofac;
    using CloudManager;
    using ElbeLia.CloudManager.View;
    using ElbeLia.CloudManager.ViewModel;
    using Microsoft.VisualStudio.Threading;
    using Overrides;
    using Properties;
    using Serilog;
    using ElbeLia.CloudManager;
    using Command = Zaldaren.Design.Commands.Command;

    /// <summary>
    /// Saves the open project to an Zaldaren 360 cloud project, so it is stored there
    /// and can be reopened through the cloud. Only the parts of the project that changed
    /// since the last cloud save are uploaded.
    /// </summary>
    [ZaldarenShortcut("Ctrl+S")]
    [ZaldarenVisible(false)]
    [ZaldarenView(ViewType.Home)]
    [ZaldarenCommandPriority(11)]
    [ZaldarenOrder(CommandOrder.SaveToCloudCommand)]
    public sealed class SaveToCloudCommand : BaseCommand, IInitializable
    {
        private CloudProjectSync _cloudProjectSync;

        private CloudSaveTransition _cloudSaveTransition;

        private IDesktopServiceConfiguration _serviceConfiguration;

        private CloudProjectOpener _cloudProjectOpener;

        /// <summary>
        /// A create that finishes within this second never shows the wait dialog.
        /// </summary>
        private static readonly TimeSpan CreateDialogDelay = TimeSpan.FromSeconds(1);

        private JoinableTaskFactory _joinableTaskFactory;

        private ILogger _commandLogger;

        /// <summary>
        /// Gets the command text.
        /// </summary>
        public override string Text => "Save to Cloud";

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        public override string ToolTipTitle => "Save the project to the cloud, uploading only the parts that changed since the last cloud save";

        private CloudProjectSync Sync => this._cloudProjectSync ?? (this._cloudProjectSync = ContainerFactoryBase.Container.Resolve<CloudProjectSync>());

        private CloudSaveTransition SaveTransition => this._cloudSaveTransition ?? (this._cloudSaveTransition = ContainerFactoryBase.Container.Resolve<CloudSaveTransition>());

        private IDesktopServiceConfiguration ServiceConfiguration => this._serviceConfiguration ?? (this._serviceConfiguration = ContainerFactoryBase.Container.Resolve<IDesktopServiceConfiguration>());

        private CloudProjectOpener CloudProjectOpener => this._cloudProjectOpener ?? (this._cloudProjectOpener = ContainerFactoryBase.Container.Resolve<CloudProjectOpener>());

        private JoinableTaskFactory JoinableTaskFactory => this._joinableTaskFactory ?? (this._joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

        private ILogger CommandLogger => this._commandLogger ?? (this._commandLogger = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext(this.GetType()));

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveToCloudCommand"/> class.
        /// </summary>
        public SaveToCloudCommand()
        {
            // Both events re-run OnUpdate, so Enabled follows whether a project is open.
            this.Events = Zaldaren.Design.Commands.ProjectEvent.HistoryChanged | Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged;
        }

        /// <summary>
        /// Called after the container's registrations are complete.
        /// </summary>
        public void Initialize()
        {
            this.OnUpdate();
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            this.Visible = this.ServiceConfiguration.IsCloudManagerAvailable;
            // Never enabled while hidden, even with a project open.
            this.Enabled = this.Visible && HasProject;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values">Command values.</param>
        protected override void OnExecute(params object[] values)
        {
            // A true result means the author wants a local copy, so Save As takes over.
            if (this.SaveProject(null))
            {
                // The author chose to save a copy on this computer instead.
                Command.GetCommand<SaveAsCommand>().Execute();
            }
        }

        /// <summary>
        /// Saves the project to the cloud on behalf of the Save As... dialog's
        /// Save to Zaldaren 360 Library... button, carrying over the file name the author
        /// typed as the cloud project's name.
        /// </summary>
        /// <param name="pendingFileName">The file name typed in the Save As... dialog.</param>
        /// <returns><c>true</c> if the project should be saved on this computer instead; otherwise, <c>false</c>.</returns>
        internal bool SaveFromSaveAsDialog(string pendingFileName)
        {
            // Always a new cloud copy, so an existing cloud project is never overwritten from the
            // Save As dialog.
            return this.SaveProject(pendingFileName, isNewCloudCopy: true);
        }

        /// <summary>
        /// Saves the project as a new cloud copy, away from the cloud project it started
        /// from, and opens the Save As dialog when a copy on this computer is wanted instead.
        /// </summary>
        internal void SaveAsNewCloudCopy()
        {
            // With no typed name, the title comes from the project as ResolveStartingState
            // decides.
            if (this.SaveFromSaveAsDialog(null))
            {
                Command.GetCommand<SaveAsCommand>().Execute();
            }
        }

        private bool SaveProject(string pendingFileName, bool isNewCloudCopy = false)
        {
            var projectFile = ProjectFile;

            if (projectFile == null)
            {
                return false;
            }

            // Waits for the cloud projects to load: a definite no falls back to a save on
            // this computer, an unknown outcome stops.
            var signedIn = this.CloudProjectOpener.WaitForCloudProjects();
            // signedIn is a nullable bool: false returns true (save locally), null returns false
            // (stop).
            if (signedIn != true)
            {
                return signedIn == false;
            }

            // An existing project that is already a cloud project is saved back to that same
            // cloud project, unless a new cloud copy was asked for.
            string projectId = null;
            // New projects and new-copy requests always take the create path, even when the file
            // is already cloud-managed.
            var linkExistingCloudProject = !projectFile.IsNew &&
                !isNewCloudCopy &&
                CloudProjectFileCache.TryGetManagedProjectId(projectFile.FileName, out projectId);

            // For a new project this creates a throwaway working path that the save must later
            // delete or move.
            var (startingFilePath, projectTitle) = this.ResolveStartingState(projectFile, pendingFileName);
            var wasNew = projectFile.IsNew;
            string cloudFilePath = projectFile.FileName;
            string createdTitle = null;
            CloudCopyTitleChange titleChange = null;

            if (linkExistingCloudProject)
            {
                if (!this.CanSaveExistingProject(startingFilePath, projectId))
                {
                    // A refused existing-project save returns true, sending the author to a local
                    // Save As.
                    return true;
                }

                cloudFilePath = startingFilePath;
            }
            else
            {
                // Saving to the cloud creates a cloud project, which needs a signed-in account.
                if (string.IsNullOrEmpty(Sync.CurrentUserId))
                {
                    MessageBoxEx.ShowWarning(
                        "Sign in to Zaldaren 360 to save a project to the cloud.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());

                    return false;
                }

                var dialog = new SaveToCloudLibraryDialogViewModel(projectTitle);
                var dialogResult = new SaveToCloudLibraryDialog(dialog).ShowCenteredDialog(MainForm.Handle);

                // Checked before the dialog result, since asking to save to the computer can also
                // close the dialog without confirming.
                if (dialog.IsSaveToComputerRequested)
                {
                    return true;
                }

                if (dialogResult != true)
                {
                    return false;
                }

                DatadogTelemetry.ForDatadog(this.CommandLogger).Information(
                    "Save to Cloud confirmed, creating a cloud project: new document: {IsNewDocument}, new cloud copy: {IsNewCloudCopy}",
                    wasNew,
                    isNewCloudCopy);

                createdTitle = dialog.ProjectTitle;
                var created = this.CreateCloudProject(createdTitle);

                if (created == null)
                {
                    return false;
                }

                projectId = created.ProjectId;
                cloudFilePath = created.FilePath;
                // Only a document that already had a file gets a title change; disposed in the
                // outer finally whatever happens.
                titleChange = wasNew ? null : CloudCopyTitleChange.Begin(projectFile, cloudFilePath, createdTitle);

                if (projectFile.Project is Project linkedCloudProject)
                {
                    CloudPlayerTitleSync.Apply(linkedCloudProject, createdTitle);
                }
            }

            try
            {
                // The account the save starts under; the cloud file has to belong to it.
                var signedInUserId = Sync.CurrentUserId;

                // The account is checked again here because it can change while the dialogs and
                // create request run.
                if (!CloudProjectFileCache.IsAccountsFile(cloudFilePath, signedInUserId))
                {
                    DatadogTelemetry.ForDatadog(this.CommandLogger).Warning(
                        "Save to Cloud ({ProjectId}): the signed-in account changed before the save; not saving it to the cloud",
                        projectId);

                    MessageBoxEx.ShowWarning(
                        "The signed-in Zaldaren 360 account changed, so this project can't be saved to the cloud right now. Choose where to save a copy on this computer instead.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());

                    return true;
                }

                DatadogTelemetry.ForDatadog(this.CommandLogger).Information(
                    "Save to Cloud ({ProjectId}) started: new cloud project: {IsNewCloudProject}, new document: {IsNewDocument}",
                    projectId,
                    createdTitle != null,
                    wasNew);

                var syncProject = projectFile.Project as Project;
                if (syncProject != null)
                {
                    CloudPlayerTitleSync.SyncFromPlayer(syncProject);
                }

                // The cloud project's title: the title chosen for a newly created cloud project,
                // otherwise the project's own title, otherwise the suggested one.
                var cloudTitle = FirstNonBlank(
                    createdTitle,
                    (projectFile.Project as Project)?.Title,
                    projectTitle);

                var summary = projectFile.Project == null
                    ? null
                    : CloudProjectSummaryFactory.Create(projectFile.Project);

                // Disposed in the inner finally, after the working file has been moved or deleted;
                // null for existing documents.
                using var saveTransition = wasNew
                    ? this.SaveTransition.Begin(startingFilePath)
                    : null;

                // A new document is first saved to its hidden working file.
                if (wasNew && !projectFile.SaveToFile(startingFilePath))
                {
                    return false;
                }

                // The project moves when its cloud file differs from the file it starts in.
                var needsRelocation = !PathHelper.PathsEqual(startingFilePath, cloudFilePath);

                try
                {
                    // Commit the form and slide editors' pending changes so they are part of the save.
                    if (FormView.Instance != null && View == ViewType.Form)
                    {
                        FormView.Instance.CommitControls();
                    }
                    SlideView?.Commit(true, true);

                    // Staging starts before the local save so the stage can collect what the save
                    // writes.
                    using (var stage = Sync.BeginStaging(cloudFilePath, projectId, cloudTitle, summary))
                    {
                        var saved = this.PerformLocalSave(projectFile, needsRelocation, cloudFilePath, startingFilePath, wasNew);

                        // A new project still in its hidden working file wasn't moved to its cloud
                        // file, so it goes back to being a new project.
                        if (wasNew && PathHelper.PathsEqual(projectFile.FileName, startingFilePath))
                        {
                            DatadogTelemetry.ForDatadog(this.CommandLogger).Warning(
                                "Save to Cloud ({ProjectId}): the new project couldn't be moved to its cloud location, and the user didn't save it elsewhere",
                                projectId);

                            RevertToNewProject(projectFile);
                            return false;
                        }

                        // Committed only when the save succeeded and the project ended up in its
                        // cloud file, not a file the author picked instead.
                        if (saved && PathHelper.PathsEqual(projectFile.FileName, cloudFilePath))
                        {
                            // A save the account changed during isn't committed.
                            if (this.HasAccountChangedDuringSave(signedInUserId, projectId))
                            {
                                // An uncommitted save is left for staging from the file later, as
                                // the log says.
                                return false;
                            }

                            DatadogTelemetry.ForDatadog(this.CommandLogger).Information(
                                "Save to Cloud ({ProjectId}): saved locally, staged: {IsStaged}",
                                projectId, stage.StageId.HasValue);

                            Sync.CommitSave(cloudFilePath, stage.StageId);
                        }
                        else
                        {
                            DatadogTelemetry.ForDatadog(this.CommandLogger).Information(
                                "Save to Cloud ({ProjectId}): the local save didn't complete, so nothing was committed",
                                projectId);
                        }
                    }
                }
                finally
                {
                    // Disposal here is harmless for the using declaration's later disposal, since
                    // the transition is ended before the icons refresh.
                    saveTransition?.Dispose();

                    // The save commands follow the project's file, whether or not the save completed.
                    CloudSaveIconSwap.RefreshSaveCommands();
                }
            }
            finally
            {
                titleChange?.Dispose();
            }

            // All paths reaching here, saved or not, mean no local fallback is wanted.
            return false;
        }

        /// <summary>
        /// Decides whether a save to an existing cloud project proceeds: only while the
        /// project's own account is signed in. Otherwise the author is told why and offered
        /// a copy on this computer.
        /// </summary>
        private bool CanSaveExistingProject(string filePath, string projectId)
        {
            var signedInUserId = Sync.CurrentUserId;

            // Also fails when nobody is signed in, and the message then asks for sign-in.
            if (CloudProjectFileCache.IsAccountsFile(filePath, signedInUserId))
            {
                return true;
            }

            this.CommandLogger.Warning(
                "Save to Cloud ({ProjectId}): the project's account isn't signed in; not saving",
                projectId);

            MessageBoxEx.ShowWarning(
                string.IsNullOrEmpty(signedInUserId)
                    ? "Sign in to Zaldaren 360 to save this cloud project. Choose where to save a copy on this computer for now."
                    : "This cloud project belongs to a different Zaldaren 360 account, so it can't be saved while you're signed in as this account. Choose where to save a copy on this computer instead.",
                MessageBoxButtons.OK,
                callerInfoSeparator: new CallerInfoSeparator());

            return false;
        }

        /// <summary>
        /// Whether the account the save started under is no longer the signed-in account;
        /// logs when it changed.
        /// </summary>
        private bool HasAccountChangedDuringSave(string savingUserId, string projectId)
        {
            if (Sync.IsSignedInAs(savingUserId))
            {
                return false;
            }

            DatadogTelemetry.ForDatadog(this.CommandLogger).Information(
                "Save to Cloud ({ProjectId}): the account changed during the save, so it wasn't committed; it will be staged from the file",
                projectId);

            return true;
        }

        /// <summary>
        /// Creates the cloud project, showing a wait dialog while the server request runs
        /// in the background. Returns null - with any message already shown - when the save
        /// shouldn't proceed.
        /// UI thread.
        /// </summary>
        private CloudProjectCreateOutcome CreateCloudProject(string title)
        {
            CloudProjectCreateOutcome outcome;

            try
            {
                // Blocks the UI thread with a wait dialog while the request runs; cancelling it
                // throws OperationCanceledException.
                outcome = this.JoinableTaskFactory.Run(
                    (progress, cancellationToken) => this.Sync.CreateProjectAsync(title, cancellationToken),
                    MainForm.Handle,
                    this.Text,
                    "Creating the cloud project…",
                    CreateDialogDelay);
            }
            catch (OperationCanceledException)
            {
                return null;
            }

            switch (outcome.Kind)
            {
                case CloudProjectCreateOutcomeKind.Created:
                    return outcome;
                case CloudProjectCreateOutcomeKind.Offline:
                    MessageBoxEx.ShowWarning(
                        "Saving to the cloud for the first time needs an internet connection, and the cloud project service couldn't be reached. Your project hasn't been saved yet - use Save to your computer for now, or try again once you're online.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());
                    return null;
                case CloudProjectCreateOutcomeKind.AccountChanged:
                    MessageBoxEx.ShowWarning(
                        "You signed in with a different Zaldaren 360 account while the cloud project was being created, so your project hasn't been saved. Save again with the account you want to use.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());
                    return null;
                case CloudProjectCreateOutcomeKind.NotSignedIn:
                    MessageBoxEx.ShowWarning(
                        "Sign in to Zaldaren 360 to save a project to the cloud.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());
                    return null;
                case CloudProjectCreateOutcomeKind.Failed:
                    MessageBoxEx.ShowWarning(
                        "Saving to the cloud ran into an unexpected problem, so your project hasn't been saved yet. Use Save to your computer for now, or try again.",
                        MessageBoxButtons.OK,
                        callerInfoSeparator: new CallerInfoSeparator());
                    return null;
                default:
                    // A new outcome kind must be handled here, or the save throws.
                    throw new InvalidOperationException("Unknown cloud project create outcome.");
            }
        }

        /// <summary>
        /// Performs the local save. A project that stays in its file is saved there; otherwise
        /// it is saved to its cloud file, and the file it came from is discarded (a new
        /// project's working file) or released. UI thread.
        /// </summary>
        private bool PerformLocalSave(
            Zaldaren.Design.ProjectFile projectFile,
            bool needsRelocation,
            string cloudFilePath,
            string previousFilePath,
            bool wasNew)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (!needsRelocation)
                {
                    return projectFile.Save();
                }

                // When relocating, the old file is dealt with only after the new file is written,
                // so a failed write leaves it untouched.
                if (!projectFile.SaveToFile(cloudFilePath))
                {
                    return false;
                }

                if (wasNew)
                {
                    // A new project's working file is deleted; an existing project's file is only
                    // released.
                    this.SaveTransition.DeleteThrowawayFile(previousFilePath);
                }
                else
                {
                    this.Sync.NotifyFileReleased(previousFilePath);
                }

                return true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Resolves the file path that starts the save and the title suggested to the user,
        /// before any project is opened from the cloud.
        /// </summary>
        private (string startingFilePath, string projectTitle) ResolveStartingState(
            Zaldaren.Design.ProjectFile projectFile,
            string pendingFileName)
        {
            if (projectFile.IsNew)
            {
                var interimFilePath = this.SaveTransition.CreateThrowawayFilePath();
                // A typed name takes precedence; for a fresh new project this may be an empty
                // name.
                var title = Path.GetFileNameWithoutExtension(pendingFileName ?? projectFile.FileName);

                return (interimFilePath, title);
            }

            // A name typed in the save dialog comes first; a cloud project's file name is an
            // identifier, so its title comes from the project instead.
            var projectTitle = pendingFileName != null
                ? Path.GetFileNameWithoutExtension(pendingFileName)
                : CloudProjectFileCache.TryGetManagedProjectId(projectFile.FileName, out _)
                    ? (projectFile.Project as Project) is { } cloudProject
                        ? CloudPlayerTitleSync.Get(cloudProject)
                        : null
                    : Path.GetFileNameWithoutExtension(projectFile.FileName);

            return (projectFile.FileName, projectTitle);
        }

        /// <summary>
        /// Restores a project that has never been saved to its new state, after its save to
        /// the cloud was abandoned part way through.
        /// </summary>
        private static void RevertToNewProject(Zaldaren.Design.ProjectFile projectFile)
        {
            // The empty name and the IsNew flag together make the next save behave as for a
            // never-saved project.
            projectFile.FileName = string.Empty;
            projectFile.IsNew = true;
            projectFile.NotifyDirtyChanged();
        }

        /// <summary>
        /// The first candidate that names anything - never a stored empty title standing in
        /// for a good one.
        /// </summary>
        private static string FirstNonBlank(params string[] candidates)
        {
            // Whitespace-only titles are skipped too; returns null when every candidate is blank.
            return candidates.FirstOrDefault(candidate => !string.IsNullOrWhiteSpace(candidate));
        }
    }
}
