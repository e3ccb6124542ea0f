/*
 * Supplies concrete HTTP helpers for sign-in. The client factory returns a wrapper that owns a
 * fresh HttpClient, and the listener factory creates a single-use local HTTP listener for both
 * sign-in factory interfaces. The listener is started on one prefix and then waits for one browser
 * callback. Along the way it answers at most one CORS preflight, reads the posted body, optionally
 * redirects the browser, and stops. Cancellation is honored by posting an empty request to the
 * listener's own address, which unblocks the pending wait. A cancelled wait then throws instead of
 * returning that empty body.
 */
using Autofac;
using Serilog;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// Each call returns a new wrapper with its own HttpClient. The caller owns it and should
        /// dispose it.
        /// </summary>
        public IHttpClient Create()
        {
            return new HttpClientWrapper();
        }
    }

    internal sealed class HttpClientWrapper : IHttpClient
    {
        private readonly HttpClient client;

        public HttpClientWrapper()
        {
            client = new HttpClient();
        }

        public async Task<HttpResponseMessage> GetAsync(Uri uri)
        {
            // ConfigureAwait(false) means the continuation does not resume on the caller's
            // synchronization context.
            return await client.GetAsync(uri).ConfigureAwait(false);
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    /// <summary>
    /// Implements both factory interfaces with the same type, so either caller gets an identical
    /// listener. The logger is given the HttpPostListener context.
    /// </summary>
    internal sealed class HttpPostListenerFactory : IHttpPostListenerFactory, ElbeLia.Internal.SignIn.IStorylineHttpPostListenerFactory
    {
        private readonly ILegacyAnalytics analytics;
        private readonly ILogger logger;

        public HttpPostListenerFactory(ILegacyAnalytics analytics, ILogger logger)
        {
            this.analytics = analytics;
            this.logger = logger;
        }

        public IHttpPostListener Create()
        {
            return new HttpPostListener(analytics, logger.ForContext<HttpPostListener>());
        }

        ElbeLia.Internal.SignIn.IStorylineHttpPostListener ElbeLia.Internal.SignIn.IStorylineHttpPostListenerFactory.Create()
        {
            return new HttpPostListener(analytics, logger.ForContext<HttpPostListener>());
        }

        /// <summary>
        /// Intended for one sign-in exchange per instance, because WaitForCallbackAsync stops the
        /// underlying HttpListener in its finally block.
        /// </summary>
        private sealed class HttpPostListener : IHttpPostListener, ElbeLia.Internal.SignIn.IStorylineHttpPostListener
		{
            private const string UserAgentClientHeaderName = "sec-ch-ua";
            private readonly ILegacyAnalytics analytics;
            private readonly HttpListener listener;
            private readonly ILogger logger;

            public HttpPostListener(ILegacyAnalytics analytics, ILogger logger)
            {
                this.analytics = analytics;
                this.logger = logger;
                listener = new HttpListener();
            }

            /// <summary>
            /// The URI must be a valid HttpListener prefix. The cancellation post later targets the
            /// first prefix added here.
            /// </summary>
            public void StartListening(string listenUri)
            {
                listener.Prefixes.Add(listenUri);
                listener.Start();
            }

            public async Task<string> WaitForCallbackAsync(string redirectUri, CancellationToken token)
            {
                // If the token is already cancelled, Register runs this callback immediately. When
                // the listener is not yet listening, nothing is posted.
                token.Register(async () =>
                {
                    // If we have been canceled, we need to give the waiting method a dummy value. To do this, 
                    // simply send an empty request to the listener address
                    try
                    {
                        if (listener.IsListening)
                        {
                            logger.Information("Posting empty request to unblock HTTP Listener for cancellation");
                            using var client = new HttpClient();
                            using var emptyContent = new StringContent(string.Empty);
                            // Exceptions from this post are caught and logged so they do not
                            // escape the async void callback.
                            await client.PostAsync(listener.Prefixes.First(), emptyContent).ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Warning(ex, "Failed to post empty request to unblock HTTP Listener");
                    }
                });

                string result;

                try
                {
                    bool submittedCorsResponse = false;
                    HttpListenerContext context;
                    // We need to keep listening for either our post or an OPTIONS request for CORS
                    do
                    {
                        // GetContextAsync blocks until a request arrives, and the empty
                        // cancellation post arrives this way too.
                        context = await listener.GetContextAsync().ConfigureAwait(false);
                        LogRequestDetails(context.Request);

                        // If we receive an OPTIONS request, this can be a pre-flight request before the real POST request.
                        // Only send a response if we haven't already, in which case keep listening for the POST
                        if (submittedCorsResponse || context.Request.HttpMethod != "OPTIONS")
                            break;

                        logger.Information("Submitting response to OPTIONS request");
                        context.Response.AddHeader("Access-Control-Allow-Headers", "Origin, Content-Type, Accept, X-Requested-With");
                        context.Response.AddHeader("Access-Control-Allow-Methods", "POST, OPTIONS");
                        // Lets the browser cache this preflight result for 600 seconds.
                        context.Response.AddHeader("Access-Control-Max-Age", "600");
                        context.Response.AddHeader("Access-Control-Allow-Origin", listener.Prefixes.First());
                        context.Response.Close();
                        // After the flag is set, the loop runs once more to wait for the real
                        // request.
                        submittedCorsResponse = true;
                    } while (true);

                    // The body is read in full, even for the empty cancellation post. An empty
                    // result is tracked as a sign-in callback failure unless cancellation was
                    // requested.
                    using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                    {
                        // The body is decoded with the request's declared content encoding.
                        result = reader.ReadToEnd();

                        // These response headers are critical for the Sign-In process but failure is silently ignored.
                        // Log them and report any failures that we see.
                        logger.Information("Sign in auto-submit form result is empty: {IsEmpty}", string.IsNullOrWhiteSpace(result));

                        // The body is logged in full only for non-POST requests.
                        if (context.Request.HttpMethod != "POST")
                        {
                            logger.Information("Sign in response:\n{Result}", result);
                        }

                        // Example: a user cancels, the empty post arrives, and result is empty,
                        // but the token is cancelled, so no failure is tracked.
                        if (string.IsNullOrWhiteSpace(result) && !token.IsCancellationRequested)
                        {
                            // The sec-ch-ua client hint is preferred, with the plain User-Agent as
                            // the fallback.
                            var userAgentClient = GetHeaderValueIfExists(context.Request,
                                UserAgentClientHeaderName, context.Request.UserAgent);
                            analytics.Track(
                                "sign-in-callback-failure-detected",
                                new Dictionary<string, object>
                                {
                                    ["protocol-version"] = context.Request.ProtocolVersion,
                                    ["http-method"] = context.Request.HttpMethod,
                                    ["content-length"] = context.Request.ContentLength64,
                                    ["user-agent"] = userAgentClient
                                });
                        }
                    }

                    // A blank or null redirectUri leaves the response without a redirect.
                    if (!string.IsNullOrWhiteSpace(redirectUri))
                    {
                        context.Response.Redirect(redirectUri);
                    }

                    context.Response.KeepAlive = false;
                    context.Response.OutputStream.Flush();
                    context.Response.Close();
                }
                finally
                {
                    // Runs even when reading or responding throws, so the listener never stays
                    // open after one wait.
                    listener.Stop();
                }

                if (token.IsCancellationRequested)
                {
                    // true when user attempts to cancel sign-in via HttpListenerCancellationWrapper
                    logger.Information("WaitForCallbackAsync throwing for cancellation requested");
                }

                // The received body is discarded on cancellation, even when a real callback
                // arrived before the token was cancelled.
                token.ThrowIfCancellationRequested();

                return result;
            }

            /// <summary>
            /// Logs the method, length and every header name and value of each received request,
            /// including preflights and the cancellation post.
            /// </summary>
            private void LogRequestDetails(HttpListenerRequest request)
            {
                logger.Information("Sign in response protocol version: {ProtocolVersion}", request.ProtocolVersion);
                logger.Information("Sign in response http method: {HttpMethod}", request.HttpMethod);
                logger.Information("Sign in response length: {ContentLength}", request.ContentLength64);
                if (request.Headers.Count > 0)
                {
                    logger.Information("Sign in response headers ({HeaderCount} total):", request.Headers.Count);
                    foreach (var key in request.Headers.AllKeys)
                    {
                        logger.Information("    {HeaderKey}: {HeaderValue}", key, request.Headers[key]);
                    }
                }
            }

            /// <summary>
            /// Returns defaultValue when the header is absent or blank. For example, a sec-ch-ua
            /// header sent with an empty value falls back to the User-Agent.
            /// </summary>
            private static string GetHeaderValueIfExists(HttpListenerRequest request, string headerName,
                string defaultValue)
            {
                // The headers can include blank values so avoid throwing a key not found exception when
                // indexing the Headers
                if (!request.Headers.AllKeys.Contains(headerName))
                {
                    return defaultValue;
                }

                var value = request.Headers[headerName];
                return !string.IsNullOrWhiteSpace(value) ?
                        value : defaultValue;
            }
        }
    }
}
