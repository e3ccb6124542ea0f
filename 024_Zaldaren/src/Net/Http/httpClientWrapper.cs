using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Net.Http
{
    /// <summary>
    /// A wrapper for the <see cref="HttpClient"/> to assist with testing and bind
    /// event methods without the need to set up <see cref="IProgress{T}"/>
    /// </summary>
    internal sealed class HttpClientWrapper : IHttpClientWrapper
    {
        private readonly HttpClient httpClient;

        private readonly JoinableTaskFactory jtf;

        private readonly IUserAgent userAgent;

        /// <inheritdoc />
        public event EventHandler<DownloadDataCompletedEventArgs> DownloadDataCompleted;

        /// <summary>
        /// Initializes a new instance of the HttpClient class with a specific handler.
        /// </summary>
        /// <param name="client">An instance of the <see cref="HttpClient"/>.</param>
        /// <param name="joinableTaskFactory">An instance of <see cref="JoinableTaskFactory"/> for UI thread management.</param>
        /// <param name="userAgent">An instance of the <see cref="IUserAgent"/>.</param>
        public HttpClientWrapper(HttpClient client, JoinableTaskFactory joinableTaskFactory, IUserAgent userAgent)
        {
            // The header is added once here; EnsureUserAgentHeader only adds it again if the
            // headers were later cleared.
            userAgent.AddHeader(client.DefaultRequestHeaders);
            this.httpClient = client;
            this.jtf = joinableTaskFactory;
            this.userAgent = userAgent;
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by
        /// the <see cref="HttpClient"/>
        /// </summary>
        public void Dispose()
        {
            httpClient?.Dispose();
        }

        /// <inheritdoc/>
        public async Task<byte[]> DownloadDataAsync(Uri uri, CancellationToken cancellationToken = default)
        {
            EnsureUserAgentHeader();
            try
            {
                // Neither download method throws. A TaskCanceledException, which is also how an
                // HttpClient timeout surfaces, is reported as cancelled with no error. Any other
                // failure is reported through Error, and an empty array is returned.
                byte[] result;
                using (var response = await httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    result = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }

                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(result, null, false, uri));
                return result;
            }
            catch (TaskCanceledException)
            {
                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(Array.Empty<byte>(), null, true, uri));
            }
            catch (Exception exception)
            {
                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(Array.Empty<byte>(), exception, false, uri));
            }

            return Array.Empty<byte>();
        }

        /// <inheritdoc/>
        public byte[] DownloadData(Uri uri)
        {
            EnsureUserAgentHeader();

            try
            {
                // Blocks the caller until the download finishes while still letting work that
                // needs the main thread run, which avoids a deadlock when called from the UI
                // thread.
                var result = jtf.Run(() => httpClient.GetByteArrayAsync(uri));
                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(result, null, false, uri));
                return result;
            }
            catch (TaskCanceledException)
            {
                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(Array.Empty<byte>(), null, true, uri));
            }
            catch (Exception exception)
            {
                DownloadDataCompleted?.Invoke(this, new DownloadDataCompletedEventArgs(Array.Empty<byte>(), exception, false, uri));
            }

            return Array.Empty<byte>();
        }

        /// <summary>
        /// Adds the user agent header when the client has none.
        /// </summary>
        private void EnsureUserAgentHeader()
        {
            // Adding without this check would give the request a second User-Agent value.
            if (!httpClient.DefaultRequestHeaders.UserAgent.Any())
            {
                userAgent.AddHeader(httpClient.DefaultRequestHeaders);
            }
        }
    }
}
