/*
 * Sends JSON-oriented HTTP requests for the API layer. Each public GET, POST, PATCH, PUT, DELETE
 * or download call builds its request in CreateDefaultRequestAsync and sends it on a shared client
 * through SendAsync; DownloadAsync then keeps the response, while the other calls pass it through
 * CheckStatusCodeAsync, which turns statuses of 400 and above into exceptions, and hand the body
 * to the injected response parser. The factory creates the shared client and its progress handler
 * as a pair from the request configuration and rebuilds them whenever that configuration raises
 * Updated; httpClientLock guards every read and swap of the pair. Transport failures and rate
 * limiting are reported to both the diagnostics logger and Serilog. Request and response details
 * are logged only for URIs whose logger is enabled in the API URI settings. Dispose unhooks the
 * configuration event and releases the current pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Net.Http;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.Doubles.Net.Http;
using Serilog;
using SerilogTracing;
using YurlDotNet;
using ProductChannel = Zaldaren.ThreeSixty.Model.ProductChannel;
using HttpClientException = Zaldaren.ThreeSixty.Model.HttpClientException;
using HttpClientRateLimitedException = Zaldaren.ThreeSixty.Model.HttpClientRateLimitedException;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    internal class Client : IClient, IDisposable, IDiagnosticClient
    {
        /// <summary>
        /// Guards the httpClient and progressMessageHandler pair, which UpdateHttpClient replaces
        /// together; the event accessors, SendAsync and DownloadAsync read the pair only while
        /// holding this lock.
        /// </summary>
        private readonly object httpClientLock = new();

        /// <summary>
        /// Created together with progressMessageHandler by the factory and replaced with it on each
        /// configuration update; the progress events below come from transfers made through this
        /// client.
        /// </summary>
        private IHttpClient httpClient;
        private ProgressMessageHandler progressMessageHandler;
        
        /// <summary>
        /// Value of the X-Zaldaren-Client header, fixed at construction by FormatZaldarenClient.
        /// </summary>
        private readonly string zaldarenClient;
        private readonly IHttpResponseParser httpResponseParser;
        private readonly IHttpClientExceptionParser httpClientExceptionParser;
        private readonly IDiagnosticsLogger diagnosticsLogger;
        private readonly IUserAgent userAgent;
        private readonly ILogger logger;
        /// <summary>
        /// Original strings of the API URIs whose detailed logging was enabled when this client was
        /// built; ShouldLog matches request URIs against them, and the list is not refreshed
        /// afterwards.
        /// </summary>
        private readonly IList<string> enabledDetailedLogging;
        /// <summary>
        /// True for a production channel; passed to the request and response formatters used by
        /// detailed logging.
        /// </summary>
        private readonly bool isProductionBuild;

        private readonly IRequestConfiguration requestConfiguration;
        private readonly IHttpClientFactory httpClientFactory;

        /// <summary>
        /// A subscription attaches to whichever ProgressMessageHandler is current at the moment of
        /// add or remove; the lock keeps this from interleaving with UpdateHttpClient swapping that
        /// handler.
        /// </summary>
        public event EventHandler<HttpProgressEventArgs> HttpSendProgress
        {
            add { lock (httpClientLock) { progressMessageHandler.HttpSendProgress += value; } }
            remove { lock (httpClientLock) { progressMessageHandler.HttpSendProgress -= value; } }
        }

        /// <summary>
        /// Same locking as HttpSendProgress, applied to the handler's receive progress.
        /// </summary>
        public event EventHandler<HttpProgressEventArgs> HttpReceiveProgress

        {
            add { lock (httpClientLock) { progressMessageHandler.HttpReceiveProgress += value; } }
            remove { lock (httpClientLock) { progressMessageHandler.HttpReceiveProgress -= value; } }
        }
        
        
        /// <summary>
        /// The logging list and the first client pair exist before Updated is subscribed, so every
        /// later update replaces an existing pair.
        /// </summary>
        public Client(IHttpResponseParser httpResponseParser, IHttpClientExceptionParser httpClientExceptionParser, 
            IRequestConfiguration requestConfiguration, IHttpClientFactory httpClientFactory, 
            ISubscriptionChannelInformation subscriptionChannelInformation,
            IDiagnosticsLogger diagnosticsLogger,
            IUserAgent userAgent, IApiUris apiUris, IApiUriSettingsService apiUriSettingsService,
            ILogger logger)
        {
            this.httpResponseParser = httpResponseParser;
            this.httpClientExceptionParser = httpClientExceptionParser;
            this.requestConfiguration = requestConfiguration;
            this.httpClientFactory = httpClientFactory;
            this.diagnosticsLogger = diagnosticsLogger;
            this.userAgent = userAgent;
            this.logger = logger;
            this.enabledDetailedLogging = GetEnabledDetailedApiLogging(apiUris, apiUriSettingsService);
            UpdateHttpClient(requestConfiguration, httpClientFactory);
            
            zaldarenClient = FormatZaldarenClient(subscriptionChannelInformation);
            // The channel decides both the client header text and which formatting mode detailed
            // logs use.
            isProductionBuild = ChannelIds.IsProductionChannel(subscriptionChannelInformation.ChannelId);
            
            requestConfiguration.Updated += OnRequestConfigurationUpdated;
        }

        /// <summary>
        /// Raised by the request configuration; rebuilds the shared pair so requests started
        /// afterwards use the new settings.
        /// </summary>
        private void OnRequestConfigurationUpdated(object sender, EventArgs args)
        {
            UpdateHttpClient(requestConfiguration, httpClientFactory);
        }

        /// <summary>
        /// Disposes the old client and handler, then asks the factory for a new pair built from the
        /// current configuration. Doing both under the lock means SendAsync and the event accessors
        /// see either the old pair or the new one. The null-conditional disposes cover the
        /// constructor's call, when no pair exists yet.
        /// </summary>
        protected void UpdateHttpClient(IRequestConfiguration requestConfiguration, IHttpClientFactory httpClientFactory)
        {
            lock (httpClientLock)
            {
                httpClient?.Dispose();
                progressMessageHandler?.Dispose();
                
                var x = httpClientFactory.Create(requestConfiguration);
                httpClient = x.Item1;
                progressMessageHandler = x.Item2;
            }
        }

        #region IDisposable

        /// <summary>
        /// Unhooks Updated before anything else, so a configuration change arriving during disposal
        /// cannot build a fresh pair that nothing releases; the current pair is then disposed under
        /// the lock.
        /// </summary>
        public virtual void Dispose()
        {
            requestConfiguration.Updated -= OnRequestConfigurationUpdated;
            lock (httpClientLock)
            {
                httpClient.Dispose();
                progressMessageHandler.Dispose();
            }
        }

        #endregion

        #region GET

        /// <summary>
        /// Shortest GET form: no query parameters and no extra headers.
        /// </summary>
        public Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer, CancellationToken cancellationToken)
        {
            return GetAsync<T>(uri, serializer, new Dictionary<string, string[]>(), cancellationToken);
        }

        public Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer, IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            return GetAsync<T>(uri, serializer, parameters, new Dictionary<string, string>(), cancellationToken);
        }
        
        /// <summary>
        /// Single-valued parameters become a list of pairs in dictionary order and take the shared
        /// GET path with status checking on.
        /// </summary>
        public async Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer, IDictionary<string, string> parameters, IDictionary<string, string> additionalHeaders, CancellationToken cancellationToken)
        {
            return await PerformGetRequestAsync<T>(uri, serializer, parameters.ToList(), 
                additionalHeaders, false, cancellationToken, HttpMethod.Get).ConfigureAwait(false);
        }

        public Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer, IDictionary<string, string[]> parameters, CancellationToken cancellationToken)
        {
            return GetAsync<T>(uri, serializer, parameters, new Dictionary<string, string>(), cancellationToken);
        }

        /// <summary>
        /// Multi-valued parameters are flattened by ToKeyValuePairs, so a key may appear several
        /// times in the query.
        /// </summary>
        public async Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer, IDictionary<string, string[]> parameters, IDictionary<string, string> additionalHeaders, CancellationToken cancellationToken)
        {
            return await PerformGetRequestAsync<T>(uri, serializer, ToKeyValuePairs(parameters),
                additionalHeaders, false, cancellationToken, HttpMethod.Get).ConfigureAwait(false);
        }

        /// <summary>
        /// Diagnostic variant: passes isDiagnosticRequest as true, which skips
        /// CheckStatusCodeAsync, so an error response is parsed and returned instead of thrown.
        /// </summary>
        Task<IDiagnosticJsonResponse<T>> IDiagnosticClient.GetDiagnosticsAsync<T>(Uri uri, ISerializer serializer, IDictionary<string, string> parameters, IDictionary<string, string> additionalHeaders,
            CancellationToken cancellationToken)
        {
            return PerformGetRequestAsync<T>(uri, serializer, parameters.ToList(), 
                additionalHeaders, true, cancellationToken, HttpMethod.Get);
        }

        /// <summary>
        /// Expands each key into one pair per value, keeping value order; for example {"tag": ["a",
        /// "b"], "page": ["2"]} yields (tag, a), (tag, b), (page, 2). A key whose array is empty
        /// contributes nothing.
        /// </summary>
        private IList<KeyValuePair<string, string>> ToKeyValuePairs(IDictionary<string, string[]> parameters)
        {
            return parameters.Aggregate(new List<KeyValuePair<string, string>>(), (list, pair) =>
            {
                list.AddRange(pair.Value.Select(value => new KeyValuePair<string, string>(pair.Key, value)));
                return list;
            });
        }

        /// <summary>
        /// Applies the parameters to the URI, sends with the whole body buffered, then parses.
        /// Request and response are disposed as soon as parsing finishes, so the parser must read
        /// everything it needs before it returns.
        /// </summary>
        private async Task<IDiagnosticJsonResponse<T>> PerformGetRequestAsync<T>(Uri uri, ISerializer serializer, IList<KeyValuePair<string, string>> parameters,  IDictionary<string, string> additionalHeaders, bool isDiagnosticRequest,
            CancellationToken cancellationToken,
            HttpMethod method)
        {
            using (var request = await CreateDefaultRequestAsync(uri.ApplyParameters(parameters), method, additionalHeaders).ConfigureAwait(false))
            using (var response = await SendAsync(request, cancellationToken, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
            {
                return await ConstructDynamicJsonResponseAsync<T>(response, serializer, isDiagnosticRequest).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Plain GET download with no body and no extra headers.
        /// </summary>
        public Task<IHttpRequestResponseMessagePair> DownloadAsync(Uri uri, CancellationToken cancellationToken)
        {
            return DownloadAsync(uri, HttpMethod.Get, null, null, cancellationToken);
        }

        /// <summary>
        /// Sends with ResponseHeadersRead so the body is streamed rather than buffered, and hands
        /// both messages to the returned pair, which the caller then owns and must dispose.
        /// CheckStatusCodeAsync throws for 400 and above, and EnsureSuccessStatusCode then throws
        /// for any remaining status outside 200 to 299, such as 304.
        /// </summary>
        public async Task<IHttpRequestResponseMessagePair> DownloadAsync(Uri uri, HttpMethod httpMethod, object body, ISerializer serializer,  CancellationToken cancellationToken, Dictionary<string, string> additionalHeaders = null)
        {
            var request = await CreateDefaultRequestAsync(uri, httpMethod, additionalHeaders ?? new Dictionary<string, string>()).ConfigureAwait(false);
            if (body != null)
            {
                request.Content = CreateStringContent(body, serializer);
            }

            HttpResponseMessage response = null;
            // Set only after the pair exists; while it is false, the finally block disposes the
            // request and any response, so a failed send or status check leaves neither open.
            var transferredOwnership = false;

            try
            {
                Task<HttpResponseMessage> sendTask;
                // C# locks are reentrant on one thread, so SendAsync taking the same lock
                // synchronously before its first await does not block here.
                lock (httpClientLock)
                {
                    sendTask = SendAsync(request, cancellationToken, HttpCompletionOption.ResponseHeadersRead);
                }
                response = await sendTask.ConfigureAwait(false);
                await CheckStatusCodeAsync(response).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
        
                var result = new HttpRequestResponseMessagePair(request, response);
                transferredOwnership = true;
                return result;
            }
            finally
            {
                if (!transferredOwnership)
                {
                    response?.Dispose();
                    request.Dispose();
                }
            }
        }

        #endregion

        #region POST

        /// <summary>
        /// POST of prebuilt content; the content is sent unchanged and is disposed along with the
        /// request.
        /// </summary>
        public Task<IJsonResponse<T>> PostAsync<T>(Uri uri, HttpContent content, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, HttpMethod.Post, content, cancellationToken);
        }

        /// <summary>
        /// POST of an object serialized to UTF-8 JSON; a null body sends no content.
        /// </summary>
        public Task<IJsonResponse<T>> PostAsync<T>(Uri uri, object body, ISerializer serializer, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, HttpMethod.Post, body, serializer, cancellationToken);
        }

        #endregion

        #region PATCH

        public Task<IJsonResponse<T>> PatchAsync<T>(Uri uri, HttpContent content, CancellationToken cancellationToken)
        {
            // PATCH is built from its method name; otherwise it follows the same path as POST.
            return SendContentAsync<T>(uri, new HttpMethod("PATCH"), content, cancellationToken);
        }

        public Task<IJsonResponse<T>> PatchAsync<T>(Uri uri, object body, ISerializer serializer, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, new HttpMethod("PATCH"), body, serializer, cancellationToken);
        }

        #endregion

        #region PUT

        public Task<IJsonResponse<T>> PutAsync<T>(Uri uri, object body, ISerializer serializer, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, HttpMethod.Put, body, serializer, cancellationToken);
        }

        /// <summary>
        /// Unlike the other PUT overloads, this one takes extra headers (a null dictionary counts
        /// as none) and returns the versioned response type; status checking still applies.
        /// </summary>
        public async Task<IVersionedJsonResponse<T>> PutAsync<T>(Uri uri, object body, ISerializer serializer, IDictionary<string, string> additionalHeaders, CancellationToken cancellationToken)
        {
            using(var request = await CreateDefaultRequestAsync(uri, HttpMethod.Put, additionalHeaders ?? new Dictionary<string, string>()).ConfigureAwait(false))
            {
                if (body != null)
                {
                    request.Content = CreateStringContent(body, serializer);
                }

                using(var response = await SendAsync(request, cancellationToken, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                {
                    return await ConstructDynamicJsonResponseAsync<T>(response, serializer).ConfigureAwait(false);
                }
            }
        }

        public Task<IJsonResponse<T>> PutAsync<T>(Uri uri, HttpContent content, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, HttpMethod.Put, content, cancellationToken);
        }

        #endregion

        #region DELETE

        /// <summary>
        /// DELETE may carry a serialized body; a null body sends none.
        /// </summary>
        public Task<IJsonResponse<T>> DeleteAsync<T>(Uri uri, object body, ISerializer serializer, CancellationToken cancellationToken)
        {
            return SendContentAsync<T>(uri, HttpMethod.Delete, body, serializer, cancellationToken);
        }

        #endregion

        /// <summary>
        /// Relative URIs resolve with standard URI rules: a base ending in /api/ plus items gives
        /// /api/items, while a base ending in /api drops that segment and gives /items. Adds the
        /// user agent, an Accept header unless the caller supplies one, the client header and then
        /// every extra header. The Task return type lets an override build the request
        /// asynchronously; this implementation completes synchronously.
        /// </summary>
        protected virtual Task<HttpRequestMessage> CreateDefaultRequestAsync(Uri uri, HttpMethod httpMethod, IDictionary<string, string> additionalHeaders)
        {
            // An endpoint's relative address resolves against the configured API gateway.
            var request = new HttpRequestMessage {RequestUri = uri.IsAbsoluteUri ? uri : new Uri(requestConfiguration.BaseAddress, uri), Method = httpMethod};
            userAgent.AddHeader(request.Headers);

            // A caller's Accept header is added by the loop below, so adding the default as well
            // would send two values. Otherwise a VersionedUri supplies its own Accept value, and
            // any other URI gets application/json.
            if (!additionalHeaders.ContainsKey("Accept"))
            {
                request.Headers.Add("Accept", (uri as VersionedUri)?.AcceptHeader ?? "application/json");
            }

            request.Headers.Add("X-Zaldaren-Client", zaldarenClient);
            
            foreach(var additionalHeader in additionalHeaders)
            {
                logger.Debug("Adding additional header {HeaderKey} = {HeaderValue} to request", additionalHeader.Key, additionalHeader.Value);
                // HttpRequestHeaders.Add throws for content headers such as Content-Type, so the
                // extra headers must be request headers.
                request.Headers.Add(additionalHeader.Key, additionalHeader.Value);
            }

            return Task.FromResult(request);
        }

        /// <summary>
        /// Starts the send under the lock, so reading the client cannot interleave with a swap,
        /// then awaits outside it, because await is not allowed inside a lock block. The request
        /// log entry is written after the send has started. Failures are reported to the
        /// diagnostics logger and Serilog, then rethrown.
        /// </summary>
        protected virtual async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            Task<HttpResponseMessage> sendTask;
            lock (httpClientLock)
            {
                sendTask = httpClient.SendAsync(request, completionOption, cancellationToken);
            }
            
            using (logger.StartActivity("SendAsync {method} {uri}", request.Method, request.RequestUri))
            {
                try
                {
                    await LogRequestIfNeededAsync(request).ConfigureAwait(false);
                    var response = await sendTask.ConfigureAwait(false);
                    await LogResponseIfNeededAsync(response).ConfigureAwait(false);
                    return response;
                }
                catch (HttpRequestException exception)
                {
                    var isProxyAuthRequired = false;
                    HttpClientException clientException = null;
                    // The parser may convert the transport exception into the model's
                    // HttpClientException. When it does, that exception replaces the original, and
                    // its proxy flag selects the fixed proxy message instead of the full exception
                    // text.
                    if (httpClientExceptionParser.TryParse(exception, out clientException))
                    {
                        isProxyAuthRequired = clientException.IsProxyAuthRequired;
                    }

                    if (isProxyAuthRequired)
                    {
                        await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), Resources.ProxyAuthenticationRequired).ConfigureAwait(false);
                        logger.Warning("Proxy authentication required for request to {RequestUri}", request.RequestUri);
                    }
                    else
                    {
                        await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), exception.FullMessage()).ConfigureAwait(false);
                        logger.Error(exception, "HTTP request failed for {RequestUri}", request.RequestUri);
                    }
                    if (clientException != null)
                    {
                        throw clientException;
                    }
                    // A bare throw keeps the original stack trace when the parser produced
                    // nothing.
                    throw;
                }
                catch (Exception exception)
                {
                    await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), exception.FullMessage()).ConfigureAwait(false);
                    logger.Error(exception, "Unexpected error during HTTP request to {RequestUri}", request.RequestUri);
                    throw;
                }
            }
        }

        /// <summary>
        /// Sends one request through a client that the given factory builds just for this call from
        /// the current configuration, leaving the shared pair untouched. That client is disposed
        /// when the call returns, so no lock is needed. Logging and error handling match SendAsync,
        /// and status checking and parsing match the other content calls.
        /// </summary>
        protected async Task<IJsonResponse<T>> SendContentWithHttpClientFactoryAsync<T>(Uri uri, HttpMethod httpMethod, object body, ISerializer serializer, IHttpClientFactory httpClientFactory, CancellationToken cancellationToken)
        {
            using (var request = await CreateDefaultRequestAsync(uri, httpMethod, new Dictionary<string, string>()).ConfigureAwait(false))
            {
                if (body != null)
                {
                    request.Content = CreateStringContent(body, serializer);
                }

                var x = httpClientFactory.Create(requestConfiguration);
                using (var alternateHttpClient = x.Item1)
                using (x.Item2)
                {
                    var sendTask = alternateHttpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken);
                    
                    using (logger.StartActivity("SendAsync {method} {uri}", request.Method, request.RequestUri))
                    {
                        // Declared outside the try, so the catch blocks can rethrow while the
                        // successful path disposes the response after parsing.
                        HttpResponseMessage response;
                        try
                        {
                            await LogRequestIfNeededAsync(request).ConfigureAwait(false);
                            response = await sendTask.ConfigureAwait(false);
                            await LogResponseIfNeededAsync(response).ConfigureAwait(false);
                        }
                        catch (HttpRequestException exception)
                        {
                            var isProxyAuthRequired = false;
                            HttpClientException clientException = null;
                            if (httpClientExceptionParser.TryParse(exception, out clientException))
                            {
                                isProxyAuthRequired = clientException.IsProxyAuthRequired;
                            }

                            if (isProxyAuthRequired)
                            {
                                await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), Resources.ProxyAuthenticationRequired).ConfigureAwait(false);
                                logger.Warning("Proxy authentication required for request to {RequestUri}", request.RequestUri);
                            }
                            else
                            {
                                await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), exception.FullMessage()).ConfigureAwait(false);
                                logger.Error(exception, "HTTP request failed for {RequestUri}", request.RequestUri);
                            }
                            if (clientException != null)
                            {
                                throw clientException;
                            }
                            throw;
                        }
                        catch (Exception exception)
                        {
                            await diagnosticsLogger.LogNetworkRequestFailureAsync(request.RequestUri?.ToString(), exception.FullMessage()).ConfigureAwait(false);
                            logger.Error(exception, "Unexpected error during HTTP request to {RequestUri}", request.RequestUri);
                            throw;
                        }
                        using (response)
                        {
                            return await ConstructDynamicJsonResponseAsync<T>(response, serializer).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the body with the given serializer into UTF-8 text with the application/json
        /// media type; the method is virtual, so a subclass can change how bodies are encoded.
        /// </summary>
        protected virtual StringContent CreateStringContent(object body, ISerializer serializer)
        {
            return new StringContent(serializer.Serialize(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Disposing the request also disposes the content created for it.
        /// </summary>
        private async Task<IJsonResponse<T>> SendContentAsync<T>(Uri uri, HttpMethod httpMethod, object body, ISerializer serializer, CancellationToken cancellationToken)
        {
            using (var request = await CreateDefaultRequestAsync(uri, httpMethod, new Dictionary<string, string>()).ConfigureAwait(false))
            {
                if (body != null)
                {
                    request.Content = CreateStringContent(body, serializer);
                }

                return await SendRequestAsync<T>(request, serializer, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The content is used exactly as given; the DummySerializer is only what the response
        /// parser receives.
        /// </summary>
        private async Task<IJsonResponse<T>> SendContentAsync<T>(Uri uri, HttpMethod httpMethod, HttpContent content, CancellationToken cancellationToken)
        {
            using (var request = await CreateDefaultRequestAsync(uri, httpMethod, new Dictionary<string, string>()).ConfigureAwait(false))
            {
                request.Content = content;
                return await SendRequestAsync<T>(request, new DummySerializer(), cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Shared tail of the POST, PATCH, PUT and DELETE calls: buffered send, status check,
        /// parse, then response disposal.
        /// </summary>
        private async Task<IJsonResponse<T>> SendRequestAsync<T>(HttpRequestMessage request, ISerializer serializer, CancellationToken cancellationToken)
        {
            using(var response = await SendAsync(request, cancellationToken, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
            {
                return await ConstructDynamicJsonResponseAsync<T>(response, serializer).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Throws for error statuses unless the request is diagnostic, then parses. Returning the
        /// diagnostic response type lets the GET and content paths share this method.
        /// </summary>
        private async Task<IDiagnosticJsonResponse<T>> ConstructDynamicJsonResponseAsync<T>(HttpResponseMessage response, ISerializer serializer, bool isDiagnosticRequest = false)
        {
            if (!isDiagnosticRequest)
            {
                await CheckStatusCodeAsync(response).ConfigureAwait(false);
            }
            return await httpResponseParser.ParseAsync<T>(response, serializer).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Evaluated once, at construction: keeps the URIs whose key has its logger enabled and
        /// stores their original text.
        /// </summary>
        private static List<string> GetEnabledDetailedApiLogging(IApiUris apiUris, IApiUriSettingsService apiUriSettingsService)
        {
            return apiUris.GetEffectiveUris()
                .Where(pair => apiUriSettingsService.IsLoggerEnabled(pair.Key))
                .Select(pair => pair.Value.OriginalString)
                .ToList();
        }
        
        /// <summary>
        /// Does nothing unless ShouldLog matches. The request's hash code serves as an id; the
        /// response entry takes the same hash from response.RequestMessage, so the two log entries
        /// can be paired.
        /// </summary>
        private async Task LogRequestIfNeededAsync(HttpRequestMessage request)
        {
            if (!ShouldLog(request))
            {
                return;
            }

            var requestId = request.GetHashCode();
            var formattedRequest = await request.FormatAsync(isProductionBuild).ConfigureAwait(false);
            logger.Debug("HTTP Request {RequestId}: {Method} {Uri} {@RequestDetails}", requestId, request.Method, request.RequestUri, formattedRequest);
        }

        private async Task LogResponseIfNeededAsync(HttpResponseMessage response)
        {
            var request = response.RequestMessage;
            if (!ShouldLog(request))
            {
                return;
            }

            var requestId = request.GetHashCode();
            var formattedResponse = await response.FormatAsync(isProductionBuild).ConfigureAwait(false);
            logger.Debug(
                "HTTP Response {RequestId}: {StatusCode} for {Method} {Uri} {@ResponseDetails}",
                requestId,
                (int)response.StatusCode,
                response.RequestMessage?.Method,
                response.RequestMessage?.RequestUri,
                formattedResponse);
        }

        /// <summary>
        /// An empty list skips the URI work entirely. Otherwise a request matches when its full URI
        /// contains any enabled URI string, ignoring case, so any path or query below an enabled
        /// base address is logged.
        /// </summary>
        private bool ShouldLog(HttpRequestMessage request)
        {
            if (enabledDetailedLogging.Count == 0)
            {
                return false;
            }

            var requestUri = request.RequestUri.ToString();
            return enabledDetailedLogging.Any(logger => requestUri.Contains(logger, StringComparison.InvariantCultureIgnoreCase));
        }
        
        
        /// <summary>
        /// Checks 429 before the general rule for 400 and above, so rate limiting gets its own
        /// exception type and diagnostics message instead of the generic one. Any status below 400
        /// returns with no effect.
        /// </summary>
        private async Task CheckStatusCodeAsync(HttpResponseMessage response)
        {
            if (response.StatusCode == (HttpStatusCode)429)
            {
                var requestUri = response.RequestMessage?.RequestUri?.ToString() ?? Resources.UriUnavailable;
                await diagnosticsLogger.LogNetworkRequestFailureAsync(requestUri, Resources.RequestRateLimited).ConfigureAwait(false);
                logger.Warning("Request rate limited: 429 from {RequestUri}", requestUri);
                // The response headers go into the exception, and a positive Retry-After delay is
                // stored under RetryAfter in its Data.
                var exception = new HttpClientRateLimitedException(response.Headers);
                var retryAfter = ReadRetryAfter(response);
                if (retryAfter is { } retryDelay)
                {
                    exception.Data["RetryAfter"] = retryDelay;
                }
                throw exception;
            }
            
            if ((int)response.StatusCode >= 400)
            {
                // Reads the body both for the warning and for the ResponseBody entry of the
                // exception; null content yields "<empty>".
                var responseContent = await (response.Content?.ReadAsStringAsync() ?? Task.FromResult("<empty>")).ConfigureAwait(false);
                var requestUri = response.RequestMessage?.RequestUri?.ToString() ?? string.Empty;
                
                logger.Warning(
                    "HTTP error response: {StatusCode} from {Method} {RequestUri} - Response: {ResponseContent}",
                    response.StatusCode,
                    response.RequestMessage?.Method,
                    requestUri,
                    responseContent);
                
                var exception = new HttpClientException(response.StatusCode, $"Got status code {response.StatusCode} while attempting to {response.RequestMessage?.Method} to/from {response.RequestMessage?.RequestUri}.")
                {
                    Data = { ["ResponseBody"] = responseContent }
                };
                var retryAfter = ReadRetryAfter(response);
                if (retryAfter is { } retryDelay)
                {
                    exception.Data["RetryAfter"] = retryDelay;
                }

                throw exception;
            }
        }

        /// <summary>
        /// Turns a Retry-After header into a positive delay, or null. A delta of 30 seconds gives
        /// 30 seconds, and a delta of zero gives null. A date 45 seconds after the reference time
        /// gives 45 seconds, and a date already passed gives null. Passing now fixes the reference
        /// time; otherwise the current UTC time is used.
        /// </summary>
        internal static TimeSpan? ReadRetryAfter(HttpResponseMessage response, DateTimeOffset? now = null)
        {
            var retryAfter = response.Headers.RetryAfter;
            if (retryAfter == null)
            {
                return null;
            }

            if (retryAfter.Delta is { } delta)
            {
                return delta > TimeSpan.Zero ? delta : null;
            }

            if (retryAfter.Date is { } retryAt)
            {
                var remaining = retryAt - (now ?? DateTimeOffset.UtcNow);
                return remaining > TimeSpan.Zero ? remaining : null;
            }

            return null;
        }

        private static string FormatZaldarenClient(ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            var channel = subscriptionChannelInformation.ChannelId;
            if (string.IsNullOrEmpty(channel))
            {
                channel = ProductChannel.Unknown.ToString();
            }
            return string.Format(CultureInfo.InvariantCulture, "Windows Desktop {0} {1}", channel, Assembly.GetExecutingAssembly().GetName().Version);
        }
    }
}
