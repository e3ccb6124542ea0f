/*
 * Exposes team media operations, such as folders, permissions, media files and processing state,
 * to remote callers by forwarding each call unchanged to an inner ITeamMedia. Every method gives
 * RemoteWorker.Run a delegate, the caller's marshalable completion source and true as the final
 * argument. Results come back only through that completion source. Methods that take a marshalable
 * cancellation token receive a CancellationToken from RemoteWorker.Run and pass it on to the inner
 * call. No state is held besides the inner object, so each call stands on its own.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TeamMedia : MarshalByRefObject, Remoting.Model.ITeamMedia
    {
        /// <summary>
        /// Inner media service. Every call is delegated to it, and nothing is cached here.
        /// </summary>
        private readonly ThreeSixty.Model.ITeamMedia teamMedia;

        public TeamMedia(ThreeSixty.Model.ITeamMedia teamMedia)
        {
            this.teamMedia = teamMedia;
        }

        /// <summary>
        /// Operations with a result use the generic completion source, which carries the inner
        /// task's value back to the caller.
        /// </summary>
        public void GetConnectionStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.GetConnectionStatusAsync(),
                marshalableCompletionSource, true);
        }

        public void SynchronizeAsync(string currentVersion,
            MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.SynchronizeAsync(currentVersion),
                marshalableCompletionSource, true);
        }

        public void GetFoldersAsync(string currentVersion, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.GetFoldersAsync(currentVersion), marshalableCompletionSource, true);
        }

        public void CreateFolderAsync(string createFolderArgsJson, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.CreateFolderAsync(createFolderArgsJson), marshalableCompletionSource, true);
        }

        /// <summary>
        /// Here the non-generic MarshalableCompletionSource is used, so no result value is passed
        /// back to the caller.
        /// </summary>
        public void UpdateFolderAsync(string id, string updateFolderArgsJson, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.UpdateFolderAsync(id, updateFolderArgsJson), marshalableCompletionSource, true);
        }

        public void ArchiveFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.ArchiveFolderAsync(id), marshalableCompletionSource, true);
        }

        public void RestoreFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.RestoreFolderAsync(id), marshalableCompletionSource, true);
        }

        public void DeleteFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.DeleteFolderAsync(id), marshalableCompletionSource, true);
        }

        public void GetFolderPermissionsAsync(string id, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.GetFolderPermissionsAsync(id), marshalableCompletionSource, true);
        }

        public void UpdateFolderPermissionsAsync(string id, string updateFolderPermissionsArgsJson,
            MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.UpdateFolderPermissionsAsync(id, updateFolderPermissionsArgsJson),
                marshalableCompletionSource, true);
        }

        public void GetFilesCurrentlyBeingProcessedAsync(MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.GetFilesCurrentlyBeingProcessedAsync(), marshalableCompletionSource, true);
        }

        /// <summary>
        /// RemoteWorker.Run receives the marshalable token and supplies the CancellationToken that
        /// the lambda passes on to the inner wait.
        /// </summary>
        public void WaitForMediumToBeCreatedAsync(string id, MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => teamMedia.WaitForMediumToBeCreatedAsync(id, cancellationToken),
                marshalableCancellationToken, marshalableCompletionSource, true);
        }

        /// <summary>
        /// batchId is the same kind of Guid that CreateMediumAsync takes, forwarded unchanged to
        /// the inner cleanup.
        /// </summary>
        public void CleanupProgressAsync(Guid batchId, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.CleanupProgressAsync(batchId), marshalableCompletionSource, true);
        }

        public void CreateMediumAsync(Guid batchId, string filePath, string createMediumArgsJson, IProgress<string> progress,
            IProgress<int> uploadProgress, MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            // Both progress reporters go to the inner call, but only uploadProgress is also handed
            // to RemoteWorker.Run, alongside the marshalable token. The string progress reporter
            // reaches the inner service only.
            RemoteWorker.Run(
                cancellationToken => teamMedia.CreateMediumAsync(batchId, filePath, createMediumArgsJson, progress,
                    uploadProgress, cancellationToken), uploadProgress, marshalableCancellationToken,
                marshalableCompletionSource, true);
        }

        public void UpdateMediumAsync(string id, string updateMediumArgsJson, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.UpdateMediumAsync(id, updateMediumArgsJson), marshalableCompletionSource, true);
        }

        public void IncrementMediumUsageAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.IncrementMediumUsageAsync(id), marshalableCompletionSource, true);
        }

        public void ArchiveMediumAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.ArchiveMediumAsync(id), marshalableCompletionSource, true);
        }

        public void RestoreMediumAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.RestoreMediumAsync(id), marshalableCompletionSource, true);
        }

        public void DeleteMediumAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.DeleteMediumAsync(id), marshalableCompletionSource, true);
        }

        /// <summary>
        /// Thumbnail and file path lookups take a cancellation token like the wait above, and
        /// complete with the path string from the inner service.
        /// </summary>
        public void GetMediumThumbnailFilePathAsync(string mediumId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => teamMedia.GetMediumThumbnailFilePathAsync(mediumId, cancellationToken), marshalableCancellationToken, marshalableCompletionSource, true);
        }

        public void GetMediumFilePathAsync(string mediumId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => teamMedia.GetMediumFilePathAsync(mediumId, cancellationToken), marshalableCancellationToken, marshalableCompletionSource, true);
        }

        /// <summary>
        /// Completes with the inner service's boolean through the generic completion source.
        /// </summary>
        public void IsMediumAvailableOfflineAsync(string mediumId, MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.IsMediumAvailableOfflineAsync(mediumId), marshalableCompletionSource, true);
        }

        /// <summary>
        /// Forwards the id unchanged and, like the other non-generic operations, passes no value
        /// back.
        /// </summary>
        public void CleanupMediumAsync(string id, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => teamMedia.CleanupMediumAsync(id), marshalableCompletionSource, true);
        }
    }
}
