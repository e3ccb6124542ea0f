/*
 * Builds HttpClient instances wrapped as IHttpClient, each sending through a progress handler in
 * front of an HttpClientHandler that follows redirects, uses the configuration's proxy and
 * decompresses gzip and deflate where supported. The nested ProgressMessageHandler re-raises each
 * progress event with the request wrapped in HttpRequestMessageWrapper as its UserState, so
 * subscribers see the wrapper instead of the raw HttpRequestMessage.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Handlers;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal class HttpClientFactory : IHttpClientFactory
    {
        private readonly TimeSpan? timeout;

        public HttpClientFactory(TimeSpan? timeout)
        {
            this.timeout = timeout;

            // This is a process-wide setting that affects ServicePoints created afterwards, and
            // every factory construction sets it again.
            ServicePointManager.DefaultConnectionLimit = int.MaxValue;
        }

        /// <summary>
        /// Builds a client whose pipeline runs through a progress handler in front of the client
        /// handler, and returns that progress handler with it.
        /// </summary>
        public Tuple<IHttpClient, System.Net.Http.Handlers.ProgressMessageHandler> Create(IRequestConfiguration requestConfiguration)
        {
            var progressMessageHandler = new ProgressMessageHandler { InnerHandler = CreateClientHandler(requestConfiguration) };
            var httpClient = new HttpClient(progressMessageHandler);
            // Without a timeout, HttpClient keeps its default of 100 seconds.
            if (timeout.HasValue)
            {
                httpClient.Timeout = timeout.Value;
            }

            return Tuple.Create<IHttpClient, System.Net.Http.Handlers.ProgressMessageHandler>(new HttpClientWrapper(httpClient), progressMessageHandler);
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different inner handler while keeping the progress
        /// handler in front.
        /// </summary>
        protected virtual HttpMessageHandler CreateClientHandler(IRequestConfiguration requestConfiguration)
        {
            var handler = new HttpClientHandler
            {
                AllowAutoRedirect = true,
                Proxy = requestConfiguration.GetProxy()
            };

            if (handler.SupportsAutomaticDecompression)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }

            return handler;
        }

        /// <summary>
        /// Both overrides keep the percentage, byte counts and total from the original event and
        /// replace only the UserState.
        /// </summary>
        private sealed class ProgressMessageHandler : System.Net.Http.Handlers.ProgressMessageHandler
        {
            protected override void OnHttpRequestProgress(HttpRequestMessage request, HttpProgressEventArgs e)
            {
                base.OnHttpRequestProgress(request, new HttpProgressEventArgs(e.ProgressPercentage, new HttpRequestMessageWrapper(request), e.BytesTransferred, e.TotalBytes));
            }

            protected override void OnHttpResponseProgress(HttpRequestMessage request, HttpProgressEventArgs e)
            {
                base.OnHttpResponseProgress(request, new HttpProgressEventArgs(e.ProgressPercentage, new HttpRequestMessageWrapper(request), e.BytesTransferred, e.TotalBytes));
            }
        }
    }
}
