/*
 * Implements ITeamMedia with members that each throw NotSupportedException, so no folder, medium,
 * permission or connection operation can run through this type. The members are expression-bodied
 * rather than async, so the exception is thrown when the method is called and is never carried
 * inside a returned Task. A caller sees it at the call site, before any await.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia {
    /// <summary>
    /// Sealed and internal, so only code in this assembly can create it. Because every member
    /// throws, it fits only where ITeamMedia is required but never called.
    /// </summary>
    internal sealed class TeamMediaStub : ITeamMedia {
        public Task<ConnectionStatus> GetConnectionStatusAsync() => throw new NotSupportedException();

        public Task<string> SynchronizeAsync(string currentVersion) => throw new NotSupportedException();
        public Task<string> GetFoldersAsync(string currentVersion) => throw new NotSupportedException();

        public Task<string> CreateFolderAsync(string newFolderTemplateJson) => throw new NotSupportedException();
        public Task UpdateFolderAsync(string id, string updateFolderArgsJson) => throw new NotSupportedException();
        public Task ArchiveFolderAsync(string id) => throw new NotSupportedException();
        public Task RestoreFolderAsync(string id) => throw new NotSupportedException();
        public Task DeleteFolderAsync(string id) => throw new NotSupportedException();
        public Task<string> GetFolderPermissionsAsync(string id) => throw new NotSupportedException();
        public Task UpdateFolderPermissionsAsync(string id, string updateFolderPermissionsJson) => throw new NotSupportedException();

        public Task<string> GetFilesCurrentlyBeingProcessedAsync() => throw new NotSupportedException();
        public Task WaitForMediumToBeCreatedAsync(string id, CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task CleanupProgressAsync(Guid batchId) => throw new NotSupportedException();
        /// <summary>
        /// The upload progress reporters and the cancellation token are never used, since the
        /// method throws before it could report or cancel.
        /// </summary>
        public Task<string> CreateMediumAsync(Guid batchId, string filePath, string createMediumArgsJson, IProgress<string> progress, IProgress<int> uploadProgress, CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task UpdateMediumAsync(string id, string updateMediumArgsJson) => throw new NotSupportedException();

        public Task IncrementMediumUsageAsync(string id) => throw new NotSupportedException();
        public Task ArchiveMediumAsync(string id) => throw new NotSupportedException();
        public Task RestoreMediumAsync(string id) => throw new NotSupportedException();
        public Task DeleteMediumAsync(string id) => throw new NotSupportedException();

        public Task<string> GetMediumThumbnailFilePathAsync(string mediumId, CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task<string> GetMediumFilePathAsync(string mediumId, CancellationToken cancellationToken) => throw new NotSupportedException();
        /// <summary>
        /// Even a plain availability query throws here rather than returning false.
        /// </summary>
        public Task<bool> IsMediumAvailableOfflineAsync(string mediumId) => throw new NotSupportedException();
        public Task CleanupMediumAsync(string id) => throw new NotSupportedException();
    }
}
