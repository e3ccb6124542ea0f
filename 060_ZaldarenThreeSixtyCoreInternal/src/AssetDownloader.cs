/*
 * Schedules asset downloads, keeping at most one per asset Id and running up to a fixed number at
 * once. Create records each new download as Pending in downloadsDictionary and writes it to an
 * unbounded channel. A single consumer loop, started by the constructor, reads the channel, waits
 * for a semaphore slot, and runs foreground downloads before background ones. Status moves between
 * Pending and Active by swapping whole entries. Deferred downloads go back to Pending and are
 * re-queued after their wait, and an entry leaves the dictionary when its download raises
 * Completed.
 */
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using static Zaldaren.Diagnostics.Loggers;
using static Zaldaren.Diagnostics.Logging;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class AssetDownloader : IAssetDownloader
    {
        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<IAssetDownload>> AssetDownloadCreated;

        private readonly ConcurrentDictionary<string, DownloadEntry> downloadsDictionary;
        private readonly Channel<IApiAssetDownload> downloadsChannel;
        private readonly IApiAssetDownloadFactory apiAssetDownloadFactory;
        private readonly int maximumActiveDownloads;
        private readonly Func<TimeSpan, CancellationToken, Task> delayAsync;

        /// <summary>
        /// Both are live queries over the dictionary that skip canceled downloads, so a canceled
        /// entry still stored there appears in neither.
        /// </summary>
        public IEnumerable<IAssetDownload> PendingDownloads => downloadsDictionary.Values.Where(p => p.Status == DownloadStatus.Pending && !p.Download.Canceled).Select(i => i.Download);

        public IEnumerable<IAssetDownload> ActiveDownloads => downloadsDictionary.Values.Where(p => p.Status == DownloadStatus.Active && !p.Download.Canceled).Select(i => i.Download);

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetDownloader" /> class.
        /// </summary>
        public AssetDownloader(IApiAssetDownloadFactory apiAssetDownloadFactory, int maximumActiveDownloads)
            : this(apiAssetDownloadFactory, maximumActiveDownloads, Task.Delay)
        {
        }

        /// <summary>
        /// delayAsync replaces Task.Delay for the retry waits. maximumActiveDownloads becomes the
        /// semaphore count, so with zero no download ever starts.
        /// </summary>
        internal AssetDownloader(
            IApiAssetDownloadFactory apiAssetDownloadFactory,
            int maximumActiveDownloads,
            Func<TimeSpan, CancellationToken, Task> delayAsync)
        {
            this.delayAsync = delayAsync;
            this.apiAssetDownloadFactory = apiAssetDownloadFactory;
            this.maximumActiveDownloads = maximumActiveDownloads;
            downloadsDictionary = new ConcurrentDictionary<string, DownloadEntry>();
            var channelOptions = new UnboundedChannelOptions
            {
                AllowSynchronousContinuations = false,
                SingleReader = true, // Asset Downloader is the only object that reads from the channel
                SingleWriter = false, // Downloads can be queued from more than one thread
            };
            downloadsChannel = Channel.CreateUnbounded<IApiAssetDownload>(channelOptions);
            // The channel writer is never completed here, so WaitToReadAsync keeps waiting and the
            // loop never ends for the life of the object.
            _ = Task.Run(RunConsumeAsync);
        }

        /// <inheritdoc />
        public IAssetDownload Create(IDownloadableAsset asset)
        {
            return Create(asset, AssetDownloadType.Foreground);
        }

        /// <inheritdoc />
        public IAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType)
        {
            var header = $"{nameof(AssetDownloader)}.{nameof(Create)}({asset}, {assetDownloadType})";
            ThreeSixtyDownloads.LogInformation(header);
            // The factory runs before the duplicate check, so a repeated or concurrent request
            // builds a download that is then dropped in favour of the stored one.
            var newDownload = apiAssetDownloadFactory.Create(asset, assetDownloadType);
            var newEntry = new DownloadEntry(newDownload, DownloadStatus.Pending);

            // The key is the Id of the download's asset, so separate asset objects with equal Ids
            // share one entry.
            var entry = downloadsDictionary.GetOrAdd(newDownload.Asset.Id, newEntry);
            // If an existing download is returned we ignore the newly created one. 
            if (!ReferenceEquals(entry, newEntry))
            {
                var download = entry.Download;
                var message = WrapLogMethodWithHeader(header, value => ThreeSixtyDownloads.LogInformation(value), ": ");
                // Priority only rises: a background request never turns an existing foreground
                // download back into background.
                if (download.DownloadType is AssetDownloadType.Background)
                {
                    // Promote background download to foreground, if new request is blocking.
                    if (assetDownloadType is AssetDownloadType.Foreground)
                    {
                        message("Forcing existing background download priority to foreground.");
                        download.ForceForegroundDownload();
                    }
                    message("Returning existing background download.");
                }
                else
                {
                    message("Returning existing foreground download.");
                }
                return download;
            }

            // Removing the entry on completion lets a later Create for the same Id start a fresh
            // download.
            newDownload.Completed += (object download, EventArgs<DownloadResult> success) =>
            {
                downloadsDictionary.TryRemove(((IApiAssetDownload)download).Asset.Id, out _);
            };
            // TryWrite on an unbounded channel succeeds while the writer is open, so its result is
            // discarded.
            _ = downloadsChannel.Writer.TryWrite(newDownload);
            NotifyAssetDownloadCreated(newDownload);
            return newDownload;
        }

        /// <inheritdoc />
        public void CancelAll()
        {
            // Only asks each download to cancel. The consumer drops canceled ones from its pending
            // list, while entries leave the dictionary only through their Completed handler.
            foreach (var downloadEntry in downloadsDictionary.Values.Where(d => !d.Download.Canceled))
            {
                downloadEntry.Download.Cancel();
            }
        }

        /// <summary>
        /// Deferrals are rethrown so the consumer can reschedule them. Any other failure of
        /// ExecuteAsync is logged and swallowed, so it never reaches the consumer's catch that
        /// cancels the download.
        /// </summary>
        private async Task ProcessActiveAsync(IApiAssetDownload newDownload)
        {
            try
            {
                await newDownload.ExecuteAsync().ConfigureAwait(false);
            }
            catch (DownloadDeferredException)
            {
                throw;
            }
            catch (Exception e)
            {
                WrapLogMethodWithHeader($"{nameof(AssetDownloader)}.{nameof(ProcessActiveAsync)}({newDownload.Asset.Id})", value =>
                {
                    ThreeSixtyDownloads.LogError(e, value);
                }, ": ")(e.Message);
            }
        }

        private async Task RunConsumeAsync()
        {
            var semaphore = new SemaphoreSlim(maximumActiveDownloads);
            var pending = new List<IApiAssetDownload>();

            // Block until there are new downloads.
            while (pending.Count > 0 || await downloadsChannel.Reader.WaitToReadAsync().ConfigureAwait(false))
            {
                while (downloadsChannel.Reader.TryRead(out var available))
                {
                    pending.Add(available);
                }

                // Block until there is an active download slot available.
                await semaphore.WaitAsync().ConfigureAwait(false);

                // Collect any downloads that arrived while the semaphore was blocking.
                while (downloadsChannel.Reader.TryRead(out var late))
                {
                    pending.Add(late);
                }

                // Discard downloads that were cancelled while pending.
                pending.RemoveAll(download => download.Canceled);

                // The slot was taken before choosing, so it is handed back when every pending
                // download turned out to be canceled.
                if (pending.Count == 0)
                {
                    semaphore.Release();
                }
                else
                {
                    // Select the earliest non-cancelled blocking request, or fall back
                    // to the earliest background download.
                    var blockingIndex = pending.FindIndex(download => download.DownloadType == AssetDownloadType.Foreground);
                    // Example: with pending B1, F1, B2, F1 starts first. The next free slot then
                    // takes B1, keeping arrival order within each type.
                    var index = blockingIndex >= 0 ? blockingIndex : 0;
                    var currentDownload = pending[index];
                    pending.RemoveAt(index);

                    _ = Task.Run(async () =>
                    {
                        TimeSpan? retryAfter = null;
                        try
                        {
                            // The swap fails if the entry was removed, now holds another download,
                            // or is no longer Pending; the download is then skipped.
                            if (!TryChangeStatus(currentDownload, DownloadStatus.Pending, DownloadStatus.Active))
                            {
                                return;
                            }
                            await ProcessActiveAsync(currentDownload).ConfigureAwait(false);
                        }
                        catch (DownloadDeferredException deferred)
                        {
                            retryAfter = deferred.RetryAfter;
                            // Moving back to Pending lets the re-queued run pass the status check
                            // above again.
                            TryChangeStatus(currentDownload, DownloadStatus.Active, DownloadStatus.Pending);
                        }
                        catch
                        {
                            currentDownload.Cancel();
                        }
                        finally
                        {
                            // Releasing before the retry wait means a deferred download holds no
                            // slot while it waits.
                            semaphore.Release();
                        }

                        if (retryAfter is TimeSpan remaining)
                        {
                            await RequeueDeferredAsync(currentDownload, remaining).ConfigureAwait(false);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Works as a compare-and-swap: it succeeds only when the stored entry is this same
        /// download in the expected status. TryUpdate compares entries by reference because
        /// DownloadEntry keeps default equality, so a change made in between makes it fail rather
        /// than overwrite.
        /// </summary>
        private bool TryChangeStatus(IApiAssetDownload download, DownloadStatus expectedStatus, DownloadStatus newStatus)
        {
            var id = download.Asset.Id;
            return downloadsDictionary.TryGetValue(id, out var existingEntry)
                && ReferenceEquals(existingEntry.Download, download)
                && existingEntry.Status == expectedStatus
                && downloadsDictionary.TryUpdate(id, new DownloadEntry(download, newStatus), existingEntry);
        }

        private async Task RequeueDeferredAsync(IApiAssetDownload download, TimeSpan remaining)
        {
            using var cancellation = new CancellationTokenSource();
            while (remaining > TimeSpan.Zero && !download.ExecuteTask.IsCompleted)
            {
                // Waits in chunks of at most one day, keeping each delay well inside the range
                // Task.Delay accepts. For example, 2.5 days waits 1, then 1, then 0.5 days.
                var interval = remaining > TimeSpan.FromDays(1) ? TimeSpan.FromDays(1) : remaining;
                var delay = delayAsync(interval, cancellation.Token);
                // Racing the delay against ExecuteTask stops the wait as soon as the download
                // finishes, and the leftover delay is then cancelled.
                await Task.WhenAny(delay, download.ExecuteTask).ConfigureAwait(false);
                if (download.ExecuteTask.IsCompleted)
                {
                    cancellation.Cancel();
                    return;
                }
                // The delay has already finished here, so awaiting it only surfaces any failure
                // before the remaining time is reduced.
                await delay.ConfigureAwait(false);
                remaining -= interval;
            }
            // Canceled or finished downloads are not re-queued. The others return to the channel
            // with their entry already Pending.
            if (!download.Canceled && !download.ExecuteTask.IsCompleted)
            {
                downloadsChannel.Writer.TryWrite(download);
            }
        }

        private void NotifyAssetDownloadCreated(IAssetDownload download)
        {
            AssetDownloadCreated?.Invoke(this, EventArgs.Create(download));
        }

        private enum DownloadStatus
        {
            Pending,
            Active
        }

        /// <summary>
        /// Entries are immutable, so a status change replaces the whole entry.
        /// </summary>
        private sealed class DownloadEntry
        {
            public IApiAssetDownload Download { get; }

            public DownloadStatus Status { get; }

            public DownloadEntry(IApiAssetDownload download, DownloadStatus status)
            {
                Download = download;
                Status = status;
            }
        }
    }
}
