/*
 * Runs a batch of stock-media downloads one at a time over a shared evented downloader, gathering
 * each successful stream into a list that is later read through DownloadedStockMedia. Start turns
 * on completion handling and requests the first item. Each successful completion records the
 * result, reports percentage progress and then either requests the next item or finishes the
 * batch. A cancellation, a failure or a call to Cancel ends the batch at once, closing every
 * stream collected so far. The handleDownloadCompleted flag is the shared gate: completion events
 * that arrive before Start or after the batch has ended are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class BatchDownloader : ViewModel.StockMedia.IBatchDownloader, IBatchDownloader
    {
        /// <summary>
        /// Results collected in download order; read and written only under
        /// downloadedStockMediaLock, because download completions and UI reads can happen on
        /// different threads.
        /// </summary>
        private readonly List<StockMediaResult> downloadedStockMedia;
        private readonly object downloadedStockMediaLock;

        private readonly IEnumerable<IStockMedia> stockMedia;
        private readonly StockMediaType stockMediaType;
        private readonly string searchQuery;
        private readonly IEventedDownloader eventedDownloader;
        private readonly ILegacyAnalytics analytics;
        private readonly IAuthenticatedPingback authenticatedPingback;
        private readonly IDiagnosticsLogger diagnosticsLogger;

        /// <summary>
        /// False until Start and false again once CompleteWithStatus runs, so that stray
        /// completions from the shared downloader do not touch this batch.
        /// </summary>
        private bool handleDownloadCompleted;

        public event EventHandler<EventArgs<int>> Progressed;
        public event EventHandler<EventArgs<DownloadResultStatus>> Completed;

        public string MainLabelText => string.Empty;
        /// <summary>
        /// Shows the position of the item currently downloading rather than the number finished.
        /// With 3 items and 1 done it formats 2 of 3; once all 3 are done it stays at 3 instead of
        /// going to 4.
        /// </summary>
        public string CountLabelText
        {
            get
            {
                lock (downloadedStockMediaLock)
                    return string.Format(
                        stockMediaType.GetDownloadProgressFormat(),
                        downloadedStockMedia.Count < TotalDownloads ? downloadedStockMedia.Count + 1 : downloadedStockMedia.Count,
                        TotalDownloads
                    );
            }
        }
        public string CaptionText => stockMediaType.GetDownloadingCaption();
        public bool ShowCountLabel => TotalDownloads > 1;

        /// <summary>
        /// Returns an array copy taken under the lock, so callers can enumerate it while downloads
        /// keep adding to the list.
        /// </summary>
        public IEnumerable<StockMediaResult> DownloadedStockMedia
        {
            get
            {
                lock (downloadedStockMediaLock)
                    return downloadedStockMedia.ToArray();
            }
        }

        /// <summary>
        /// Enumerates the source sequence again on every read rather than caching a count.
        /// </summary>
        private int TotalDownloads => stockMedia.Count();
        private IStockMedia CurrentDownload { get; set; }

        public BatchDownloader(
            IEnumerable<IStockMedia> stockMedia,
            StockMediaType stockMediaType,
            string searchQuery,
            IEventedDownloader eventedDownloader,
            ILegacyAnalytics analytics,
            IAuthenticatedPingback authenticatedPingback,
            IDiagnosticsLogger diagnosticsLogger
        )
        {
            this.stockMedia = stockMedia;
            this.stockMediaType = stockMediaType;
            this.searchQuery = searchQuery;
            this.eventedDownloader = eventedDownloader;
            this.analytics = analytics;
            this.authenticatedPingback = authenticatedPingback;
            this.diagnosticsLogger = diagnosticsLogger;
            downloadedStockMedia = new List<StockMediaResult>();
            downloadedStockMediaLock = new object();

            SubscribeForEvents();
        }

        /// <summary>
        /// Unsubscribes before disposing the downloader, which this batch treats as its own.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
            eventedDownloader.Dispose();
        }

        public void Start()
        {
            handleDownloadCompleted = true;

            StartNextDownload();
        }

        public void Cancel()
        {
            CompleteWithStatus(DownloadResultStatus.Canceled);
        }

        private void SubscribeForEvents()
        {
            eventedDownloader.DownloadCompleted += EventedDownloaderDownloadCompleted;
        }

        private void UnsubscribeFromEvents()
        {
            eventedDownloader.DownloadCompleted -= EventedDownloaderDownloadCompleted;
        }

        /// <summary>
        /// If an item's URL is already downloading, that item becomes CurrentDownload and no new
        /// request is made; its completion event will drive the batch. Otherwise the first item not
        /// yet downloaded is started. Completions are attributed to CurrentDownload, not matched by
        /// URL.
        /// </summary>
        private void StartNextDownload()
        {
            var stockMediaItem = stockMedia.FirstOrDefault(
                item => eventedDownloader.IsDownloading(item.DownloadUrl)
            );
            if (stockMediaItem != null)
            {
                CurrentDownload = stockMediaItem;
                return;
            }

            CurrentDownload = stockMedia.First(item => !eventedDownloader.IsDownloaded(item.DownloadUrl));

            eventedDownloader.StartDownload(
                CurrentDownload.DownloadUrl
            );
        }

        private void EventedDownloaderDownloadCompleted(object sender, DownloadCompletedEventArgs args)
        {
            // When the batch is not active, a successful stream has no owner here, so it is
            // disposed rather than left open.
            if (!handleDownloadCompleted)
            {
                if (args.Result == DownloadResultStatus.Succeeded)
                    args.Stream?.Dispose();
                return;
            }

            switch (args.Result)
            {
                case DownloadResultStatus.Succeeded:
                    HandleSuccessfulDownload(args.Stream);
                    break;
                case DownloadResultStatus.Canceled:
                    CompleteWithStatus(args.Result);
                    break;
                case DownloadResultStatus.Failed:
                    HandleFailedDownload(args);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void HandleFailedDownload(DownloadCompletedEventArgs args)
        {
            Loggers.ContentLibrary.LogWarning(
                args.Error,
                "BatchDownloader failed to download asset url {DownloadUrl} (ID {StockMediaId}, type {StockMediaType}): {ExceptionMessage}",
                CurrentDownload.DownloadUrl?.ToString() ?? string.Empty,
                CurrentDownload.Id ?? string.Empty,
                stockMediaType,
                args.Error?.Message ?? string.Empty
            );

            diagnosticsLogger.LogDownloadFailureAsync(args.Uri.ToString(), args.Error.FullMessage()).Forget();
            CompleteWithStatus(args.Result);
        }

        /// <summary>
        /// Holding the lock across the add, progress and next-start steps keeps the count used for
        /// the progress value and the completion check consistent. For example, 2 of 3 done gives
        /// floor(66.67) = 66 percent.
        /// </summary>
        private void HandleSuccessfulDownload(Stream stream)
        {
            lock (downloadedStockMediaLock)
            {
                analytics.Track("stock-media-download", CurrentDownload.GetAnalyticsProperties(stockMediaType, searchQuery));
                downloadedStockMedia.Add(new StockMediaResult(CurrentDownload, stockMediaType, searchQuery, stream));
                // Runs in the background and does not hold up the next download.
                PingbackAsync(CurrentDownload);

                NotifyProgressed((int)Math.Floor((float)downloadedStockMedia.Count / TotalDownloads * 100f));

                if (downloadedStockMedia.Count == TotalDownloads)
                {
                    CompleteWithStatus(DownloadResultStatus.Succeeded);
                    return;
                }

                StartNextDownload();
            }
        }

        /// <summary>
        /// The result is never awaited, so every exception is caught and logged here; items without
        /// a pingback URL are skipped.
        /// </summary>
        private async void PingbackAsync(IStockMedia stockMediaItem)
        {
            if (stockMediaItem.DownloadPingbackUrl == null)
                return;

            try
            {
                await authenticatedPingback.PingbackAsync(stockMediaItem.DownloadPingbackUrl).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Loggers.ContentLibrary.LogWarning(ex,
                    "Failed to pingback URL <{PingbackUrl}> after downloading stock media <{DownloadUrl}> (ID {StockMediaId}, type {StockMediaType}). Exception: {ExceptionMessage}",
                    stockMediaItem.DownloadPingbackUrl?.ToString() ?? string.Empty,
                    stockMediaItem.DownloadUrl?.ToString() ?? string.Empty,
                    stockMediaItem.Id ?? string.Empty,
                    stockMediaType,
                    ex.Message ?? string.Empty
                );
            }
        }

        private void CompleteWithStatus(DownloadResultStatus downloadResultStatus)
        {
            // Cleared first, so that completion events arriving during or after notification are
            // ignored.
            handleDownloadCompleted = false;

            // On cancel or failure every collected stream is closed and the list is emptied, so
            // DownloadedStockMedia is empty for callers. Successful results are kept for the
            // consumer.
            if (downloadResultStatus != DownloadResultStatus.Succeeded)
                ClearDownloadedImages();

            NotifyCompleted(downloadResultStatus);
        }

        private void ClearDownloadedImages()
        {
            lock (downloadedStockMediaLock)
            {
                foreach (var item in downloadedStockMedia)
                    item.CloseStream();

                downloadedStockMedia.Clear();
            }
        }

        private void NotifyCompleted(DownloadResultStatus downloadResultStatus)
        {
            OnCompleted(new EventArgs<DownloadResultStatus>(downloadResultStatus));
        }

        private void OnCompleted(EventArgs<DownloadResultStatus> eventArgs)
        {
            Completed?.Invoke(this, eventArgs);
        }

        private void NotifyProgressed(int progress)
        {
            OnProgressed(new EventArgs<int>(progress));
        }

        private void OnProgressed(EventArgs<int> eventArgs)
        {
            Progressed?.Invoke(this, eventArgs);
        }
    }
}
