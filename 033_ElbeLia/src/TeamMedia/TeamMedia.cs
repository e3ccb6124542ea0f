/*
 * Wraps a lower-level team media service that exchanges JSON strings, and exposes typed folder,
 * medium and permission operations by serializing arguments and deserializing results. Almost
 * every public operation first checks the TeamMedia feature flag. Local media validation runs
 * alongside. Each request is recorded in a queue keyed case-insensitively by medium id, runs under
 * a process-wide limit of three concurrent validations, and stores its thumbnail path in a results
 * map so later waiters get it at once. Progress queries merge the service's list with locally
 * queued validations, and batch cleanup clears both local maps before calling the service.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Collections.Concurrent;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using Zaldaren;

namespace ElbeLia.TeamMedia
{
    internal sealed class TeamMedia : ITeamMedia
    {
        /// <summary>
        /// Static, so the limit of three concurrent validations is shared by every instance in the
        /// process, not per object.
        /// </summary>
        private static readonly SemaphoreSlim ValidationSemaphore = new SemaphoreSlim(3);

        private readonly Zaldaren.ThreeSixty.Model.ITeamMedia teamMedia;
        private readonly ITeamMediaSynchronizer synchronizer;
        private readonly ISerializer serializer;
        private readonly IDisposable observableSubscription;
        private readonly TempFilePool tempFiles = new TempFilePool();
        /// <summary>
        /// Keyed by medium id, ignoring case. Entries stay until CleanupProgressAsync removes their
        /// batch, so finished and failed validations remain visible to progress reports.
        /// </summary>
        private readonly ConcurrentDictionary<string, ProcessingQueueItem> validationQueue 
            = new ConcurrentDictionary<string, ProcessingQueueItem>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the result for each finished validation, including null when no image was
        /// produced, so WaitForMediaFileToBeValidatedAsync can answer without touching the queue.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> validatedMedia
            = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public TeamMedia(IObservable<ISession> sessionObservable, Zaldaren.ThreeSixty.Model.ITeamMedia teamMedia, ITeamMediaSynchronizer synchronizer)
        {
            this.teamMedia = teamMedia;
            this.synchronizer = synchronizer;

            serializer = new CamelCaseJsonConvertSerializer();
            // Keeps SubscriptionType equal to the latest session's value. Until the first session
            // arrives, the property holds the enum's default.
            observableSubscription = sessionObservable.Subscribe(session => SubscriptionType = session.SubscriptionType);
        }

        /// <summary>
        /// Releases the pool that tracks thumbnail temp files and stops listening for session
        /// changes.
        /// </summary>
        public void Dispose()
        {
            tempFiles.Dispose();
            observableSubscription.Dispose();
        }

        public SubscriptionType SubscriptionType { get; private set; }

        public Task<ConnectionStatus> GetConnectionStatusAsync()
        {
            ThrowIfDisabled();

            // When the offline-mode feature is unavailable, the status is reported as Offline
            // without asking the underlying service.
            if (!Features.TeamMediaOfflineMode.IsAvailable(false))
            {
                return Task.FromResult(ConnectionStatus.Offline);
            }
            else
            {
                return teamMedia.GetConnectionStatusAsync();
            }
        }

        public async Task<Folder[]> GetFoldersAsync()
        {
            ThrowIfDisabled();

            // Folder data comes from the synchronizer rather than directly from the service. Each
            // call goes through SynchronizeAsync.
            var teamMediaData = await synchronizer.SynchronizeAsync()
                .ConfigureAwait(continueOnCapturedContext: false);

            return teamMediaData.Folders;
        }

        public async Task<Folder> GetFolderAsync(string id)
        {
            ThrowIfDisabled();

            var folders = await GetFoldersAsync()
                .ConfigureAwait(continueOnCapturedContext: false);

            // Compares ids with ordinal, case-sensitive equality and returns null when no folder
            // matches.
            return folders.FirstOrDefault(folder => folder.Id == id);
        }

        public async Task<Folder> CreateFolderAsync(CreateFolderArgs args)
        {
            ThrowIfDisabled();

            var jsonArgs = serializer.Serialize(args);

            var jsonResult = await teamMedia.CreateFolderAsync(jsonArgs)
                .ConfigureAwait(continueOnCapturedContext: false);

            return serializer.Deserialize<Folder>(jsonResult);
        }

        public Task UpdateFolderAsync(string id, UpdateFolderArgs args)
        {
            ThrowIfDisabled();

            var jsonArgs = serializer.Serialize(args);

            return teamMedia.UpdateFolderAsync(id, jsonArgs);
        }

        public Task ArchiveFolderAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.ArchiveFolderAsync(id);
        }

        public Task RestoreFolderAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.RestoreFolderAsync(id);
        }

        public Task DeleteFolderAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.DeleteFolderAsync(id);
        }

        public async Task<FolderPermission[]> GetFolderPermissionsAsync(string id)
        {
            ThrowIfDisabled();

            var json = await teamMedia.GetFolderPermissionsAsync(id)
                .ConfigureAwait(continueOnCapturedContext: false);

            // The service wraps the array in an object, so the response is deserialized into the
            // private wrapper type and its Permissions property is returned.
            return serializer.Deserialize<TeamMediaFolderPermissionsResponse>(json).Permissions;
        }

        public Task UpdateFolderPermissionsAsync(string id, UpdateFolderPermissionsArgs args)
        {
            ThrowIfDisabled();

            var jsonArgs = serializer.Serialize(args);

            return teamMedia.UpdateFolderPermissionsAsync(id, jsonArgs);
        }

        /// <summary>
        /// Reads a snapshot with ToArray, so removing entries inside the loop cannot interfere with
        /// the enumeration. Both the queue entry and any stored result for each medium in the batch
        /// are dropped before the service-side cleanup runs.
        /// </summary>
        public Task CleanupProgressAsync(Guid batchId)
        {
            ThrowIfDisabled();

            validationQueue.ToArray()
                .Where(pair => pair.Value.BatchId == batchId)
                .Select(pair => pair.Key)
                .ForEach(mediumId =>
                {
                    validationQueue.TryRemove(mediumId, out var _);
                    validatedMedia.TryRemove(mediumId, out var _);
                });

            return teamMedia.CleanupProgressAsync(batchId);
        }

        /// <summary>
        /// Starts validation, records it in the queue so other callers and progress reports can see
        /// it, then awaits the result. The queue entry is written before the validation starts, so
        /// a validation that fails very quickly still finds the entry when it updates its state.
        /// </summary>
        public async Task<string> ValidateMediaFileAsync(Guid batchId, string mediumId, string filePath, Func<CancellationToken, Task<IImageContainer>> validationTask, CancellationToken cancellationToken)
        {
            ThrowIfDisabled();

            // The outer task only starts the private overload. Unwrap yields a task that finishes
            // with the overload's string result, so the queue item represents the whole validation
            // rather than just its launch.
            var startValidation = new Task<Task<string>>(() => ValidateMediaFileAsync(mediumId, validationTask, cancellationToken));
            var task = startValidation.Unwrap();

            // Order is the queue size before this insert. With three entries already present, the
            // new item gets 3. Re-validating an existing id replaces its entry and leaves the
            // count unchanged.
            validationQueue[mediumId] = new ProcessingQueueItem(
                batchId,
                mediumId,
                filePath,
                order: validationQueue.Count,
                task: task,
                MediumProcessingState.Processing);

            // Runs the start on the calling thread. The validation proceeds until its first real
            // await, typically the semaphore wait, and then returns control here.
            startValidation.RunSynchronously();

            return await task
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Lookup order matters: a stored result wins, then an in-flight queue entry. An id found
        /// in neither returns null, meaning no validation was started or its batch was cleaned up.
        /// </summary>
        public async Task<string> WaitForMediaFileToBeValidatedAsync(string mediumId, CancellationToken cancellationToken)
        {
            // A stored null is returned too, which is the result recorded when validation produced
            // no image.
            if (validatedMedia.TryGetValue(mediumId, out var thumbnailFilePath))
            {
                return thumbnailFilePath;
            }

            if (!validationQueue.TryGetValue(mediumId, out var item))
            {
                return null;
            }

            try
            {
                Loggers.ThreeSixtyDesktopService.LogWarning($"Validating of media file {item.FilePath} is in progress");
                // The token is passed to Task.Run. Any exception from the validation task is
                // logged below and then rethrown to the caller.
                return await Task.Run(async () => await item.Task
                    .ConfigureAwait(continueOnCapturedContext: false), cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception e)
            {
                Loggers.ThreeSixtyDesktopService.LogWarning($"Validating of media file {item.FilePath} failed: {e}");
                throw;
            }
        }

        public async Task<FileBeingProcessed[]> GetFilesCurrentlyBeingProcessedAsync()
        {
            ThrowIfDisabled(); 

            var jsonResult = await teamMedia.GetFilesCurrentlyBeingProcessedAsync()
                .ConfigureAwait(continueOnCapturedContext: false);

            // Entries reported by the service come first, in the service's order. Local
            // validations are appended after them.
            var queuedFiles = serializer.Deserialize<FileBeingProcessed[]>(jsonResult);

            var mediaBeingProcessed = new HashSet<string>(queuedFiles.Select(file => file.MediumId));
            var filesBeingProcessed = new List<FileBeingProcessed>(queuedFiles);

            // Local queue items are added only for media the service does not already report,
            // sorted by their insertion Order, and carry their current local state such as
            // Processing or ErrorValidating.
            filesBeingProcessed.AddRange(
                validationQueue.Values
                    .Where(item => !mediaBeingProcessed.Contains(item.MediumId))
                    .OrderBy(item => item.Order)
                    .Select(item => new FileBeingProcessed(
                        item.BatchId,
                        item.MediumId,
                        item.FilePath,
                        item.State)));

            return filesBeingProcessed.ToArray();
        }

        public async Task WaitForMediumToBeCreatedAsync(string id, CancellationToken cancellationToken)
        {
            ThrowIfDisabled();

            await teamMedia.WaitForMediumToBeCreatedAsync(id, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        public async Task<Medium> CreateMediumAsync(Guid batchId, CreateMediumArgs args, string filePath, IProgress<MediumProcessingState> progress, IProgress<int> uploadProgress, CancellationToken cancellationToken)
        {
            ThrowIfDisabled();

            var jsonArgs = serializer.Serialize(args);

            // The service reports progress as JSON strings. The adapter turns each one into a
            // MediumProcessingState before it reaches the caller's progress.
            var jsonResult = await teamMedia.CreateMediumAsync(batchId, filePath, jsonArgs, new DeserializingMediumStateProgress(serializer, progress), uploadProgress, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

            return serializer.Deserialize<Medium>(jsonResult);
        }

        public Task UpdateMediumAsync(string id, UpdateMediumArgs args)
        {
            ThrowIfDisabled();

            var jsonArgs = serializer.Serialize(args);

            return teamMedia.UpdateMediumAsync(id, jsonArgs);
        }

        /// <summary>
        /// Failures are logged and swallowed, so a usage-count error never reaches the caller.
        /// </summary>
        public async Task IncrementMediumUsageAsync(string id)
        {
            ThrowIfDisabled();

            try
            {
                await teamMedia.IncrementMediumUsageAsync(id)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception e)
            {
                Loggers.TeamMedia.LogWarning($"Unable to increment usage for the medium {id}: {e}");
            }
        }

        public Task ArchiveMediumAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.ArchiveMediumAsync(id);
        }

        public Task RestoreMediumAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.RestoreMediumAsync(id);
        }

        public Task DeleteMediumAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.DeleteMediumAsync(id);
        }

        public Task<string> GetMediumThumbnailFilePathAsync(string mediumId, CancellationToken cancellationToken)
        {
            ThrowIfDisabled();

            return teamMedia.GetMediumThumbnailFilePathAsync(mediumId, cancellationToken);
        }

        public Task<string> GetMediumFilePathAsync(string mediumId, CancellationToken cancellationToken)
        {
            ThrowIfDisabled();

            return teamMedia.GetMediumFilePathAsync(mediumId, cancellationToken);
        }

        public Task<bool> IsMediumAvailableOfflineAsync(string mediumId)
        {
            ThrowIfDisabled();

            return teamMedia.IsMediumAvailableOfflineAsync(mediumId);
        }

        public Task CleanupMediumAsync(string id)
        {
            ThrowIfDisabled();

            return teamMedia.CleanupMediumAsync(id);
        }

        /// <summary>
        /// Returns the thumbnail path, or null when the image is missing, validation throws, or the
        /// semaphore wait is cancelled.
        /// </summary>
        private async Task<string> ValidateMediaFileAsync(string mediumId, Func<CancellationToken, Task<IImageContainer>> validationTask, CancellationToken token)
        {
            try
            {
                // If cancelled while waiting, the outer catch handles it. The semaphore was never
                // acquired, so no Release runs for that path.
                await ValidationSemaphore.WaitAsync(token)
                    .ConfigureAwait(continueOnCapturedContext: false);

                try
                {
                    // The caller-supplied delegate receives the same token, so cancellation during
                    // validation surfaces in the inner catch and is recorded as ErrorValidating.
                    var thumbnailFilePath = await CreateThumbnailAsync(validationTask(token))
                        .ConfigureAwait(continueOnCapturedContext: false);

                    // The result is stored before the state update, so waiters can see a null
                    // result even when the image was missing.
                    validatedMedia[mediumId] = thumbnailFilePath;

                    if (thumbnailFilePath == null)
                    {
                        UpdateMediumProgress(mediumId, MediumProcessingState.ErrorValidating);
                    }
                    else
                    {
                        // Only real thumbnail files are handed to the temp pool, which Dispose
                        // releases.
                        tempFiles.Add(thumbnailFilePath);
                    }

                    return thumbnailFilePath;
                }
                catch
                {
                    UpdateMediumProgress(mediumId, MediumProcessingState.ErrorValidating);
                }
                finally
                {
                    ValidationSemaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                // Operation was cancelled...
            }

            return null;
        }

        /// <summary>
        /// Changes state only when the id is still queued. After a batch cleanup the update is
        /// silently skipped.
        /// </summary>
        private void UpdateMediumProgress(string id, MediumProcessingState state)
        {
            if (validationQueue.TryGetValue(id, out var item))
            {
                item.State = state;
            }
        }

        /// <summary>
        /// Disposes the image container once the thumbnail is written. Returns null when the
        /// container or its image is null.
        /// </summary>
        private static async Task<string> CreateThumbnailAsync(Task<IImageContainer> validationTask)
        {
            using (var image = await validationTask
                .ConfigureAwait(continueOnCapturedContext: true))
            {
                if (image?.Image == null)
                {
                    return null;
                }

                var tempFile = PathHelper.GetTempFileName();
                var mediaImage = image.Image;

                // Example: a 2000×1000 image exceeds the width check and is resized to 1280 wide
                // with height 1000*1280/2000 = 640. Integer division truncates any fraction.
                if (mediaImage.Width > 640 || mediaImage.Height > 1280)
                {
                    using (var resized = mediaImage.Resize(width: 1280, height: mediaImage.Height * 1280 / mediaImage.Width))
                    {
                        resized.Save(tempFile);
                    }
                }
                else
                {
                    mediaImage.Save(tempFile);
                }

                return tempFile;
            }
        }

        /// <summary>
        /// The flag is read on every call, so toggling the feature takes effect without recreating
        /// this object.
        /// </summary>
        private static void ThrowIfDisabled()
        {
            const string exceptionMessage = "TeamMedia operations are not supported because the feature is disabled"; 

            if (!Features.TeamMedia.IsAvailable(false))
            {
                throw new NotSupportedException(exceptionMessage);
            }
        }

        /// <summary>
        /// State is the only mutable member. It is written from validation continuations and read
        /// by progress queries.
        /// </summary>
        private sealed class ProcessingQueueItem
        {
            public ProcessingQueueItem(Guid batchId, string mediumId, string filePath, int order, Task<string> task, MediumProcessingState state)
            {
                BatchId = batchId;
                MediumId = mediumId;
                FilePath = filePath;
                Order = order;
                Task = task;
                State = state;
            }

            public Guid BatchId { get; }

            public string MediumId { get; }

            public string FilePath { get; }

            public int Order { get; }

            public Task<string> Task { get; }

            public MediumProcessingState State { get; set; }
        }

        /// <summary>
        /// Adapts string progress from the service to typed progress. A string that fails to
        /// deserialize is logged and dropped, so one bad update does not stop the upload.
        /// </summary>
        private sealed class DeserializingMediumStateProgress : IProgress<string>
        {
            private readonly ISerializer serializer;
            private readonly IProgress<MediumProcessingState> progress;

            public DeserializingMediumStateProgress(ISerializer serializer, IProgress<MediumProcessingState> progress)
            {
                this.serializer = serializer;
                this.progress = progress;
            }

            public void Report(string state)
            {
                try
                {
                    progress.Report(serializer.Deserialize<MediumProcessingState>(state));
                }
                catch (Exception e)
                {
                    Loggers.TeamMedia.LogWarning($"Unable to deserialize progress state {state}: {e}");
                }
            }
        }

        /// <summary>
        /// Exists only to match the service's permissions JSON, which is an object holding a
        /// Permissions array.
        /// </summary>
        [Serializable]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private class TeamMediaFolderPermissionsResponse
        {
            public FolderPermission[] Permissions { get; set; }
        }
    }
}
