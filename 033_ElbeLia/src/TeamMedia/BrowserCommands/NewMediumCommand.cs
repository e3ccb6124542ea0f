/*
 * Adds files to a folder as new media. It shows a multi-select media browser and creates one
 * MediumViewModel per chosen file, each registered with the shared upload progress view. It
 * selects the new items, scrolls to the first one, then waits for every item's Initialization. Any
 * failure is shown as a toast and the command reports false.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using Zaldaren.Threading;
using Zaldaren.Wpf;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class NewMediumCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;
        private readonly TeamMediaBrowserViewModel browserViewModel;

        public NewMediumCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel browserViewModel, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, browserViewModel, diagnostics)
        {
            this.dialog = dialog;
            this.browserViewModel = browserViewModel;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            // Disabled during a search, and only for folders that allow adding media.
            return !browserViewModel.IsSearching
                   && target is FolderViewModel folder
                   && folder.CanCreateMedia;
        }

        protected override Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            return target is FolderViewModel folder
                ? CreateMediumAsync(folder)
                : Task.FromResult(false);
        }

        private async Task<bool> CreateMediumAsync(FolderViewModel folder)
        {
            var mediaBrowser = new Zaldaren.Design.MediaBrowser
            {
                Title = Resources.AddMedia,
                Mode = MediaBrowseMode.InsertStorylineResource,
                MultiSelect = true
            };

            // A cancelled browser or null results return false before any upload progress is
            // shown.
            if (!mediaBrowser.BrowseForTasks(out var browseResults) || browseResults == null)
            {
                return false;
            }

            try
            {
                // The upload progress view is reused across invocations if it already exists.
                var uploadProgress = browserViewModel.GetOrCreateUploadProgress();

                uploadProgress.Show();

                // ToList creates every view model, and its progress entry, before selection and
                // scrolling.
                var newMedia = browseResults.Select(browseResult => CreateMediumViewModel(browseResult, folder, uploadProgress)).ToList();

                // deselect all items and then select on this page
                browserViewModel.SelectAll = false;
                // SelectAll is cleared first, so only the new media remain selected.
                newMedia.ForEach(medium => medium.IsSelected = true);

                dialog.ScrollToContentItems(newMedia[0]);

                //initialize medium for import
                await Task.WhenAll(newMedia.Select(medium => medium.Initialization)).ConfigureAwait(true);

                // Reached only after every Initialization task completes; a single failure goes to
                // the catch instead.
                return true;
            }
            catch (Exception ex)
            {
                browserViewModel.ToastNotifications.AddError(Resources.TeamMediaGenericErrorMessage, ex);
            }

            return false;
        }

        private MediumViewModel CreateMediumViewModel(Zaldaren.Design.MediaBrowser.BrowseResult browseResult, FolderViewModel folder, MediaUploadProgressViewModel uploadProgress)
        {
            // track the upload
            var progress = uploadProgress.AddUpload(browseResult.FileName);

            return new MediumViewModel(browseResult, folder.Folder, browserViewModel, progress)
            {
                ParentFolder = folder
            };
        }
    }
}
