using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// One asset download: the body goes to the item's temporary stream and is finalized in the
    /// persistence only when complete. A deferral is rethrown for the downloader to requeue;
    /// other failures end the download as failed.
    /// </summary>
    internal sealed class ApiAssetDownload : IApiAssetDownload
    {
        private readonly IPersistence persistence;
        private readonly IDownloader downloader;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly TaskCompletionSource<DownloadResult> result = new TaskCompletionSource<DownloadResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public event EventHandler<EventArgs<int>> Progressed;
        public event EventHandler<EventArgs<DownloadResult>> Completed;

        public ApiAssetDownload(IDownloadableAsset asset, AssetDownloadType downloadType, IPersistence persistence, IDownloader downloader)
        {
            Asset = asset;
            DownloadType = downloadType;
            this.persistence = persistence;
            this.downloader = downloader;
        }

        public IDownloadableAsset Asset { get; }

        public AssetDownloadType DownloadType { get; private set; }

        public Task<DownloadResult> ExecuteTask => result.Task;

        public bool Canceled => cancellation.IsCancellationRequested;

        public void ForceForegroundDownload() => DownloadType = AssetDownloadType.Foreground;

        public void Cancel()
        {
            cancellation.Cancel();
            if (!result.Task.IsCompleted && !running)
            {
                Complete(new DownloadResult(DownloadResultStatus.Canceled));
            }
        }

        private volatile bool running;

        public async Task ExecuteAsync()
        {
            if (Canceled)
            {
                Complete(new DownloadResult(DownloadResultStatus.Canceled));
                return;
            }

            running = true;
            try
            {
                long size;
                string mediaType;
                using (var stream = persistence.CreateTemporaryStream(Asset))
                {
                    var progress = new Progress<IDownloadProgress>(p => Progressed?.Invoke(this, new EventArgs<int>(p.TotalProgress)));
                    var response = await downloader.DownloadAsync(Asset.Uri, stream, progress, cancellation.Token).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new System.Net.Http.HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}");
                    }

                    size = stream.Length;
                    mediaType = response.Content?.Headers.ContentType?.MediaType;
                }

                persistence.Finalize(Asset, Asset.KeepMetaData ? new PersistenceItemMetaData(size, mediaType) : null);
                Complete(new DownloadResult(DownloadResultStatus.Succeeded));
            }
            catch (DownloadDeferredException)
            {
                persistence.DeleteTemporary(Asset);
                throw;
            }
            catch (Exception e)
            {
                persistence.DeleteTemporary(Asset);
                Complete(new DownloadResult(Canceled ? DownloadResultStatus.Canceled : DownloadResultStatus.Failed, e));
            }
            finally
            {
                running = false;
            }
        }

        private void Complete(DownloadResult downloadResult)
        {
            if (result.TrySetResult(downloadResult))
            {
                Completed?.Invoke(this, new EventArgs<DownloadResult>(downloadResult));
            }
        }

        public bool Equals(IAssetDownload other) => other != null && Asset.Equals(other.Asset);

        public override bool Equals(object obj) => obj is IAssetDownload other && Equals(other);

        public override int GetHashCode() => Asset.Id.GetHashCode();
    }
}
