/*
 * Manages team media through completion sources. It covers connection status, version-based
 * synchronization and folder listing; folder create, update, archive, restore, delete and
 * permissions; and for media, create, update, usage counting, archive, restore, delete, file and
 * thumbnail paths, offline checks and cleanup. Structured arguments go in as JSON strings. Creates
 * and reads use typed completion sources, while updates, archive, restore, delete, cleanup and the
 * wait use the non-generic one.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ITeamMedia
    {
        void GetConnectionStatusAsync(
            MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);

        /// <summary>
        /// Takes the caller's current version string and returns a string; GetFoldersAsync takes
        /// the same kind of version argument.
        /// </summary>
        void SynchronizeAsync(
            string currentVersion,
            MarshalableCompletionSource<string> marshalableCompletionSource);
            
        void GetFoldersAsync(string currentVersion, MarshalableCompletionSource<string> marshalableCompletionSource);

        void CreateFolderAsync(
            string createFolderArgsJson,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void UpdateFolderAsync(
            string id,
            string updateFolderArgsJson,
            MarshalableCompletionSource marshalableCompletionSource);

        void ArchiveFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource);

        void RestoreFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource);

        void DeleteFolderAsync(string id, MarshalableCompletionSource marshalableCompletionSource);

        void GetFolderPermissionsAsync(
            string id,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void UpdateFolderPermissionsAsync(
            string id,
            string updateFolderPermissionsArgsJson,
            MarshalableCompletionSource marshalableCompletionSource);

        void GetFilesCurrentlyBeingProcessedAsync(MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// This is one of four methods here that take a cancellation token, alongside
        /// CreateMediumAsync and the two file-path lookups.
        /// </summary>
        void WaitForMediumToBeCreatedAsync(
            string id,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource marshalableCompletionSource);
            
        /// <summary>
        /// Takes the same Guid batch id that CreateMediumAsync receives, so media creations and
        /// this progress cleanup share that value.
        /// </summary>
        void CleanupProgressAsync(
            Guid batchId,
            MarshalableCompletionSource marshalableCompletionSource);

        /// <summary>
        /// Reports progress on two channels: progress receives string reports and uploadProgress
        /// receives int reports, each through IProgress&lt;T&gt;.Report. The string result arrives
        /// through the completion source.
        /// </summary>
        void CreateMediumAsync(
            Guid batchId,
            string filePath,
            string createMediumArgsJson,
            IProgress<string> progress,
            IProgress<int> uploadProgress,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void UpdateMediumAsync(
            string id,
            string updateMediumArgsJson,
            MarshalableCompletionSource marshalableCompletionSource);

        void IncrementMediumUsageAsync(
            string id,
            MarshalableCompletionSource marshalableCompletionSource);

        void ArchiveMediumAsync(
            string id,
            MarshalableCompletionSource marshalableCompletionSource);

        void RestoreMediumAsync(
            string id,
            MarshalableCompletionSource marshalableCompletionSource);

        void DeleteMediumAsync(
            string id,
            MarshalableCompletionSource marshalableCompletionSource);

        /// <summary>
        /// Both path lookups take the medium id plus a cancellation token and return the path as a
        /// string.
        /// </summary>
        void GetMediumThumbnailFilePathAsync(
            string mediumId,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void GetMediumFilePathAsync(
            string mediumId,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);
            
        void IsMediumAvailableOfflineAsync(
            string mediumId,
            MarshalableCompletionSource<bool> marshalableCompletionSource);

        void CleanupMediumAsync(
            string id,
            MarshalableCompletionSource marshalableCompletionSource);
    }
}
