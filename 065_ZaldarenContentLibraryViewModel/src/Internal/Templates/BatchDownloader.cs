/*
 * Downloads a batch of content-library packages one at a time and reports a single overall
 * percentage weighted by file size, plus one final status. The constructor takes a snapshot of the
 * ids, sets each package's percentage to 0, sums their sizes and makes the first id the current
 * item. Start subscribes to the library's typed download events and then starts a download. Both
 * handlers ignore packages outside the batch and update shared state under one lock. A success
 * starts the next package until every package reports downloaded. Any failure or cancel ends the
 * batch, and ending always unsubscribes before Completed is raised.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BatchDownloader<T> : IBatchDownloader where T : IContentLibraryPackageMeta
    {
        /// <summary>
        /// Guards individualProgressPercent and the choice of the next download, so the two
        /// handlers never interleave their updates.
        /// </summary>
        private readonly object syncObject = new();
        /// <summary>
        /// Keyed by the ids exactly as given. Progress events raise a package's entry and never
        /// lower it, and a success sets it to 100.
        /// </summary>
        private readonly IDictionary<string, int> individualProgressPercent;
        private readonly IContentLibraryPackageLibrary<T> contentLibraryPackageLibrary;
        /// <summary>
        /// Denominator of the weighted progress; fixed at construction from each package's
        /// FileSizeBytes.
        /// </summary>
        private readonly ulong totalSize;
        private readonly ILocalizer localizer;
        private readonly IEnumerable<string> packageIds;

        public event EventHandler<EventArgs<int>> Progressed;
        public event EventHandler<EventArgs<DownloadResultStatus>> Completed;

        public string MainLabelText => string.Format(CultureInfo.CurrentCulture, this.localizer.GetLocalization("SyncingTemplateFormat"), this.CurrentItemName);

        /// <summary>
        /// Shows the position of the download in progress. With 3 ids of which 1 is already
        /// downloaded, this reads as 2 of 3.
        /// </summary>
        public string CountLabelText => string.Format(CultureInfo.CurrentCulture, this.localizer.GetLocalization("DownloadingTemplateXofYFormat"), this.CompletedDownloads + 1, this.TotalDownloads);

        public string CaptionText => this.TotalDownloads > 1 ? this.localizer.GetLocalization("DownloadingTemplates") : this.localizer.GetLocalization("DownloadingTemplate");

        public bool ShowCountLabel => this.TotalDownloads > 1;

        private string CurrentItemName => this.GetPackageName(this.CurrentItem);

        /// <summary>
        /// Counted from the library's state rather than from individualProgressPercent, so packages
        /// downloaded before Start also count as done.
        /// </summary>
        private int CompletedDownloads => this.packageIds.Count(packageId => this.contentLibraryPackageLibrary.IsDownloaded(packageId));

        private int TotalDownloads => this.packageIds.Count();

        private string CurrentItem { get; set; }

        public BatchDownloader(
            IContentLibraryPackageLibrary<T> contentLibraryPackageLibrary,
            ILocalizer localizer,
            IEnumerable<string> packageIds)
        {
            this.contentLibraryPackageLibrary = contentLibraryPackageLibrary;
            this.localizer = localizer;
            // ToList takes a snapshot, so the many later enumerations see the same ids and never
            // re-enumerate the caller's sequence.
            this.packageIds = packageIds.ToList();

            this.individualProgressPercent = new Dictionary<string, int>();
            foreach (string packageId in this.packageIds)
            {
                this.individualProgressPercent.Add(packageId, 0);
            }

            // GetPackage uses First, so an id with no matching meta in the library throws here.
            this.totalSize = this.packageIds.Aggregate(0UL, (cumulativeSize, nextPackageId) => cumulativeSize + this.GetPackage(nextPackageId).FileSizeBytes);
            // First throws on an empty id list, so a batch needs at least one package.
            this.CurrentItem = this.packageIds.First();
        }

        public void Start()
        {
            // Subscribing first means a download that finishes quickly after StartNextDownload
            // still reaches the handlers.
            this.SubscribeToEvents();
            this.StartNextDownload();
        }

        public void Cancel()
        {
            this.CompleteWithStatus(DownloadResultStatus.Canceled);
        }

        private string GetPackageName(string packageId)
        {
            T meta = this.contentLibraryPackageLibrary.Metas.First(meta => meta.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase));
            return this.localizer.GetLocalization(meta.Name);
        }

        private void CompleteWithStatus(DownloadResultStatus status)
        {
            // Unsubscribing before raising Completed stops any later library events from updating
            // this batch or raising Progressed again.
            this.UnsubscribeFromEvents();
            this.OnCompleted(EventArgs.Create(status));
        }

        private void DownloadCompletedHandler(object sender, EventArgs<Download, DownloadResultStatus> args)
        {
            // The library raises events for every download, so packages outside this batch are
            // dropped before the lock is taken.
            if (!this.packageIds.Any(packageId => packageId.Equals(args.Item1.PackageId, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            lock (this.syncObject)
            {
                switch (args.Item2)
                {
                    case DownloadResultStatus.Succeeded:
                        this.individualProgressPercent[args.Item1.PackageId] = 100;

                        // Decides by the library's IsDownloaded state, not by the local
                        // percentages.
                        if (this.CompletedDownloads == this.TotalDownloads)
                        {
                            this.CompleteWithStatus(DownloadResultStatus.Succeeded);
                        }
                        else
                        {
                            this.StartNextDownload();
                        }

                        break;

                    case DownloadResultStatus.Canceled:
                        // Cancel goes through CompleteWithStatus, so a canceled package ends the
                        // whole batch as Canceled.
                        this.Cancel();
                        break;

                    case DownloadResultStatus.Failed:
                        this.CompleteWithStatus(DownloadResultStatus.Failed);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(args.Item2));
                }
            }
        }

        private void DownloadProgressedHandler(object sender, EventArgs<Download, int> args)
        {
            if (!this.packageIds.Any(packageId => packageId.Equals(args.Item1.PackageId, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            lock (this.syncObject)
            {
                // A report lower than the stored value is dropped. This keeps the overall figure
                // from moving backwards and keeps a 100 set on success.
                if (this.individualProgressPercent[args.Item1.PackageId] > args.Item2)
                {
                    return;
                }

                this.individualProgressPercent[args.Item1.PackageId] = args.Item2;

                // Each package counts as size times percent / 100, and the sum is divided by
                // totalSize. Example: A is 300 bytes at 60% and B is 100 bytes at 0%, giving 180 /
                // 400 * 100 = 45.
                int cumulativePercent = (int)Math.Round(this.packageIds.Aggregate<string, float>(0, (cumulativeSize, nextPackageId) => cumulativeSize + (float)this.GetPackage(nextPackageId).FileSizeBytes * this.individualProgressPercent[nextPackageId] / 100) / this.totalSize * 100);
                this.OnProgressed(EventArgs.Create(cumulativePercent));
            }
        }

        private IPackage GetPackage(string packageId)
        {
            return this.contentLibraryPackageLibrary.Metas.First(meta => meta.Id.Equals(packageId, StringComparison.Ordinal)).Package;
        }

        private void StartNextDownload()
        {
            // If a package in the batch is already downloading, it becomes the current item and no
            // second download is created. The later completed event drives the next step.
            string currentPackageId = this.packageIds.FirstOrDefault(packageId => this.contentLibraryPackageLibrary.IsDownloading(packageId));
            if (currentPackageId != null)
            {
                this.CurrentItem = currentPackageId;
                return;
            }
            
            // First throws when every package is already downloaded, so this needs at least one
            // package still outstanding.
            string nextPackageId = this.packageIds.First(packageId => !this.contentLibraryPackageLibrary.IsDownloaded(packageId));

            this.CurrentItem = nextPackageId;
            this.contentLibraryPackageLibrary.CreateDownload(nextPackageId);
        }

        private void SubscribeToEvents()
        {
            this.contentLibraryPackageLibrary.TypedDownloadCompleted += this.DownloadCompletedHandler;
            this.contentLibraryPackageLibrary.TypedDownloadProgressed += this.DownloadProgressedHandler;
        }

        private void UnsubscribeFromEvents()
        {
            this.contentLibraryPackageLibrary.TypedDownloadCompleted -= this.DownloadCompletedHandler;
            this.contentLibraryPackageLibrary.TypedDownloadProgressed -= this.DownloadProgressedHandler;
        }

        private void OnProgressed(EventArgs<int> eventArgs)
        {
            // Copying the delegate to a local first means a subscriber removed between the check
            // and the call cannot cause a null invocation.
            var handler = this.Progressed;
            handler?.Invoke(this, eventArgs);
        }

        private void OnCompleted(EventArgs<DownloadResultStatus> eventArgs)
        {
            var handler = this.Completed;
            handler?.Invoke(this, eventArgs);
        }
    }
}
