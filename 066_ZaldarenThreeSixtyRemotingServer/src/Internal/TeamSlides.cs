/*
 * Exposes team slide operations, covering folders, templates, packages, rendering and global
 * files, to remote callers by forwarding each one unchanged to an inner ITeamSlides. Every method
 * passes RemoteWorker.Run a delegate, the caller's marshalable completion source and true. Methods
 * with a progress reporter also hand that reporter to RemoteWorker.Run, together with the
 * marshalable cancellation token whose CancellationToken the delegate passes on. Results, whether
 * strings, booleans or a GlobalFilesResponse, come back only through the completion source.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TeamSlides : MarshalByRefObject, Remoting.Model.ITeamSlides
    {
        /// <summary>
        /// Inner slide service; this wrapper holds no other state.
        /// </summary>
        private readonly ThreeSixty.Model.ITeamSlides teamSlides;

        public TeamSlides(ThreeSixty.Model.ITeamSlides teamSlides)
        {
            this.teamSlides = teamSlides;
        }

        public void SynchronizeAsync(string currentVersion,
            MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.SynchronizeAsync(currentVersion),
                marshalableCompletionSource, true);
        }

        /// <summary>
        /// Folder and template edits, deletes included, all complete with a string from the inner
        /// service, because each uses the generic string completion source.
        /// </summary>
        public void CreateFolderAsync(string folderName, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.CreateFolderAsync(folderName), marshalableCompletionSource, true);
        }

        public void RenameFolderAsync(string folderId, string newFolderName, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.RenameFolderAsync(folderId, newFolderName), marshalableCompletionSource, true);
        }

        public void DeleteFolderAsync(string folderId, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.DeleteFolderAsync(folderId), marshalableCompletionSource, true);
        }

        public void CreateTemplateAsync(string templateJson, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.CreateTemplateAsync(templateJson), marshalableCompletionSource, true);
        }

        public void MoveTemplateAsync(string templateId, string folderId,
            MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.MoveTemplateAsync(templateId, folderId), marshalableCompletionSource, true);
        }

        public void RenameTemplateAsync(string templateId, string newTemplateName, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.RenameTemplateAsync(templateId, newTemplateName), marshalableCompletionSource, true);
        }

        public void ArchiveTemplateAsync(string templateId, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.ArchiveTemplateAsync(templateId), marshalableCompletionSource, true);
        }

        public void DeleteTemplateAsync(string templateId, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.DeleteTemplateAsync(templateId), marshalableCompletionSource, true);
        }

        public void IsTemplateDownloadedAsync(string templateId, MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.IsTemplateDownloadedAsync(templateId), marshalableCompletionSource, true);
        }

        /// <summary>
        /// The progress reporter goes both into the inner download and to RemoteWorker.Run, and the
        /// bool result comes from the inner task.
        /// </summary>
        public void DownloadTemplateAsync(string templateId, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => teamSlides.DownloadTemplateAsync(templateId, progress, cancellationToken), progress, marshalableCancellationToken, marshalableCompletionSource, true);
        }

        /// <summary>
        /// Completes with the file path string that the inner service gives for the template id.
        /// </summary>
        public void GetTemplateFilePathAsync(string templateId, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.GetTemplateFilePathAsync(templateId), marshalableCompletionSource, true);
        }

        /// <summary>
        /// Uploads the package at filePath with the same progress and cancellation wiring as
        /// DownloadTemplateAsync, and completes with the inner string result.
        /// </summary>
        public void UploadPackageAsync(string filePath, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => teamSlides.UploadPackageAsync(filePath, progress, cancellationToken), progress, marshalableCancellationToken, marshalableCompletionSource, true);
        }

        public void RenderAsync(string itemId, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamSlides.RenderAsync(itemId), marshalableCompletionSource, true);
        }

        /// <summary>
        /// Here the marshalable token parameter is named cancellationToken, while the real
        /// CancellationToken is ct inside the lambda. Keep the two apart when editing.
        /// </summary>
        public void GetGlobalFilesAsync(MarshalableCancellationToken cancellationToken, MarshalableCompletionSource<GlobalFilesResponse> marshalableCompletionSource)
        {
            RemoteWorker.Run(ct => teamSlides.GetGlobalFilesAsync(ct), cancellationToken, marshalableCompletionSource, true);
        }

        public void DownloadGlobalFileAsync(string fileId, IProgress<int> progress, MarshalableCancellationToken cancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            // Uses the same naming as GetGlobalFilesAsync, and progress also goes to
            // RemoteWorker.Run, as in the other downloads.
            RemoteWorker.Run(ct => teamSlides.DownloadGlobalFileAsync(fileId, progress, ct), progress, cancellationToken, marshalableCompletionSource, true);
        }
    }
}
