/*
 * Streams an HTTP response body into a caller's stream through DownloadRequestPolicy, reporting
 * receive progress and logging the outcome. DownloadAsync is the direct path. DownloadQueuedAsync
 * passes a DownloadRetryState, which lets the policy defer instead of waiting out long cooldowns.
 * For each call, a receive-progress handler is attached to the shared client and detached again in
 * finally. Deferrals pass through quietly, cancellations are told apart from timeouts, and other
 * failures are logged and reported to the diagnostics logger before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Net.Http;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using Serilog.Events;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal sealed class Downloader : IDownloader, IQueuedDownloader
    {
        /// <summary>
        /// This is the same as the default buffer size of Stream.CopyToAsync.
        /// </summary>
        private const int BufferSize = 81920;

        private readonly IClient client;
        private readonly IDiagnosticsLogger diagnosticsLogger;
        private readonly ISerializer serializer;
        private readonly DownloadRequestPolicy requestPolicy;
        private readonly ILogger logger;

        public Downloader(IClient client, IDiagnosticsLogger diagnosticsLogger, DownloadRequestPolicy requestPolicy, ILogger logger)
        {
            this.client = client;
            this.diagnosticsLogger = diagnosticsLogger;
            this.requestPolicy = requestPolicy;
            this.logger = logger;
            this.serializer = new DummySerializer();
        }

        public Task<IHttpResponseMessage> DownloadAsync(Uri uri, Stream destinationStream)
        {
            // A Progress with no handler, so the reports go nowhere.
            return DownloadAsync(uri, destinationStream, new Progress<IDownloadProgress>(), CancellationToken.None);
        }

        public Task<IHttpResponseMessage> DownloadAsync(Uri uri, Stream destinationStream, IProgress<IDownloadProgress> progress, CancellationToken cancellationToken, HttpMethod httpMethod = null, object body = null, Dictionary<string, string> additionalHeaders = null)
        {
            return DownloadCoreAsync(uri, destinationStream, progress, cancellationToken, httpMethod, body, additionalHeaders, null);
        }

        public Task<IHttpResponseMessage> DownloadQueuedAsync(Uri uri, Stream destinationStream, IProgress<IDownloadProgress> progress, CancellationToken cancellationToken, DownloadRetryState retryState)
        {
            // A queued download needs retry state, because its presence is what allows the policy
            // to defer.
            if (retryState == null)
            {
                throw new ArgumentNullException(nameof(retryState));
            }

            return DownloadCoreAsync(uri, destinationStream, progress, cancellationToken, null, null, null, retryState);
        }

        private async Task<IHttpResponseMessage> DownloadCoreAsync(Uri uri, Stream destinationStream, IProgress<IDownloadProgress> progress, CancellationToken cancellationToken, HttpMethod httpMethod, object body, Dictionary<string, string> additionalHeaders, DownloadRetryState retryState)
        {
            logger.Debug("Starting download {Uri}", uri);
            IHttpRequestMessage outboundRequest = null;
            var lastProgressPercentage = -1;
            // The client is shared, so events are matched against this download's request, which
            // is known only once ExecuteAsync returns. lastProgressPercentage stays -1 in the log
            // messages if no matching event arrived.
            EventHandler<HttpProgressEventArgs> clientOnHttpReceiveProgress = (sender, args) =>
            {
                if (!((IHttpRequestMessage)args.UserState).Equals(outboundRequest))
                {
                    return;
                }

                lastProgressPercentage = args.ProgressPercentage;
                progress.Report(new DownloadProgress(uri.ToString(), args.ProgressPercentage));
            };

            this.client.HttpReceiveProgress += clientOnHttpReceiveProgress;

            try
            {
                // Only GET requests may be retried by the policy.
                var download = httpMethod == null || httpMethod == HttpMethod.Get;
                // The send lambda receives the policy's linked token, so disposing the policy also
                // cancels an in-flight send.
                using (var messagePair = await requestPolicy.ExecuteAsync(uri, requestCancellation => this.client.DownloadAsync(uri, httpMethod ?? HttpMethod.Get, body, this.serializer, requestCancellation, additionalHeaders), download, cancellationToken, retryState).ConfigureAwait(false))
                {
                    outboundRequest = messagePair.Request;

                    using (var contentStream = await messagePair.Response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        // The body copy uses the caller's token only.
                        await contentStream.CopyToAsync(destinationStream, BufferSize, cancellationToken).ConfigureAwait(false);
                    }

                    return messagePair.Response;
                }
            }
            catch (DownloadDeferredException ex)
            {
                logger.Debug("Download {Uri} deferred for {RetryAfter}", uri, ex.RetryAfter);
                throw;
            }
            catch (OperationCanceledException ex)
            {
                if (!cancellationToken.IsCancellationRequested && !requestPolicy.IsShutdownRequested)
                {
                    logger.Warning(ex, "Download {Uri} timed out at {ProgressPercentage}% complete", uri, lastProgressPercentage);
                    await diagnosticsLogger.LogDownloadFailureAsync(uri.ToString(), ex.FullMessage()).ConfigureAwait(false);
                    throw new TimeoutException();
                }
                logger.Information("Download {Uri} canceled at {ProgressPercentage}% complete", uri, lastProgressPercentage);
                throw;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Download {Uri} failed at {ProgressPercentage}% complete", uri, lastProgressPercentage);
                await diagnosticsLogger.LogDownloadFailureAsync(uri.ToString(), ex.FullMessage()).ConfigureAwait(false);
                throw;
            }
            finally
            {
                // Detaching in finally keeps the shared client from holding this handler after the
                // call ends.
                client.HttpReceiveProgress -= clientOnHttpReceiveProgress;
                logger.Debug("Finished download attempt {Uri}", uri);
            }
        }
    }

    /// <summary>
    /// An immutable pair of the download's URI string and its latest percentage.
    /// </summary>
    internal sealed class DownloadProgress : IDownloadProgress
    {
        private readonly string name;

        private readonly int totalProgress;

        public string Name
        {
            get { return this.name; }
        }

        public int TotalProgress
        {
            get { return this.totalProgress; }
        }

        public DownloadProgress(string name, int totalProgress)
        {
            this.name = name;
            this.totalProgress = totalProgress;
        }
    }
}
