/*
 * Publishes the current project, its selected scene or its selected slides to team slides. Each
 * public entry point works out a template source id and a default template name, then passes them
 * to ExecuteAsync together with a callback that builds the matching publish operation.
 * ExecuteAsync synchronizes first. It stops if the manifest is missing or the connection failed or
 * is unavailable. Otherwise it preselects a folder and a template in the dialog and publishes only
 * if the user confirms. The folder chosen is stored as a workspace file setting and offered again
 * the next time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;

using DialogResult = System.Windows.Forms.DialogResult;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren;

namespace ElbeLia.TeamSlides
{
    internal sealed class AddProjectToTeamSlidesOperation : TeamSlidesOperation
    {
        /// <summary>
        /// Key of the workspace file setting that remembers the folder from the previous dialog; it
        /// is read before the dialog is shown and written after OK.
        /// </summary>
        private const string LastSelectedFolderSettingName = "LastSelectedTeamSlidesFolder";
        private readonly IProjectMetadata projectMetadata;

        private readonly IIdentification identification;
        private readonly IWorkspace workspace;
        private readonly IIncludedSlideMetadataProvider includedSlideMetadataProvider;
        private readonly IAddTeamSlidesResultFactory addTeamSlidesResultFactory;
        private readonly DelegateFactories.AddTeamSlidesViewModel addTeamSlidesViewModelFactory;
        private readonly DelegateFactories.PublishTeamSlidesOperation publishTeamSlidesOperationFactory;
        private readonly DelegateFactories.ActuallySelectedComboBoxItem actuallySelectedComboBoxItemFactory;
        private readonly Func<IAddTeamSlidesView> addTeamSlidesViewFactory;
        private readonly ILegacyAnalytics analytics;

        public AddProjectToTeamSlidesOperation(IWin32Window owner,
            IMessageBox messageBox, 
            IConnection connection,
            IInProductContent inProductContent,
            ITeamSlidesSynchronizer teamSlidesSynchronizer,
            IWaitCursor waitCursor,
            IIdentification identification,
            IWorkspace workspace,
            IProjectProvider projectProvider,
            IIncludedSlideMetadataProvider includedSlideMetadataProvider,
            IAddTeamSlidesResultFactory addTeamSlidesResultFactory,
            DelegateFactories.AddTeamSlidesViewModel addTeamSlidesViewModelFactory,
            DelegateFactories.PublishTeamSlidesOperation publishTeamSlidesOperationFactory,
            DelegateFactories.ActuallySelectedComboBoxItem actuallySelectedComboBoxItemFactory,
            Func<IAddTeamSlidesView> addTeamSlidesViewFactory,
            ILegacyAnalytics analytics) 
            : base(owner, messageBox, connection, inProductContent, teamSlidesSynchronizer, waitCursor)
        {
            this.identification = identification;
            this.workspace = workspace;
            // The project is read from the provider once, here; every later call uses this same
            // object instead of asking the provider again.
            this.projectMetadata = projectProvider.Project;
            this.includedSlideMetadataProvider = includedSlideMetadataProvider;
            this.addTeamSlidesResultFactory = addTeamSlidesResultFactory;
            this.addTeamSlidesViewModelFactory = addTeamSlidesViewModelFactory;
            this.publishTeamSlidesOperationFactory = publishTeamSlidesOperationFactory;
            this.actuallySelectedComboBoxItemFactory = actuallySelectedComboBoxItemFactory;
            this.addTeamSlidesViewFactory = addTeamSlidesViewFactory;
            this.analytics = analytics;
        }

        /// <summary>
        /// The raw project id is the template source id and the project title is the default name,
        /// so republishing the whole project matches templates made from it before.
        /// </summary>
        public Task AddEntireProjectAsync()
        {
            return ExecuteAsync(
                projectMetadata.Id.Id,
                projectMetadata.Title,
                (addTeamSlidesResult, templateSourceId) =>
                {
                    return publishTeamSlidesOperationFactory(owner, addTeamSlidesResult, templateSourceId)
                        .PublishEntireProjectAsync();
                });
        }

        public Task AddSelectedSceneAsync()
        {
            // Finds the scene that holds the first slide of the selected scene. First throws if
            // that selection is empty, and Single throws unless exactly one scene contains the
            // slide.
            var currentSceneMetadata = projectMetadata.SceneMetadatas.Single(candidate => 
                candidate.SlideMetadatas.Any(slideMetadata => 
                    includedSlideMetadataProvider.GetSelectedScene().First().Id.Equals(slideMetadata.Id)));

            // Hashing the project id together with the scene id gives the scene a stable source id
            // distinct from the whole project's; the default name is "Title - SceneName".
            return ExecuteAsync(
                CalculatePartialProjectSourceId([projectMetadata.Id.Id, currentSceneMetadata.Id]),
                projectMetadata.Title + " - " + currentSceneMetadata.Name,
                (addTeamSlidesResult, templateSourceId) =>
                {
                    return publishTeamSlidesOperationFactory(owner, addTeamSlidesResult, templateSourceId)
                        .PublishSelectedSceneAsync();
                });
        }

        public Task AddSelectedSlidesAsync()
        {
            // The source id hashes the project id followed by each selected slide id in the order
            // the provider returns them. With more than one slide the name ends in the generic
            // slides label, otherwise in the slide's own name, and Single throws when nothing is
            // selected.
            return ExecuteAsync(
                CalculatePartialProjectSourceId([projectMetadata.Id.Id, ..includedSlideMetadataProvider.GetSelectedSlides().Select(static slideMetadata => slideMetadata.Id)]),
                projectMetadata.Title + " - " + (includedSlideMetadataProvider.GetSelectedSlides().Count() > 1 ? Zaldaren.Resources.Properties.Resources.Slides : includedSlideMetadataProvider.GetSelectedSlides().Single().Name),
                (addTeamSlidesResult, templateSourceId) =>
                {
                    return publishTeamSlidesOperationFactory(owner, addTeamSlidesResult, templateSourceId)
                        .PublishSelectedSlidesAsync();
                });
        }

        /// <summary>
        /// templateSourceId ties this content to templates published from it before; publishFunc
        /// receives the dialog result and that id and does the actual publish.
        /// </summary>
        private async Task ExecuteAsync(string templateSourceId, string defaultTemplateName, Func<IAddTeamSlidesResult, string, Task> publishFunc)
        {
            Loggers.TeamSlides.LogEnter(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
            // ConfigureAwait(true) keeps the rest of the method on the UI context, which the
            // dialog and message boxes shown below rely on.
            var (connectionStatus, teamSlidesManifest) = await SynchronizeAsync().ConfigureAwait(true);

            // The manifest is checked before the connection status, so a null manifest only logs a
            // warning and shows the user no error.
            if (teamSlidesManifest is null)
            {
                Loggers.TeamSlides.LogWarning("[AddProjectToTeamSlidesOperation].[ExecuteAsync] Encountered null team slides manifest after synchronization with connection status {ConnectionStatus}", connectionStatus);
                Loggers.TeamSlides.LogExit(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
                return;
            }

            switch (connectionStatus)
            {
                case ConnectionStatus.ConnectionError:
                    ShowError(Resources.WeCouldNotConnect, InProductContentId.Missing_Link);
                    Loggers.TeamSlides.LogExit(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
                    return;
                case ConnectionStatus.Unavailable:
                    ShowError(Resources.LandaraIsTemporarilyUnavailable, InProductContentId.Offline_Mode);
                    Loggers.TeamSlides.LogExit(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
                    return;
                // Every other status, including a successful one, goes on to the dialog.
                default:
                    IAddTeamSlidesResult result;
                    // The view model and the view are disposed when this block ends, so the result
                    // is built and the folder setting saved inside it, before publishing starts.
                    using (var addTeamSlidesViewModel = addTeamSlidesViewModelFactory(teamSlidesManifest, templateSourceId, defaultTemplateName, identification.UserId))
                    using (var addTeamSlidesView = addTeamSlidesViewFactory())
                    {
                        // Folder preselection tries, in order, an item whose value equals the
                        // stored setting, then an item whose description equals it, then the first
                        // item; an empty list leaves it null. When no setting is stored the lookup
                        // value is null, so an item with a null value is picked first.
                        addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.SelectedItem = addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.Items.FirstOrDefault(item => (string)item.Value == workspace.GetFileSetting(LastSelectedFolderSettingName, null)) ??
                                                                                                addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.Items.FirstOrDefault(item => item.Description == workspace.GetFileSetting(LastSelectedFolderSettingName, null)) ?? 
                                                                                                addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.Items.FirstOrDefault();
                        
                        // Among non-header templates whose source id equals templateSourceId, the
                        // one with the latest PublishedAt is preselected: of two published from
                        // this scene, the newer wins. If none matches, the first non-header
                        // template is used.
                        addTeamSlidesViewModel.ExistingTeamSlidesTemplatesComboBox.SelectedItem = addTeamSlidesViewModel.ExistingTeamSlidesTemplatesComboBox.Items.Where(item => !item.IsHeader && teamSlidesManifest.GetTemplate((string)item.Value).SourceId == templateSourceId)
                                                                                              .OrderByDescending(item => teamSlidesManifest.GetTemplate((string)item.Value).PublishedAt)
                                                                                              .FirstOrDefault() ?? addTeamSlidesViewModel.ExistingTeamSlidesTemplatesComboBox.Items.FirstOrDefault(item => !item.IsHeader);
                                
                        // Any result other than OK ends the operation without publishing and
                        // without saving the folder setting.
                        if (addTeamSlidesView.ShowDialog(owner, addTeamSlidesViewModel) != DialogResult.OK)
                        {
                            Loggers.TeamSlides.LogInformation("AddProjectToTeamSlidesOperation.ExecuteAsync User canceled Add Team Slides dialog");
                            Loggers.TeamSlides.LogExit(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
                            return;
                        }

                        result = addTeamSlidesResultFactory.Create(addTeamSlidesViewModel, teamSlidesManifest);
                        // Stores the folder item's value while the text still matches it.
                        // Otherwise, or when that value is null, the raw text is stored, which the
                        // description match above can find again next time.
                        workspace.SetFileSetting(LastSelectedFolderSettingName, ((string)actuallySelectedComboBoxItemFactory(addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox).SelectedItem?.Value) ??
                                                                                addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.Text);
                    }

                    try
                    {
                        await publishFunc(result, templateSourceId).ConfigureAwait(true);
                        // Tracking and the success message happen only when publishFunc completes
                        // without throwing.
                        analytics.Track("team-slides-shared");
                        this.messageBox.Show(owner, Resources.TeamSlidesPublishedSuccessfully, Resources.TeamSlides, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    catch (OperationCanceledException oce)
                    {
                        // Cancellation is only logged; the user sees no message.
                        Loggers.TeamSlides.LogInformation(oce, "AddProjectToTeamSlidesOperation canceled operation: {ExceptionMessage}", oce.Message);
                    }
                    catch (Exception e)
                    {
                        Loggers.TeamSlides.LogError(e, "AddProjectToTeamSlidesOperation encountered an exception: {ExceptionMessage}", e.Message);
                        // Other exceptions are logged and reported as a generic publishing error
                        // and are not rethrown, so the returned task still completes normally.
                        ShowError(Resources.TeamSlidesPublishingError, InProductContentId.Unknown_Error);
                    }
                    
                    Loggers.TeamSlides.LogExit(nameof(AddProjectToTeamSlidesOperation), nameof(ExecuteAsync));
                    break;
            }
        }

        /// <summary>
        /// The ids are joined with no separator before GetMd5, so "ab","c" and "a","bc" give the
        /// same input.
        /// </summary>
        private static string CalculatePartialProjectSourceId(string[] idSequence) 
            => string.Join(string.Empty, idSequence).GetMd5();
    }
}
