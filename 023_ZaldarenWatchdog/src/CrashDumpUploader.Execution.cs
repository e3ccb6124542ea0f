/*
 * Uploads one crash dump in two HTTP stages. First it validates the request, gzips the dump into a
 * temporary file and hashes it. Next it posts JSON metadata with the API key to an admission
 * endpoint. Only when admission answers 201 with a valid upload description does it post the
 * compressed file as a multipart form to the URL it got back. Known failures become outcome
 * strings in a result record stamped with elapsed time, and one linked token bounds every step by
 * OverallTimeout.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Zaldaren.Watchdog;

internal sealed partial class CrashDumpUploader
{
	public async Task<CrashDumpUploadResult> UploadAsync(CrashDumpUploadRequest request, CancellationToken cancellationToken)
	{
		var elapsed = Stopwatch.StartNew();
		var result = new CrashDumpUploadResult("failed");
		// Links the caller's token with the overall deadline so either one cancels all steps; the
		// OperationCanceledException handler tells them apart by checking only the caller's token.
		using var deadlineSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		deadlineSource.CancelAfter(options.OverallTimeout);
		var token = deadlineSource.Token;
		try
		{
			var skipReason = GetSkipReason(request.Context, request.Dump);
			if (skipReason != null)
			{
				return WithDuration(result with { Outcome = skipReason }, elapsed);
			}
			var endpoint = request.Context.Endpoint!;
			var apiKey = CrashDumpApiKeyProvider.GetKey(request.Context);
			if (apiKey == null)
			{
				return WithDuration(result with { Outcome = "no-api-key" }, elapsed);
			}
			var channel = request.Channel?.ToLowerInvariant();
			if (!IsValidMetadata(request, channel!))
			{
				return WithDuration(result with { Outcome = "invalid-metadata" }, elapsed);
			}
			// The GUID name together with CreateNew avoids reusing a file. DeleteOnClose removes
			// it when this method disposes it. FileShare.Read and Delete let the storage request
			// reopen the same path for each attempt.
			var temporaryPath = Path.Combine(options.TemporaryDirectory, $"watchdog-{Guid.NewGuid():N}.dmp.gz");
			using var temporary = new FileStream(
				temporaryPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete, 65536, FileOptions.DeleteOnClose | FileOptions.Asynchronous);
			var sourceFile = request.Dump.File.FullName;
			long length;
			DateTime modified;
			string sourceKey;
			using (var source = new FileStream(
				sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read, 65536, FileOptions.SequentialScan | FileOptions.Asynchronous))
			{
				length = source.Length;
				// ByteCount is recorded before the size check so a rejected dump still reports its
				// size; zero-length dumps and those over MaximumBytes are refused.
				result = result with { ByteCount = length };
				if (length is < 1 or > MaximumBytes)
				{
					return WithDuration(result with { Outcome = "invalid-size" }, elapsed);
				}
				modified = File.GetLastWriteTimeUtc(sourceFile);
				// Combines last-write ticks and length in hex rather than hashing the contents,
				// e.g. a 4096-byte dump yields a key ending ":1000".
				sourceKey = string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{modified.Ticks:x}:{length:x}");
				// The gzip stream is disposed here so its trailer is written before the temporary
				// length is read; leaveOpen keeps the temporary file usable afterwards.
				using (var compressed = new GZipStream(temporary, CompressionLevel.Fastest, leaveOpen: true))
				{
					await source.CopyToAsync(compressed, 65536, token).ConfigureAwait(false);
				}
				// If the dump grew or was rewritten while being compressed, the payload would no
				// longer match the size and key sent in the metadata.
				if (source.Length != length || File.GetLastWriteTimeUtc(sourceFile) != modified)
				{
					return WithDuration(result with { Outcome = "changed-dump" }, elapsed);
				}
			}
			await temporary.FlushAsync(token).ConfigureAwait(false);
			result = result with { CompressedBytes = temporary.Length };
			if (temporary.Length is < 1 or > MaximumBytes)
			{
				return WithDuration(result with { Outcome = "invalid-size" }, elapsed);
			}
			// Compression left the position at the end. The base64 SHA-256 of the compressed bytes
			// must later equal the server's x-amz-checksum-sha256 form field.
			temporary.Position = 0;
			var payloadHash = Convert.ToBase64String(await SHA256.HashDataAsync(temporary, token).ConfigureAwait(false));
			var metadata = JsonSerializer.Serialize(new
			{
				signature = request.Signature!,
				installationId = request.Context.InstallationId!,
				channel = channel!,
				version = request.Version!,
				sourceSha256 = sourceKey,
				sha256 = payloadHash,
				originalBytes = result.ByteCount
			});
			// One client serves both stages; its handler comes from the injected factory when
			// given, else CreateHandler.
			using var admissionClient = new HttpClient(createHandler?.Invoke() ?? CreateHandler(), disposeHandler: true);
			admissionClient.Timeout = options.RequestTimeout;
			admissionClient.MaxResponseContentBufferSize = MaximumResponseBytes;
			// A factory is passed because a request message cannot be sent twice. The callback
			// runs on every attempt, so RequestId comes from the last response received.
			using var admission = await SendWithRetryAsync(
				admissionClient, () => new HttpRequestMessage(HttpMethod.Post, endpoint)
				{
					Content = new StringContent(metadata, Encoding.UTF8, "application/json"),
					Headers = { { ApiKeyHeader, apiKey } }
				}, options.AdmissionTimeout, elapsed, token, response => result = result with { RequestId = ReadRequestId(response) }).ConfigureAwait(false);
			result = result with { HttpStatus = (int)admission.StatusCode };
			// 204 means the server does not want this dump; only 201 goes on to the storage
			// upload.
			if (admission.StatusCode == HttpStatusCode.NoContent)
			{
				return WithDuration(result with { Outcome = "not-requested" }, elapsed);
			}
			if (admission.StatusCode != HttpStatusCode.Created)
			{
				return WithDuration(result with { Outcome = "admission-rejected" }, elapsed);
			}
			using var body = JsonDocument.Parse(await admission.Content.ReadAsStringAsync(token).ConfigureAwait(false));
			if (!TryReadUpload(body.RootElement, payloadHash, request.Context.UseStage, out var dumpId, out var uploadUri, out var fields))
			{
				return WithDuration(result with { Outcome = "invalid-response" }, elapsed);
			}
			// HttpStatus is cleared so a failure during storage does not report the admission
			// status.
			result = result with { DumpId = dumpId, HttpStatus = null };
			using var storage = await SendWithRetryAsync(
				admissionClient,
				() =>
				{
					// Form fields go in before the file part. A fresh file stream is opened on
					// each attempt and is disposed along with the request message and its content.
					var content = new MultipartFormDataContent();
					foreach (var entry in fields)
					{
						content.Add(new StringContent(entry.Value), entry.Key);
					}
					var fileStream = new FileStream(temporaryPath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete,
						65536, FileOptions.SequentialScan | FileOptions.Asynchronous);
					content.Add(new StreamContent(fileStream), "file", "crash.dmp.gz");
					return new HttpRequestMessage(HttpMethod.Post, uploadUri!) { Content = content };
				}, options.RequestTimeout, elapsed, token).ConfigureAwait(false);
			result = result with { HttpStatus = (int)storage.StatusCode };
			// Storage counts 200, 201 and 204 as success; any other final status is
			// upload-rejected.
			return WithDuration(result with { Outcome = storage.StatusCode is HttpStatusCode.OK or HttpStatusCode.Created or HttpStatusCode.NoContent ? "uploaded" : "upload-rejected" }, elapsed);
		}
		catch (OperationCanceledException)
		{
			return WithDuration(result with { Outcome = cancellationToken.IsCancellationRequested ? "cancelled" : "timed-out" }, elapsed);
		}
		catch (HttpRequestException)
		{
			return WithDuration(result with { Outcome = "network-error" }, elapsed);
		}
		catch (IOException)
		{
			return WithDuration(result with { Outcome = "file-unavailable" }, elapsed);
		}
		catch (UnauthorizedAccessException)
		{
			return WithDuration(result with { Outcome = "file-unavailable" }, elapsed);
		}
		catch (JsonException)
		{
			return WithDuration(result with { Outcome = "invalid-response" }, elapsed);
		}
		catch (UploadOptedOutException)
		{
			return WithDuration(result with { Outcome = "opted-out" }, elapsed);
		}
	}

	/// <summary>
	/// Stamps the result with the stopwatch's elapsed milliseconds at the moment of return.
	/// </summary>
	private static CrashDumpUploadResult WithDuration(CrashDumpUploadResult value, Stopwatch elapsed)
		=> value with { DurationMs = elapsed.ElapsedMilliseconds };
}
