/*
 * Copies one or more team media to the local disk. A single medium starts downloading at once,
 * shows a save-file dialog whose filter is built from the file's extension, then waits for the
 * download under a progress window and copies the file. Several media start all their downloads,
 * ask for a folder, wait for every download under a cancellable progress window, then copy on a
 * background thread, collecting per-file errors. Copied files are selected in the shell folder
 * view, and errors become a toast. A cancelled progress wait makes the command report false.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Instances = Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class ExportMediaCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;
        private readonly TeamMediaBrowserViewModel browserViewModel;
        private readonly JoinableTaskFactory jtf;

        /// <summary>
        /// Allows the command while offline; CanExecute then narrows it to media available offline.
        /// </summary>
        protected override bool CanExecuteOffline => true;

        public ExportMediaCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel model, TeamMediaDiagnosticsHelper diagnostics, JoinableTaskFactory jtf) : base(dialog, model, diagnostics)
        {
            this.dialog = dialog;
            browserViewModel = model;
            this.jtf = jtf;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            // Offline, only media available offline qualify; online, deleted and error-state media
            // are excluded.
            return target is MediumViewModel medium
                   && (browserViewModel.IsOffline
                        ? medium.IsAvailableOffline
                        : !medium.IsDeleted && !medium.IsErrorState);
        }

        protected override Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            // Non-media targets are ignored. Exactly one medium takes the save-dialog path; any
            // other count takes the folder path.
            var media = targets.OfType<MediumViewModel>().ToList();

            try
            {
                // An OperationCanceledException raised while waiting on a progress window in
                // either path is caught below and turned into false.
                if (media.Count == 1)
                {
                    ExportSingle(media[0]);
                }
                else
                {
                    ExportMultiple(media);
                }
            }
            catch (OperationCanceledException)
            {
                //user cancelled the export
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }

        private void ExportMultiple(IEnumerable<MediumViewModel> media)
        {
            //start downloading all media
            var fileTuples = media.Select(medium => (medium.ExportableFileName, jtf.RunAsync(medium.GetOrDownloadAssetPathAsync))).ToList();

            // The folder dialog starts at the remembered export directory and writes the user's
            // choice back into this local through ref.
            string destinationFolder = Instances.EnvironmentSettings.ExportDirectory;

            // If the folder dialog is dismissed, nothing is copied and the command still reports
            // true.
            if (FolderSelectDialog.BrowseForFolder(null, ref destinationFolder))
            {
                //wait for all downloads to finish
                async Task BulkDownloadMediaAsync(CancellationToken token)
                {
                    //wait for all tasks to finish but allow cancelation
                    foreach (var fileTuple in fileTuples)
                    {
                        var (_, joinableTask) = fileTuple;

                        // The progress window's token lets the user stop waiting. Cancelling
                        // throws out of jtf.Run, so no file is copied. A failed download also
                        // throws here, before the copy phase.
                        await joinableTask.JoinAsync(token);
                    }
                }

                jtf.Run(BulkDownloadMediaAsync, new System.Windows.Interop.WindowInteropHelper(dialog).Handle, Resources.DownloadingProgressTitle);

                var filesToSelect = new List<string>();
                var errors = new List<Exception>();

                async Task BulkExportMediaAsync(CancellationToken token)
                {
                    //make the file copy another thread to prevent UI lock up for many files
                    await TaskScheduler.Default; //switch to background thread

                    foreach (var fileTuple in fileTuples)
                    {
                        var (fileName, joinableTask) = fileTuple;
                        // Every download has already finished in the first phase, so this join
                        // returns its path at once.
                        string downloadedFilePath = await joinableTask.JoinAsync();
                        // An existing file with the same name in the destination is overwritten by
                        // the copy below.
                        string destinationFilePath = Path.Combine(destinationFolder, fileName);

                        try
                        {
                            // Cancellation is checked before each file. Files copied earlier stay
                            // in place and are still selected, and the break ends the loop
                            // normally, so jtf.Run does not throw.
                            token.ThrowIfCancellationRequested();

                            File.Copy(downloadedFilePath, destinationFilePath, true);
                            filesToSelect.Add(destinationFilePath);
                        }
                        catch (OperationCanceledException)
                        {
                            break;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure is recorded, and the loop moves on to the next
                            // file.
                            errors.Add(ex);
                        }
                    }
                }

                jtf.Run(BulkExportMediaAsync, new System.Windows.Interop.WindowInteropHelper(dialog).Handle, Resources.CopyingProgressTitle);

                if (filesToSelect.Any())
                {
                    // All files share one destination folder, so the folder of the first file is
                    // opened with every copied file selected.
                    shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(filesToSelect[0]), filesToSelect.ToArray());
                }

                if (errors.Any())
                {
                    // All per-file errors are reported together in one toast.
                    browserViewModel.ToastNotifications.AddError(Resources.BulkExportErrors, new AggregateException(Resources.BulkExportErrors, errors.ToArray()));
                }
            }
        }

        private void ExportSingle(MediumViewModel medium)
        {
            // The download starts before the save dialog opens, so it proceeds while the user
            // picks a name.
            var downloadMedium = medium.GetOrDownloadAssetPathAsync();
            var fileName = medium.ExportableFileName;

            // Index 2 selects the type-specific filter, because the "all files" filter is placed
            // first below.
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                FilterIndex = 2
            };

            string allFilter = Zaldaren.Resources.Properties.Resources.AllFilesFilter;
            var extension = Path.GetExtension(fileName);
            // The picture filter string alternates description and pattern. For example, "PNG
            // (*.png)|*.png|JPEG|*.jpg" with ".png" finds index 1, so items 0 and 1 form the
            // filter. A match at index 0 (no description) or no match falls through to the shell
            // description.
            var filters = Instances.EnvironmentSettings.PictureSaveFilter.Split('|');
            var extensionIndex = filters.IndexOf("*" + extension);

            if (extensionIndex > 0)
            {
                dialog.Filter = allFilter + "|" + filters[extensionIndex - 1] + "|" + filters[extensionIndex];
            }
            else
            {
                string typeDesc = shell32.GetFileTypeDescription(fileName);
                // Uses the shell's description of the type, or else the upper-cased extension
                // without its dot; for example, ".xyz" becomes "XYZ File".
                string filterDesc = string.IsNullOrWhiteSpace(typeDesc) ? $"{extension.ToUpper().Substring(1)} File" : typeDesc;
                dialog.Filter = allFilter + $"|{filterDesc} (*{extension})|*{extension}";
            }

            dialog.DefaultExt = extension;
            dialog.AddExtension = true;
            dialog.InitialDirectory = Instances.EnvironmentSettings.ExportDirectory;
            // The suggested name is made unique within the initial directory, so accepting the
            // default does not target an existing file; only the name part is kept.
            dialog.FileName = Path.GetFileName(FileHelper.GetUniqueFileName(Path.Combine(dialog.InitialDirectory, Path.GetFileName(fileName))));
          
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fileName = dialog.FileName;
                // The remembered export directory changes only when the user confirms; both export
                // paths start from it.
                Instances.EnvironmentSettings.ExportDirectory = Path.GetDirectoryName(fileName);

                // Waits for the download started earlier, under a progress window owned by the
                // browser dialog (this.dialog, since the local dialog shadows the field).
                // Cancelling throws to ExecuteAllAsync.
                string assetPath = jtf.Run(_ => downloadMedium, new System.Windows.Interop.WindowInteropHelper(this.dialog).Handle, Resources.DownloadingProgressTitle);

                try
                {
                    // Overwrites the destination, which the save dialog's overwrite prompt (on by
                    // default) has already let the user confirm.
                    File.Copy(assetPath, fileName, true);

                    shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(fileName), fileName);
                }
                catch (Exception ex)
                {
                    // A copy or shell failure becomes a toast, and the command still reports true.
                    browserViewModel.ToastNotifications.AddError(Resources.ErrorDuringExport, ex);
                }
            }
        }
    }
}
