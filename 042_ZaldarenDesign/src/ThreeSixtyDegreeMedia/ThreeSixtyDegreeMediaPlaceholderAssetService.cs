/*
 * Renders new placeholder thumbnails for 360 image shapes in the background, with at most one
 * pending job per shape, keyed by the shape's Guid. A queue request stores a hash of the shape's
 * current placeholder inputs. It returns early if a pending job has the same hash, and otherwise
 * cancels the older job and starts a new one. Rendering runs on an ordered scheduler, and the
 * result is applied through the synchronization context captured at construction. Under the same
 * lock, the result is dropped if the render failed, returned nothing, was cancelled or is stale;
 * otherwise it becomes the shape's placeholder without an undo entry.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Undo;
using Autofac;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Threading.TaskSchedulers;
using static Zaldaren.Instances;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    internal sealed class ThreeSixtyDegreeMediaPlaceholderAssetService
    {
        /// <summary>
        /// Guards the tasks dictionary; queueing and applying results both hold it.
        /// </summary>
        private readonly object lockObj = new object();
        private readonly TaskScheduler assetCreationTaskScheduler;
        private readonly TaskScheduler assetUpdateTaskScheduler;
        private readonly IUndoManager undoManager;
        private readonly IErrorReporter errorReporter;
        /// <summary>
        /// One entry per image Guid, holding the input hash and cancellation for its running job.
        /// The entry is removed when the job is applied, fails, returns nothing or is replaced.
        /// </summary>
        private readonly IDictionary<Guid, AssetUpdateData> tasks = new Dictionary<Guid, AssetUpdateData>();

        public ThreeSixtyDegreeMediaPlaceholderAssetService()
        {
            assetCreationTaskScheduler = new OrderedTaskScheduler();
            // Captures the constructing thread's synchronization context, so the service must be
            // created on the thread that may change shapes. This call throws if no context is
            // current.
            assetUpdateTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            undoManager = ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>().UndoManager;
            errorReporter = ContainerFactoryBase.Container.Resolve<IErrorReporter>();
        }

        internal void QueuePlaceholderAssetUpdate(IThreeSixtyDegreeImageShape image)
        {
            lock (lockObj)
            {
                var hash = image.GetHashForPlaceholderImage();
                // A second request with unchanged inputs while a job is pending does no new work.
                // After the entry is removed, the same hash renders again.
                if (tasks.ContainsKey(image.Guid) && tasks[image.Guid].Hash == hash)
                    return;

                // Cancels the running job so its continuation is skipped or its result is ignored.
                CancelAndRemoveTask(image.Guid);

                var assetUpdateData = new AssetUpdateData(hash);
                tasks[image.Guid] = assetUpdateData;

                // The render starts on the creation scheduler, and its continuation is scheduled
                // on the update scheduler. Both take the job's token, so a job cancelled before
                // its continuation runs does not apply its result.
                Task.Factory.StartNew(() =>
                    GetUpdatedPlaceholderAssetAsync(image, assetUpdateData.CancellationToken).ContinueWith(t =>
                        {
                            UpdatePlaceholderAsset(image, t, assetUpdateData.CancellationToken);
                        },
                        assetUpdateData.CancellationToken,
                        TaskContinuationOptions.None,
                        assetUpdateTaskScheduler),
                    assetUpdateData.CancellationToken,
                    TaskCreationOptions.None,
                    assetCreationTaskScheduler).Forget();
            }
        }

        private async Task<IAsset> GetUpdatedPlaceholderAssetAsync(IThreeSixtyDegreeImageShape image, CancellationToken cancellationToken)
        {
            using (var thumbnailProvider = new ThreeSixtyDegreeMediaThumbnailProvider(
                       image.ToDataUri(),
                       Size.Round(image.Size),
                       image.HotspotColor,
                       image.InitialLatitude,
                       image.InitialLongitude,
                       cancellationToken))
            {
                // ConfigureAwait(true) resumes on the context or non-default scheduler that was
                // current at the await.
                var thumbnail = await thumbnailProvider.GetThumbnailAsync().ConfigureAwait(true);
                // A null result tells UpdatePlaceholderAsset there is nothing to apply.
                if (thumbnail == null || cancellationToken.IsCancellationRequested)
                    return null;

                // The new asset keeps the original filename of the current placeholder.
                return ThreeSixtyDegreeMediaAssetsHelper.CreatePlaceholderAssetFromImage(thumbnail, image.PlaceholderAsset.OriginalFilename);
            }
        }

        private void UpdatePlaceholderAsset(IThreeSixtyDegreeImageShape image, Task<IAsset> assetCreationTask, CancellationToken cancellationToken)
        {
            lock (lockObj)
            {
                // A failed render is reported silently, and its entry is removed from the map so
                // that the next request for that image is not dropped.
                if (assetCreationTask.IsFaulted && assetCreationTask.Exception != null)
                {
                    ErrorReporter.SendSilentlyAsync(assetCreationTask.Exception).Forget();
                    if (!cancellationToken.IsCancellationRequested)
                        CancelAndRemoveTask(image.Guid);
                    return;
                }

                // An empty result from a job that was not cancelled drops the entry, so a later
                // request is not skipped.
                if (!cancellationToken.IsCancellationRequested && assetCreationTask.Result == null)
                {
                    CancelAndRemoveTask(image.Guid);
                    return;
                }

                // The hash is checked again because the shape may have changed during rendering; a
                // result made from old inputs is discarded.
                if (cancellationToken.IsCancellationRequested || assetCreationTask.Result == null || tasks[image.Guid].Hash != image.GetHashForPlaceholderImage())
                    return;

                // Assigning the placeholder is not recorded as an undoable step.
                using (undoManager.DisableUndoRegistration())
                {
                    image.PlaceholderAsset = assetCreationTask.Result;
                    CancelAndRemoveTask(image.Guid);
                }
            }
        }

        /// <summary>
        /// Disposing the entry cancels its token before the entry is removed.
        /// </summary>
        private void CancelAndRemoveTask(Guid imageGuid)
        {
            if (!tasks.ContainsKey(imageGuid))
                return;

            tasks[imageGuid].Dispose();
            tasks.Remove(imageGuid);
        }

        private sealed class AssetUpdateData : IDisposable
        {
            private readonly CancellationTokenSource cancellationTokenSource;

            public AssetUpdateData(string hash)
            {
                Hash = hash;
                cancellationTokenSource = new CancellationTokenSource();
                CancellationToken = cancellationTokenSource.Token;
            }

            public string Hash { get; }
            public CancellationToken CancellationToken { get; }

            public void Dispose()
            {
                // Cancels only a token that has not already been cancelled, then releases the
                // source.
                if (cancellationTokenSource?.IsCancellationRequested == false)
                    cancellationTokenSource?.Cancel();

                cancellationTokenSource?.Dispose();
            }
        }
    }
}
