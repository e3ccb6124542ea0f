/*
 * Combines separate thumbnail and package upload percentages into one overall percentage weighted
 * by byte size. Each sub-progress handler updates its own percent under a shared lock and ignores
 * values that go backwards. It forwards the rounded total only when that total differs from the
 * last one forwarded.
 */
using System;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemUploadProgress : IReviewItemUploadProgress
    {
        private readonly long thumbnailSize;
        private readonly long contentSize;
        private readonly IEventedProgress<int> thumbnailProgress;
        private readonly IEventedProgress<int> packageProgress;

        private long thumbnailProgressPercent;
        private long contentProgressPercent;

        public IProgress<int> ThumbnailProgress => thumbnailProgress;
        public IProgress<int> PackageProgress => packageProgress;

        /// <summary>
        /// Example: content of 900 bytes at 50% and a thumbnail of 100 bytes at 100% give (450 +
        /// 100) / 1000 * 100 = 55.
        /// </summary>
        private int TotalProgressPercent => (int)Math.Round((double)((ThumbnailAmountUploaded + ContentAmountUploaded) / TotalSize * 100.0f));

        private float ThumbnailAmountUploaded => thumbnailProgressPercent / 100.0f * thumbnailSize;

        private float ContentAmountUploaded => contentProgressPercent / 100.0f * contentSize;

        private long TotalSize => thumbnailSize + contentSize;

        /// <summary>
        /// Starts at -1 so the first computed total, including 0, is reported.
        /// </summary>
        private int lastProgressValue = -1;
        private readonly object progressLock = new object();

        public ReviewItemUploadProgress(long contentSize, long thumbnailSize, IProgress<int> totalProgress, IEventedProgressFactory eventedProgressFactory)
        {
            this.thumbnailSize = thumbnailSize;
            this.contentSize = contentSize;
            thumbnailProgress = eventedProgressFactory.Create<int>();
            packageProgress = eventedProgressFactory.Create<int>();
            thumbnailProgress.ProgressChanged += (sender, value) =>
            {
                bool shouldReport;
                lock (progressLock)
                {
                    // Progress from a sub-upload never moves backwards; a lower value is dropped
                    // without a report.
                    if (value < thumbnailProgressPercent)
                    {
                        return;
                    }
                    thumbnailProgressPercent = value;
                    shouldReport = UpdateLastReportedProgressValue();
                }
                // Reporting happens after the lock is released, so the total-progress callback
                // runs without the lock held. The total is recomputed at that point.
                if (shouldReport)
                {
                    totalProgress.Report(TotalProgressPercent);
                }
            };
            packageProgress.ProgressChanged += (sender, value) =>
            {
                bool shouldReport;
                lock (progressLock)
                {
                    if (value < contentProgressPercent)
                    {
                        return;
                    }
                    contentProgressPercent = value;
                    shouldReport = UpdateLastReportedProgressValue();
                }
                if (shouldReport)
                {
                    totalProgress.Report(TotalProgressPercent);
                }
            };
        }

        /// <summary>
        /// Must be called under progressLock. It records the rounded total and returns true only
        /// when that total has changed.
        /// </summary>
        private bool UpdateLastReportedProgressValue()
        {
            if (TotalProgressPercent == lastProgressValue)
            {
                return false;
            }
            lastProgressValue = TotalProgressPercent;
            return true;
        }
    }
}
