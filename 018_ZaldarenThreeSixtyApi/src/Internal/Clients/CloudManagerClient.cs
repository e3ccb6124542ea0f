/*
 * Carries out the Cloud Manager operations over two paths. JSON calls to the service go through
 * the authenticated client: bodies are serialized here in camel case and responses come back as
 * raw strings that are parsed here. Presigned blob uploads and downloads go through a separate
 * HttpClient that reports progress. Blobs the check marks for upload are sent by URL and
 * committed; if a manifest put still references absent blobs, it yields BlobsMissing. Specific
 * 404, 409 and 422 answers become result objects instead of exceptions. The transfer client is
 * shared by concurrent transfers and rebuilt after each request configuration update, and a
 * per-channel count decides when the old one is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using HttpMethod = System.Net.Http.HttpMethod;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerClient : ICloudManager, IDisposable
{
    private const string ProjectsPath = "projects";
    private const string BlobsPath = "blobs";
    /// <summary>
    /// Status that PutManifestAsync turns into a BlobsMissing result, but only when the body
    /// carries the MISSING_BLOBS code.
    /// </summary>
    private const int UnprocessableEntityStatusCode = 422;
    /// <summary>
    /// One 80 KiB buffer size serves both reading upload ranges from disk and copying download
    /// bodies to disk.
    /// </summary>
    private const int TransferBufferSize = 80 * 1024;
    /// <summary>
    /// Batch size used by Chunk: 1,200 blobs go out as three requests of 500, 500 and 200.
    /// </summary>
    private const int MaxBlobsPerRequest = 500;
    /// <summary>
    /// Only blobs with this handshake status reach the check result; blobs with any other status
    /// are left out.
    /// </summary>
    private const string HandshakeStatusUpload = "upload";
    /// <summary>
    /// ToUploadTarget recognizes these two kinds; any other kind throws NotSupportedException.
    /// </summary>
    private const string UploadKindSingle = "single";
    private const string UploadKindMultipart = "multipart";
    /// <summary>
    /// With any other error code, the 409 or 422 exception is rethrown instead of becoming a
    /// result.
    /// </summary>
    private const string EtagMismatchErrorCode = "ETAG_MISMATCH";
    private const string MissingBlobsErrorCode = "MISSING_BLOBS";
    /// <summary>
    /// ReadManifest reads this property to spot manifests in a format newer than it parses.
    /// </summary>
    private const string FormatVersionPropertyName = "formatVersion";

    private readonly IAuthenticatedClient authenticatedClient;
    private readonly IApiUris apiUris;
    private readonly IRequestConfiguration requestConfiguration;

    /// <summary>
    /// Every serialize and deserialize call here uses these settings. Properties are written in
    /// camel case, null members are left out of request bodies, and DateParseHandling.None keeps
    /// date-like strings as strings inside JToken values such as the raw manifest.
    /// </summary>
    private readonly JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
    {
        ContractResolver = new CamelCasePropertyNamesContractResolver(),
        NullValueHandling = NullValueHandling.Ignore,
        DateParseHandling = DateParseHandling.None
    };

    // Transfers go through their own client, built from the request configuration's proxy and
    // chained on a progress handler. It is kept - together with the active-transfer count
    // deciding its single disposal - under one lock, because a configuration update must
    // rebuild it once while a transfer that already started can still finish on the old instance.
    private readonly Func<IWebProxy, HttpMessageHandler> createTransferHandler;
    private readonly object transferChannelLock = new object();
    /// <summary>
    /// Null until the first transfer and again after each retirement; the next
    /// AcquireTransferChannel builds a fresh one.
    /// </summary>
    private TransferChannel transferChannel;

    /// <summary>
    /// The inner transfer handler is a plain HttpClientHandler carrying the configured proxy; the
    /// internal constructor accepts any other handler factory.
    /// </summary>
    public CloudManagerClient(
        IAuthenticatedClient authenticatedClient,
        IApiUris apiUris,
        IRequestConfiguration requestConfiguration)
        : this(
            authenticatedClient,
            apiUris,
            requestConfiguration,
            proxy => new HttpClientHandler { Proxy = proxy })
    {
    }

    internal CloudManagerClient(
        IAuthenticatedClient authenticatedClient,
        IApiUris apiUris,
        IRequestConfiguration requestConfiguration,
        Func<IWebProxy, HttpMessageHandler> createTransferHandler)
    {
        this.authenticatedClient = authenticatedClient;
        this.apiUris = apiUris;
        this.requestConfiguration = requestConfiguration;
        this.createTransferHandler = createTransferHandler;

        // Each Updated event retires the current channel, so the next transfer is built with the
        // proxy in force at that moment.
        requestConfiguration.Updated += OnRequestConfigurationUpdated;
    }

    /// <summary>
    /// Transfers still in flight finish on the retired channel; its client is disposed when the
    /// last one releases it.
    /// </summary>
    public void Dispose()
    {
        requestConfiguration.Updated -= OnRequestConfigurationUpdated;
        RetireTransferChannel();
    }

    /// <summary>
    /// The returned project takes its id from the response and echoes the requested title rather
    /// than reading one back.
    /// </summary>
    public async Task<CloudManagerProject> CreateProjectAsync(string title, CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath);
        var response = await PostJsonAsync<CloudManagerCreateProjectResponseBody>(
            uri, new { title }, cancellationToken).ConfigureAwait(false);

        return new CloudManagerProject { ProjectId = response.ProjectId, Title = title };
    }

    /// <summary>
    /// A 404 answer returns false, so deleting a project that is already gone is not an error; any
    /// other failure propagates. The response body is read as a string and ignored.
    /// </summary>
    public async Task<bool> DeleteProjectAsync(string projectId, CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId);
        try
        {
            await authenticatedClient.DeleteAsync<string>(
                uri,
                body: null,
                serializer: new DummySerializer(),
                cancellationToken: cancellationToken).ConfigureAwait(false);
            return true;
        }
        catch (HttpClientException ex) when (ex.StatusCode == (int)HttpStatusCode.NotFound)
        {
            return false;
        }
    }

    /// <summary>
    /// Sends the descriptors in batches of up to 500, one POST each, and keeps only the blobs
    /// marked for upload, appended in batch order. An empty list sends no request and returns an
    /// empty result. A blob with an unknown upload kind aborts the whole call.
    /// </summary>
    public async Task<BlobCheckResult> CheckBlobsAsync(
        string projectId,
        IReadOnlyList<BlobDescriptor> blobs,
        CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId, BlobsPath);
        var result = new BlobCheckResult();

        foreach (var batch in Chunk(blobs))
        {
            var requestBody = new
            {
                blobs = batch.Select(blob => new
                {
                    sha256 = blob.Sha256,
                    length = blob.Length,
                    contentType = blob.ContentType
                })
            };

            var response = await PostJsonAsync<CloudManagerHandshakeResponseBody>(
                uri, requestBody, cancellationToken).ConfigureAwait(false);

            result.MissingBlobs.AddRange(response.Blobs
                .Where(status => status.Status == HandshakeStatusUpload)
                .Select(ToUploadTarget));
        }

        return result;
    }

    /// <summary>
    /// PUTs length bytes of the local file, starting at offset, to the presigned URL. It returns
    /// the response ETag tag, or null when there is none. For example, offset 1000 and length 500
    /// sends bytes 1000 through 1499 with a Content-Length of 500. A non-success status throws from
    /// EnsureSuccessStatusCode.
    /// </summary>
    public async Task<string> UploadBlobAsync(
        string presignedUrl,
        IReadOnlyDictionary<string, string> headers,
        string localFilePath,
        long offset,
        long length,
        IProgress<int> progress,
        CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Put, presignedUrl) { Content = new FileRangeContent(localFilePath, offset, length) };

        // Content-Length is framed from the stream length (the range length). Every other header
        // goes on the request, or on the content where the request refuses it.
        foreach (var header in headers ?? new Dictionary<string, string>())
        {
            if (string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // The request headers refuse content headers such as Content-Type, so those are added
            // to the content instead; a header refused there as well is not sent.
            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
            {
                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        // The channel is acquired before the send and released in finally, so a configuration
        // update during the send cannot dispose the client under this request. The callback
        // filters by request because every concurrent transfer on the channel shares one progress
        // handler.
        var channel = AcquireTransferChannel();
        EventHandler<HttpProgressEventArgs> progressHandler = (_, args) => ReportProgress(args, request, progress);
        channel.ProgressHandler.HttpSendProgress += progressHandler;

        try
        {
            using var response = await channel.Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return response.Headers.ETag?.Tag;
        }
        finally
        {
            // Detached so that later transfers on the same channel no longer invoke this request's
            // callback.
            channel.ProgressHandler.HttpSendProgress -= progressHandler;
            channel.Release();
        }
    }

    /// <summary>
    /// Fetches a page of presigned part URLs starting at fromPartNumber, which is passed as the
    /// from parameter in invariant culture. Only the upload id is escaped with Uri.EscapeDataString
    /// before it is appended to the path. The page is parsed with the shared settings.
    /// </summary>
    public async Task<BlobPartUrlPage> GetPartUrlsAsync(
        string projectId,
        string sha256,
        string uploadId,
        int fromPartNumber,
        CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(
            ProjectsPath, projectId, BlobsPath, sha256, "uploads", Uri.EscapeDataString(uploadId), "parts");

        var parameters = new Dictionary<string, string>
        {
            ["from"] = fromPartNumber.ToString(CultureInfo.InvariantCulture)
        };

        var response = await authenticatedClient.GetAsync<string>(
            uri,
            serializer: new DummySerializer(),
            parameters: parameters,
            cancellationToken: cancellationToken).ConfigureAwait(false);

        return JsonConvert.DeserializeObject<BlobPartUrlPage>(response.Value, jsonSerializerSettings);
    }

    /// <summary>
    /// A null uploadId posts an empty JSON object. Otherwise the body carries the upload id, the
    /// uploaded parts and the total length in camel case. The response body is read and discarded.
    /// </summary>
    public async Task CommitBlobAsync(
        string projectId,
        string sha256,
        string uploadId,
        IReadOnlyList<BlobUploadedPart> parts,
        long length,
        CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId, BlobsPath, sha256, "commit");

        object body = uploadId == null
            ? new { }
            : (object)new { uploadId, parts, length };

        await PostJsonAsync(uri, body, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Wraps the manifest as { manifest } and returns one of three results: Succeeded with the new
    /// etag; Conflicted with the service's current etag and manifest on a 409 ETAG_MISMATCH; or
    /// BlobsMissing with the absent hashes on a 422 MISSING_BLOBS. A null or empty etag passes no
    /// If-Match parameter.
    /// </summary>
    public async Task<ManifestPutResult> PutManifestAsync(string projectId, string etag, CloudProjectManifest manifest, CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId, "manifest");

        var parameters = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(etag))
        {
            parameters["If-Match"] = etag;
        }

        var body = JsonConvert.SerializeObject(new { manifest }, jsonSerializerSettings);

        try
        {
            var response = await authenticatedClient.PutAsync<string>(
                uri,
                body,
                new DummySerializer(),
                parameters,
                cancellationToken).ConfigureAwait(false);

            // The new etag comes from the response version, falling back to the body.
            var newEtag = response.Version
                ?? JsonConvert.DeserializeObject<CloudManagerEtagResponseBody>(response.Value, jsonSerializerSettings)?.Etag;
            return new ManifestPutResult.Succeeded(newEtag);
        }
        catch (HttpClientException ex) when (ex.StatusCode == 409)
        {
            var error = ReadErrorBody<CloudManagerProblemDetailsBody<CloudManagerConflictErrorParams>>(ex);
            // A 409 with another code, without params, or with a body that does not parse is
            // rethrown unchanged.
            if (error?.ErrorCode != EtagMismatchErrorCode || error.Params == null)
            {
                throw;
            }

            // The current manifest goes through ReadManifest, so a newer format version arrives as
            // an empty manifest carrying that version.
            return new ManifestPutResult.Conflicted(
                error.Params.CurrentEtag,
                ReadManifest(error.Params.CurrentManifest));
        }
        catch (HttpClientException ex) when (ex.StatusCode == UnprocessableEntityStatusCode)
        {
            var error = ReadErrorBody<CloudManagerProblemDetailsBody<CloudManagerMissingBlobsErrorParams>>(ex);
            var missingBlobs = error?.ErrorCode == MissingBlobsErrorCode ? error.Params?.MissingBlobs : null;
            // An empty list is treated like a missing one, so a BlobsMissing result always names
            // at least one hash.
            if (missingBlobs == null || missingBlobs.Count == 0)
            {
                throw;
            }

            return new ManifestPutResult.BlobsMissing(missingBlobs);
        }
    }

    /// <summary>
    /// Found carries the etag from the body, falling back to the response version, which is the
    /// reverse of the order PutManifestAsync uses. Its manifest goes through ReadManifest. A 404
    /// answer becomes NotFound.
    /// </summary>
    public async Task<CloudProjectLookup> GetProjectAsync(string projectId, CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId);
        try
        {
            var response = await authenticatedClient.GetAsync<string>(
                uri,
                serializer: new DummySerializer(),
                cancellationToken: cancellationToken).ConfigureAwait(false);
            var document = JsonConvert.DeserializeObject<CloudManagerGetProjectResponseBody>(response.Value, jsonSerializerSettings);

            return new CloudProjectLookup.Found(document.Etag ?? response.Version, ReadManifest(document.Manifest));
        }
        catch (HttpClientException ex) when (ex.StatusCode == (int)HttpStatusCode.NotFound)
        {
            return new CloudProjectLookup.NotFound();
        }
    }

    /// <summary>
    /// Requests URLs in batches of up to 500 hashes and merges them into one map with ordinal keys;
    /// a hash returned by two batches keeps the later entry. Hashes the service leaves out are
    /// simply absent from the result.
    /// </summary>
    public async Task<IReadOnlyDictionary<string, BlobDownloadUrl>> GetDownloadUrlsAsync(
        string projectId,
        IReadOnlyList<string> hashes,
        CancellationToken cancellationToken)
    {
        var uri = apiUris.CloudManager.Append(ProjectsPath, projectId, BlobsPath, "download-urls");
        var urls = new Dictionary<string, BlobDownloadUrl>(StringComparer.Ordinal);

        foreach (var batch in Chunk(hashes))
        {
            var response = await PostJsonAsync<Dictionary<string, BlobDownloadUrl>>(
                uri, new { sha256 = batch }, cancellationToken).ConfigureAwait(false);

            foreach (var url in response)
            {
                urls[url.Key] = url.Value;
            }
        }

        return urls;
    }

    /// <summary>
    /// ResponseHeadersRead makes SendAsync return once the headers arrive, so the body is streamed
    /// to disk in 80 KiB chunks instead of being buffered whole, and receive progress is reported
    /// along the way.
    /// </summary>
    public async Task DownloadBlobAsync(
        string presignedUrl,
        string destinationFilePath,
        IProgress<int> progress,
        CancellationToken cancellationToken)
    {
        // Checked before any request is sent, so a missing path never starts a download.
        if (string.IsNullOrEmpty(destinationFilePath))
        {
            throw new ArgumentException("A download needs a file to write to.", "destinationFilePath");
        }

        using var request = new HttpRequestMessage(HttpMethod.Get, presignedUrl);

        var channel = AcquireTransferChannel();
        EventHandler<HttpProgressEventArgs> progressHandler = (_, args) => ReportProgress(args, request, progress);
        channel.ProgressHandler.HttpReceiveProgress += progressHandler;

        try
        {
            using var response = await channel.Client.SendAsync(
                request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // The body is written to a sibling file first and only replaces the destination once
            // it is complete, so a cancelled or failed transfer leaves the destination untouched
            // and the temp file is removed.
            var tempPath = destinationFilePath + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try
            {
                using (var contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var tempStream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                {
                    await contentStream.CopyToAsync(tempStream, TransferBufferSize, cancellationToken).ConfigureAwait(false);
                }

                // File.Replace needs an existing destination, so a first download is moved into
                // place instead.
                if (File.Exists(destinationFilePath))
                {
                    File.Replace(tempPath, destinationFilePath, null);
                }
                else
                {
                    File.Move(tempPath, destinationFilePath);
                }
            }
            finally
            {
                // No-op once the temp file has replaced the destination.
                FileHelper.TryDelete(tempPath);
            }
        }
        finally
        {
            channel.ProgressHandler.HttpReceiveProgress -= progressHandler;
            channel.Release();
        }
    }

    /// <summary>
    /// Builds the channel lazily, reading the proxy at that moment, and counts the transfer while
    /// still holding the lock. A concurrent retirement therefore finds a count of at least one and
    /// cannot dispose the client between creation and use.
    /// </summary>
    private TransferChannel AcquireTransferChannel()
    {
        lock (transferChannelLock)
        {
            if (transferChannel == null)
            {
                transferChannel = new TransferChannel(
                    new CloudManagerProgressMessageHandler(createTransferHandler(requestConfiguration.GetProxy())));
            }

            transferChannel.Acquire();
            return transferChannel;
        }
    }

    private void OnRequestConfigurationUpdated(object sender, EventArgs e)
    {
        RetireTransferChannel();
    }

    /// <summary>
    /// Detaches the channel under the class lock and retires it outside that lock, so the two locks
    /// are never nested in this order. The channel disposes its client now if it is idle, or later
    /// when its last transfer releases it.
    /// </summary>
    private void RetireTransferChannel()
    {
        TransferChannel retiredChannel;
        lock (transferChannelLock)
        {
            retiredChannel = transferChannel;
            transferChannel = null;
        }

        retiredChannel?.Retire();
    }

    private async Task<T> PostJsonAsync<T>(Uri uri, object body, CancellationToken cancellationToken)
    {
        var response = await PostJsonAsync(uri, body, cancellationToken).ConfigureAwait(false);
        return JsonConvert.DeserializeObject<T>(response, jsonSerializerSettings);
    }

    private async Task<string> PostJsonAsync(Uri uri, object body, CancellationToken cancellationToken)
    {
        // Because nulls are dropped, a blob descriptor with a null content type is sent without
        // that field rather than with an explicit null.
        var serialized = JsonConvert.SerializeObject(body, jsonSerializerSettings);

        // The body is raw JSON for the Cloud Manager service, so the serializer is unused.
        var response = await authenticatedClient.PostAsync<string>(
            uri, serialized, new DummySerializer(), cancellationToken).ConfigureAwait(false);

        return response.Value;
    }

    // A manifest without a format version is read as it is. A version newer than 1, or one that
    // is not an integer, yields an empty manifest carrying only that version.
    private CloudProjectManifest ReadManifest(JToken manifest)
    {
        if (manifest is JObject obj)
        {
            var versionToken = obj[FormatVersionPropertyName];
            if (versionToken != null && versionToken.Type != JTokenType.Null)
            {
                // Only an integer JSON value passes through as itself. For example, 2 gives
                // version 2, while 1.5 or "2" becomes long.MaxValue and is capped to int.MaxValue
                // in FormatVersion. Versions of 1 or lower are parsed normally.
                var version = versionToken is JValue value && value.Value is long numeric
                    ? numeric
                    : long.MaxValue;

                if (version > 1)
                {
                    return new CloudProjectManifest { FormatVersion = (int)Math.Min(version, int.MaxValue), Title = null!, Summary = null!, Parts = new List<CloudProjectManifestPart>(), StructureBundle = null };
                }
            }
        }

        // A null token returns null.
        return manifest?.ToObject<CloudProjectManifest>(JsonSerializer.Create(jsonSerializerSettings));
    }

    // The Cloud Manager errors carry a typed params object - the conflict's current manifest and
    // etag, the missing-blob hashes - so the body is read into its typed error shape.
    private T ReadErrorBody<T>(HttpClientException exception) where T : class
    {
        var body = exception.Data["ResponseBody"] as string;
        if (body == null || string.IsNullOrEmpty(body))
        {
            return null;
        }

        try
        {
            return JsonConvert.DeserializeObject<T>(body, jsonSerializerSettings);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Lazy: each slice is built only when the caller's loop asks for it. An empty list yields no
    /// batches; 1,001 items yield batches of 500, 500 and 1.
    /// </summary>
    private static IEnumerable<List<T>> Chunk<T>(IReadOnlyList<T> items)
    {
        for (var start = 0; start < items.Count; start += MaxBlobsPerRequest)
        {
            yield return items.Skip(start).Take(MaxBlobsPerRequest).ToList();
        }
    }

    /// <summary>
    /// Single targets keep the URL and headers, with headers defaulting to empty. Multipart targets
    /// leave Url null and carry the upload id, part size, part count and part URLs, with the URLs
    /// defaulting to an empty list. A missing upload or an unknown kind throws, with the kind and
    /// hash stored in Data.
    /// </summary>
    private static BlobUploadTarget ToUploadTarget(CloudManagerBlobStatusBody status)
    {
        var upload = status.Upload;
        switch (upload?.Kind)
        {
            case UploadKindSingle:
                return new BlobUploadTarget
                {
                    Sha256 = status.Sha256,
                    Kind = BlobUploadKind.Single,
                    Url = upload.Url,
                    Headers = upload.Headers ?? new Dictionary<string, string>(),
                    ExpiresAt = upload.ExpiresAt
                };

            case UploadKindMultipart:
                return new BlobUploadTarget
                {
                    Sha256 = status.Sha256,
                    Kind = BlobUploadKind.Multipart,
                    Url = null!,
                    UploadId = upload.UploadId,
                    PartSize = upload.PartSize,
                    PartCount = upload.PartCount,
                    PartUrls = upload.PartUrls ?? new List<BlobPartUrl>(),
                    ExpiresAt = upload.ExpiresAt
                };

            default:
                var exception = new NotSupportedException("Unsupported blob upload kind.");
                exception.Data["Kind"] = upload?.Kind;
                exception.Data["Sha256"] = status.Sha256;
                throw exception;
        }
    }

    /// <summary>
    /// Events with no total, or from another request, are ignored; the request match relies on
    /// CloudManagerProgressMessageHandler putting the request into UserState. Whole percents are
    /// reported: 3,000 of 8,000 bytes gives 37.5, which rounds to 38.
    /// </summary>
    private static void ReportProgress(HttpProgressEventArgs args, HttpRequestMessage request, IProgress<int> progress)
    {
        if (progress == null || !args.TotalBytes.HasValue || args.UserState != request)
        {
            return;
        }

        progress.Report((int)Math.Round(args.BytesTransferred / (float)args.TotalBytes.Value * 100));
    }

    // A transfer channel and the count of transfers using it, with its own disposal decision. A
    // transfer can run past a configuration retirement; the count keeps the channel alive until
    // the last of them finishes, on whichever side - the transfer's or the update's - gets there
    // last.
    private sealed class TransferChannel
    {
        private readonly object syncRoot = new object();
        private int activeTransferCount;
        private bool isRetired;
        private bool isDisposed;

        public TransferChannel(CloudManagerProgressMessageHandler progressHandler)
        {
            ProgressHandler = progressHandler;
            // The timeout is infinite, so a long transfer is bounded only by the caller's
            // cancellation token.
            Client = new HttpClient(progressHandler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        }

        public HttpClient Client { get; }
        public CloudManagerProgressMessageHandler ProgressHandler { get; }

        /// <summary>
        /// Only AcquireTransferChannel calls this, on the current channel and under the class lock,
        /// so a channel that has been detached gains no new transfers.
        /// </summary>
        public void Acquire()
        {
            lock (syncRoot)
            {
                activeTransferCount++;
            }
        }

        public void Release()
        {
            lock (syncRoot)
            {
                activeTransferCount--;
                DisposeIfDone();
            }
        }

        public void Retire()
        {
            lock (syncRoot)
            {
                isRetired = true;
                DisposeIfDone();
            }
        }

        /// <summary>
        /// Disposes once, and only when the channel is retired and idle. Disposing the HttpClient
        /// also disposes the progress handler and the inner handler it wraps.
        /// </summary>
        private void DisposeIfDone()
        {
            if (isRetired && activeTransferCount == 0 && !isDisposed)
            {
                isDisposed = true;
                Client.Dispose();
            }
        }
    }

    // Streams a byte range of the file as the request body, so an upload costs one buffer of
    // memory and exactly the content length.
    private sealed class FileRangeContent : HttpContent
    {
        private readonly string filePath;
        private readonly long offset;
        private readonly long length;

        public FileRangeContent(string filePath, long offset, long length)
        {
            this.filePath = filePath;
            this.offset = offset;
            this.length = length;
        }

        /// <summary>
        /// Opens the file for shared reading on each serialization, seeks to offset, and copies
        /// exactly length bytes.
        /// </summary>
        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, TransferBufferSize, useAsync: true))
            {
                fileStream.Seek(offset, SeekOrigin.Begin);

                var buffer = new byte[TransferBufferSize];
                var remaining = length;
                while (remaining > 0)
                {
                    // Math.Min keeps each read within the buffer, so the int cast stays in range
                    // even when the range is larger than 2 GiB.
                    var read = await fileStream.ReadAsync(buffer, 0, (int)Math.Min(buffer.Length, remaining)).ConfigureAwait(false);
                    if (read == 0)
                    {
                        // The file shrank; the part cannot deliver its range.
                        throw new EndOfStreamException();
                    }

                    await stream.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                    remaining -= read;
                }
            }
        }

        /// <summary>
        /// Reporting the range length makes Content-Length equal to length, and that value also
        /// becomes the total bytes seen by progress events.
        /// </summary>
        protected override bool TryComputeLength(out long computedLength)
        {
            computedLength = length;
            return true;
        }
    }
}
