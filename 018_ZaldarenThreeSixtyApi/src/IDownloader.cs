/*
 * Downloads a URI's content into a caller-owned destination stream and returns the HTTP response.
 * One overload takes only the URI and stream; the other adds progress reporting and cancellation.
 */
using Zaldaren.Doubles.Net.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IDownloader
    {
        Task<IHttpResponseMessage> DownloadAsync (Uri uri, Stream destinationStream);

        /// <summary>
        /// The HTTP method, body and extra headers default to null, so callers can omit them for a
        /// plain request.
        /// </summary>
        Task<IHttpResponseMessage> DownloadAsync (
            Uri uri,
            Stream destinationStream,
            IProgress<IDownloadProgress> progress,
            CancellationToken cancellationToken,
            HttpMethod httpMethod = null,
            object body = null,
            Dictionary<string, string> additionalHeaders = null);
    }
}
