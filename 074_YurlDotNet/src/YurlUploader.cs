/*
 * Uploads a file or stream in two HTTP steps and returns either the server's description of the
 * upload target or a YurlError. UploadAsync buffers non-seekable input into memory, hashes it with
 * MD5, and asks the endpoint, with a bearer token, for a target by key prefix, file name and hash.
 * It then PUTs the bytes to the returned URL with the returned content type and the same hash,
 * reporting progress through ProgressableStreamContent. A non-success status from either request
 * comes back as a YurlError.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace YurlDotNet
{
    public class YurlUploader
    {
        private const string TokenType = "Bearer";
        private const string Md5Header = "Content-MD5";
        /// <summary>
        /// Lifts HttpClient's default 100-second limit so a large upload is bounded by the
        /// per-chunk timeout and this one day instead.
        /// </summary>
        private static readonly TimeSpan TotalOperationTimeout = TimeSpan.FromDays(1);
        private const string DefaultEndpoint = "/yurl";
        private const string EndpointQueryStringFormat = "?keyPrefix={0}&fileName={1}&md5={2}";

        private readonly Uri baseAddress;
        private readonly string keyPrefix;
        private readonly TimeSpan uploadChunkTimeout;
        private readonly ILog log;

        public YurlUploader(Uri baseAddress, string keyPrefix, TimeSpan uploadChunkTimeout,
            ILog? log = null) : this(baseAddress, new Uri(DefaultEndpoint, UriKind.Relative), keyPrefix,
            uploadChunkTimeout, log)
        {
        }

        public YurlUploader(Uri baseAddress, Uri relativeEndpointUri, string keyPrefix,
            TimeSpan uploadChunkTimeout,
            ILog? log = null)
        {
            this.baseAddress = new Uri(baseAddress, relativeEndpointUri);
            this.keyPrefix = keyPrefix;
            this.uploadChunkTimeout = uploadChunkTimeout;
            // Falls back to a no-op logger so log calls need no null checks.
            this.log = log ?? new NullLog();
        }
        
        public async Task<IYurlResult> UploadAsync(string jwt, string filePath, IProgress<Tuple<long, long>?> progress,
            CancellationToken cancellationToken = default)
        {
            // The token is kept out of the log; only the path is written.
            log.WriteLine("Upload file path: {0}, jwt: [REDACTED]", filePath);
            using var fileStream = File.OpenRead(filePath);
            return await UploadAsync(jwt, Path.GetFileName(filePath), fileStream, progress, cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<IYurlResult> UploadAsync(string jwt, string fileName, Stream stream,
            IProgress<Tuple<long, long>?> progress, CancellationToken cancellationToken = default)
        {
            var hasTemporaryStream = false;
            // Non-seekable input is copied to memory because it must be read twice, once to hash
            // and once to upload.
            if (!stream.CanSeek)
            {
                var tempStream = new MemoryStream();
                hasTemporaryStream = true;
                await stream.CopyToAsync(tempStream).ConfigureAwait(false);
                stream = tempStream;
            }

            // ComputeHash reads to the end, so the stream is rewound before and after hashing; the
            // Base64 of the 16-byte digest is 24 characters.
            stream.Position = 0;
            using var md5 = MD5.Create();
            md5.ComputeHash(stream);
            var hash = Convert.ToBase64String(md5.Hash!);
            stream.Position = 0;
            
            var response = await RequestUploadUrlAsync(jwt, fileName, hash, cancellationToken)
                .ConfigureAwait(false);
            // A YurlError from the URL request is passed straight back without uploading anything.
            if (response is not YurlResponse uploadResponse)
                return response;

            using var httpClient = new HttpClient {Timeout = TotalOperationTimeout};
            // The content disposes the stream it is given, a caller's stream included, when it is
            // disposed at method exit.
            using var streamContent = new ProgressableStreamContent(stream, progress, uploadChunkTimeout);
            // The content type comes from the server's "type" field rather than from the file.
            streamContent.Headers.ContentType = new MediaTypeHeaderValue(uploadResponse.Type);
            // Sends the same digest that was given when the upload URL was requested.
            streamContent.Headers.Add(Md5Header, hash);
            using var result = await httpClient.PutAsync(uploadResponse.Uri, streamContent, cancellationToken)
                .ConfigureAwait(false);
            // Reads the body for logging whether or not the PUT succeeded.
            log.WriteLine("S3 upload response: {0}", await result.Content.ReadAsStringAsync().ConfigureAwait(false));
            if (!result.IsSuccessStatusCode)
            {
                return new YurlError(result.StatusCode);
            }

            if (hasTemporaryStream)
            {
                stream.Dispose();
            }

            return uploadResponse;
        }

        private async Task<IYurlResult> RequestUploadUrlAsync(string idToken, string fileName, string md5,
            CancellationToken cancellationToken)
        {
            log.WriteLine("Yurl: requesting upload");
            using var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(TokenType, idToken);
            using var response = await httpClient.GetAsync(new Uri(
                    baseAddress, new Uri(
                        string.Format(EndpointQueryStringFormat, keyPrefix,
                            WebUtility.UrlEncode(fileName),
                            WebUtility.UrlEncode(md5)),
                        UriKind.Relative)), cancellationToken)
                .ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                return new YurlError(response.StatusCode);
            }

            // ReSharper disable once AssignNullToNotNullAttribute
            var responseStr = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            log.WriteLine("Yurl response: {0}", responseStr);
            // A missing required field surfaces as a deserialization exception, not as a
            // YurlError.
            return JsonConvert.DeserializeObject<YurlResponse>(responseStr);
        }
    }
}
