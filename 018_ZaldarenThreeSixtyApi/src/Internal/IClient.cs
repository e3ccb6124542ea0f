/*
 * Declares the internal HTTP client contract: typed GET, POST, PATCH, PUT and DELETE calls that
 * return a response of T, plus download calls that return the request and response messages
 * together. Object bodies go through the ISerializer the caller passes, while the HttpContent
 * overloads take a body that is already built. GET calls and one PUT overload return versioned
 * responses, and the other calls return plain JSON responses. Two progress events report bytes
 * sent and received, and callers dispose the client when done.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IClient : IDisposable
    {
        /// <summary>
        /// HttpProgressEventArgs carries the bytes transferred so far and the total when it is
        /// known.
        /// </summary>
        event EventHandler<HttpProgressEventArgs> HttpSendProgress;
        event EventHandler<HttpProgressEventArgs> HttpReceiveProgress;

        Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer,
            CancellationToken cancellationToken = default);

        Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer,
            IDictionary<string, string> parameters, CancellationToken cancellationToken);

        Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer,
            IDictionary<string, string> parameters, IDictionary<string, string> additionalHeaders,
            CancellationToken cancellationToken);
        
        /// <summary>
        /// The string[] overloads let one parameter name carry several values.
        /// </summary>
        Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer,
            IDictionary<string, string[]> parameters, CancellationToken cancellationToken);

        Task<IVersionedJsonResponse<T>> GetAsync<T>(Uri uri, ISerializer serializer,
            IDictionary<string, string[]> parameters, IDictionary<string, string> additionalHeaders,
            CancellationToken cancellationToken);

        /// <summary>
        /// The returned pair is IDisposable, so the caller disposes it after reading the response.
        /// </summary>
        Task<IHttpRequestResponseMessagePair> DownloadAsync(Uri uri, CancellationToken cancellationToken);

        Task<IHttpRequestResponseMessagePair> DownloadAsync(Uri uri, HttpMethod httpMethod, Object body,
            ISerializer serializer, CancellationToken cancellationToken,
            Dictionary<string, string> additionalHeaders = null);

        Task<IJsonResponse<T>> PostAsync<T>(Uri uri, HttpContent body, CancellationToken cancellationToken);

        Task<IJsonResponse<T>> PostAsync<T>(Uri uri, Object body, ISerializer serializer,
            CancellationToken cancellationToken);

        Task<IJsonResponse<T>> PatchAsync<T>(Uri uri, HttpContent content, CancellationToken cancellationToken);

        Task<IJsonResponse<T>> PatchAsync<T>(Uri uri, Object body, ISerializer serializer,
            CancellationToken cancellationToken);

        Task<IJsonResponse<T>> PutAsync<T>(Uri uri, Object body, ISerializer serializer,
            CancellationToken cancellationToken);

        /// <summary>
        /// This is the only PUT overload that takes extra headers and returns a versioned response.
        /// </summary>
        Task<IVersionedJsonResponse<T>> PutAsync<T>(Uri uri, Object body, ISerializer serializer,
            IDictionary<string, string> additionalHeaders, CancellationToken cancellationToken);

        Task<IJsonResponse<T>> PutAsync<T>(Uri uri, HttpContent content, CancellationToken cancellationToken);

        Task<IJsonResponse<T>> DeleteAsync<T>(Uri uri, Object body, ISerializer serializer,
            CancellationToken cancellationToken);
    }
}
