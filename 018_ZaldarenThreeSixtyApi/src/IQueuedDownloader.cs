using Zaldaren.Doubles.Net.Http;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Queued downloader client, to be used by background threads downloading assets for the
    /// downloads queue service.
    /// </summary>
    public interface IQueuedDownloader
    {
        /// <summary>
        /// Used by background queue workers. The retry state carries attempt information across
        /// calls for the same asset.
        /// </summary>
        Task<IHttpResponseMessage> DownloadQueuedAsync (
            Uri uri,
            Stream destinationStream,
            IProgress<IDownloadProgress> progress,
            CancellationToken cancellationToken,
            DownloadRetryState retryState);
    }
}
