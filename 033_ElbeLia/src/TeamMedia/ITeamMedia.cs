/*
 * Asynchronous service contract for a team media library. It covers connection status, folder
 * listing, creation, update, archive, restore and deletion, folder permissions, and each step of a
 * medium's upload and lifecycle.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    public interface ITeamMedia
    {
        SubscriptionType SubscriptionType { get; }

        Task<ConnectionStatus> GetConnectionStatusAsync();

        Task<Folder[]> GetFoldersAsync();

        Task<Folder> GetFolderAsync(string id);

        Task<Folder> CreateFolderAsync(CreateFolderArgs args);

        Task UpdateFolderAsync(string id, UpdateFolderArgs args);

        Task ArchiveFolderAsync (string id);
        
        Task RestoreFolderAsync (string id);

        Task DeleteFolderAsync(string id);

        #region Permissions

        Task<FolderPermission[]> GetFolderPermissionsAsync(string id);
        Task UpdateFolderPermissionsAsync(string id, UpdateFolderPermissionsArgs args);

        #endregion

        Task<FileBeingProcessed[]> GetFilesCurrentlyBeingProcessedAsync();

        /// <summary>
        /// Both waits take a cancellation token, so a caller can stop waiting on a file or medium.
        /// </summary>
        Task<string> WaitForMediaFileToBeValidatedAsync(string filePath, CancellationToken cancellationToken);

        Task WaitForMediumToBeCreatedAsync(string id, CancellationToken cancellationToken);

        Task CleanupProgressAsync(Guid batchId);

        /// <summary>
        /// validationTask receives the same cancellation token and produces the image container to
        /// validate.
        /// </summary>
        Task<string> ValidateMediaFileAsync(Guid batchId, string mediumId, string filePath, Func<CancellationToken, Task<Zaldaren.IImageContainer>> validationTask, CancellationToken cancellationToken);

        /// <summary>
        /// Uses two progress sinks: processing stages arrive as MediumProcessingState values and
        /// upload progress as integers. batchId has the Guid type that CleanupProgressAsync takes.
        /// </summary>
        Task<Medium> CreateMediumAsync(Guid batchId, CreateMediumArgs args, string filePath, IProgress<MediumProcessingState> progress, IProgress<int> uploadProgress, CancellationToken cancellationToken);

        Task UpdateMediumAsync(string id, UpdateMediumArgs args);

        Task IncrementMediumUsageAsync(string id);

        Task ArchiveMediumAsync(string id);

        Task RestoreMediumAsync(string id);

        Task DeleteMediumAsync(string id);

        /// <summary>
        /// The cancellation token is optional here and in GetMediumFilePathAsync, and defaults to
        /// none.
        /// </summary>
        Task<string> GetMediumThumbnailFilePathAsync(string mediumId, CancellationToken cancellationToken = default);

        Task<string> GetMediumFilePathAsync(string mediumId, CancellationToken cancellationToken = default);

        Task<bool> IsMediumAvailableOfflineAsync(string mediumId);

        Task CleanupMediumAsync(string id);
    }
}
