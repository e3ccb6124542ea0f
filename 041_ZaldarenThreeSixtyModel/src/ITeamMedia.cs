/*
 * Declares the asynchronous operations a client uses against team media: checking connection
 * status, synchronizing from a version string, and managing folders, their permissions and media.
 * Most arguments and results are passed as strings, and parameter names mark several of them as
 * JSON, so callers serialize requests and parse replies themselves. Media can also be resolved to
 * local file and thumbnail paths and checked for offline availability.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITeamMedia
    {
        Task<ConnectionStatus> GetConnectionStatusAsync();

        Task<string> SynchronizeAsync(string currentVersion);

        Task<string> GetFoldersAsync(string currentVersion);

        Task<string> CreateFolderAsync(string createFolderArgsJson);

        Task UpdateFolderAsync(string id, string updateFolderArgsJson);

        Task ArchiveFolderAsync(string id);

        Task RestoreFolderAsync(string id);

        Task DeleteFolderAsync(string id);

        Task<string> GetFolderPermissionsAsync(string id);

        Task UpdateFolderPermissionsAsync(string id, string updateFolderPermissionsJson);

        Task<string> GetFilesCurrentlyBeingProcessedAsync();

        Task WaitForMediumToBeCreatedAsync(string id, CancellationToken cancellationToken);

        Task CleanupProgressAsync(Guid batchId);

        /// <summary>
        /// Reports progress through two channels, text messages and an integer for the upload, can
        /// be cancelled, and takes a batch Guid of the same kind CleanupProgressAsync accepts.
        /// </summary>
        Task<string> CreateMediumAsync(Guid batchId, string filePath, string createMediumArgsJson, IProgress<string> progress, IProgress<int> uploadProgress, CancellationToken cancellationToken);

        Task UpdateMediumAsync(string id, string updateMediumArgsJson);

        Task IncrementMediumUsageAsync(string id);

        Task ArchiveMediumAsync(string id);

        Task RestoreMediumAsync(string id);

        Task DeleteMediumAsync(string id);

        Task<string> GetMediumThumbnailFilePathAsync(string mediumId, CancellationToken cancellationToken);

        Task<string> GetMediumFilePathAsync(string mediumId, CancellationToken cancellationToken);

        Task<bool> IsMediumAvailableOfflineAsync(string mediumId);

        Task CleanupMediumAsync(string id);
    }
}
