/*
 * A disposable HTTP client that downloads a URI's bytes either directly or as a cancellable task,
 * with an event for completed downloads.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Net.Http
{
    public interface IHttpClientWrapper : IDisposable
    {
        event EventHandler<DownloadDataCompletedEventArgs> DownloadDataCompleted;

        Task<byte[]> DownloadDataAsync(Uri uri, CancellationToken cancellationToken = default);

        byte[] DownloadData(Uri uri);
    }
}
