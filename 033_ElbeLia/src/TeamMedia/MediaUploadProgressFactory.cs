using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Doubles.IO;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Hands out the upload progress (one toast per batch) of the media browser: the batches still
    /// running from an earlier session are restored, new uploads share one batch until its toast
    /// is closed, and a closed batch's progress is cleaned up on the service.
    /// </summary>
    public sealed class MediaUploadProgressFactory
    {
        private readonly ITeamMedia teamMedia;
        private readonly IFileInfoFactory fileInfoFactory;
        private readonly IToastNotifications toastNotifications;
        private readonly List<MediaUploadProgressViewModel> restoredBatches = new();
        private MediaUploadProgressViewModel currentBatch;

        public MediaUploadProgressFactory(ITeamMedia teamMedia, IFileInfoFactory fileInfoFactory, IToastNotifications toastNotifications)
        {
            this.teamMedia = teamMedia;
            this.fileInfoFactory = fileInfoFactory;
            this.toastNotifications = toastNotifications;
        }

        public void Restore(IEnumerable<FileBeingProcessed> filesBeingProcessed)
        {
            foreach (var batch in (filesBeingProcessed ?? Array.Empty<FileBeingProcessed>()).GroupBy(file => file.BatchId))
            {
                var progress = new MediaUploadProgressViewModel(batch.Key, fileInfoFactory, toastNotifications, batch);
                Track(progress);
                restoredBatches.Add(progress);
            }
        }

        public MediaUploadProgressViewModel GetOrCreateUploadProgress()
        {
            if (currentBatch is null)
            {
                currentBatch = new MediaUploadProgressViewModel(Guid.NewGuid(), fileInfoFactory, toastNotifications);
                Track(currentBatch);
            }

            return currentBatch;
        }

        /// <summary>The restored upload of a medium still being processed; null when there is none.</summary>
        public IMediumUploadProgress FindUploadInProgress(Medium medium) =>
            restoredBatches.Where(batch => batch.HasUploadInProgress(medium))
                .Select(batch => batch.FindUploadInProgress(medium))
                .FirstOrDefault(upload => upload != null);

        private void Track(MediaUploadProgressViewModel progress)
        {
            progress.Closed += closed =>
            {
                restoredBatches.Remove(closed);
                if (ReferenceEquals(currentBatch, closed))
                {
                    currentBatch = null;
                }

                _ = teamMedia.CleanupProgressAsync(closed.BatchId);
            };
        }
    }
}
