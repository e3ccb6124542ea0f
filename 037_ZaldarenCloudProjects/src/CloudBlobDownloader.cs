using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;
using Zaldaren.ThreeSixty.Api;
using CloudManager = Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>Downloads the blobs of a cloud project into the shared blob store on the local drive.</summary>
internal static class CloudBlobDownloader
{
    /// <summary>
    /// Downloads each blob in <paramref name="blobLengths"/> that isn't already present in
    /// <see cref="Source.Directory"/>. Each blob's byte length comes from its manifest. Progress is reported
    /// as an integer percentage of total blob bytes.
    /// </summary>
    public static async Task DownloadAsync(
        Source source,
        IReadOnlyDictionary<string, long> blobLengths,
        IProgress<int>? progress,
        CancellationToken cancellationToken)
    {
        // The shown code only moves a blob to its canonical path after it passes verification. So
        // a file there counts as a complete blob, and existence alone decides what to fetch.
        var (projectId, directory, cloudManager, stallTimeout) = source;
        var missingHashes = blobLengths.Keys.Where(sha256 => !File.Exists(GetBlobPath(directory, sha256))).ToList();
        // When nothing is missing, the URL request is skipped and progress jumps straight to 100.
        if (missingHashes.Count == 0)
        {
            progress?.Report(100);
            return;
        }

        Directory.CreateDirectory(directory);

        // The total counts only the missing blobs, so the percentage covers this run's transfers.
        // For example, missing blobs of 300 and 700 bytes report 30 once the 300-byte one
        // finishes.
        var totalBytes = missingHashes.Sum(sha256 => blobLengths[sha256]);
        var bytesDone = 0L;
        // One batch request gets URLs for every missing blob. Each transfer re-requests its own
        // URL only if it is near expiry by the time it starts.
        var downloadUrls = await CallCloudAsync(
            () => cloudManager.GetDownloadUrlsAsync(projectId, missingHashes, cancellationToken),
            cancellationToken).ConfigureAwait(false);

        await CloudBlobTransfer.RunBoundedAsync(missingHashes, async sha256 =>
        {
            await DownloadOneBlobAsync(source, sha256, blobLengths[sha256], downloadUrls, cancellationToken)
                .ConfigureAwait(false);
            // Up to four transfers finish concurrently, so the shared counter is updated
            // atomically. Progress moves in whole-blob steps.
            var done = Interlocked.Add(ref bytesDone, blobLengths[sha256]);
            // The total is zero when every missing blob is empty, so this reports 100 rather than
            // dividing by zero. Integer division truncates: 300 of 700 bytes reports 42.
            progress?.Report(totalBytes > 0 ? (int)(done * 100 / totalBytes) : 100);
        }, cancellationToken).ConfigureAwait(false);
    }

    public static string GetBlobPath(string directory, string sha256)
    {
        return Path.Combine(directory, sha256 + ".blob");
    }

    /// <summary>
    /// Transfers one blob to a unique temp file, verifies the transferred bytes against their declared hash
    /// and length, and only then promotes it to its canonical path.
    /// </summary>
    private static async Task DownloadOneBlobAsync(
        Source source,
        string sha256,
        long expectedLength,
        IReadOnlyDictionary<string, CloudManager.BlobDownloadUrl> downloadUrls,
        CancellationToken cancellationToken)
    {
        var (projectId, directory, cloudManager, _) = source;
        // If the refreshed response lacks this hash, TryGetValue leaves the URL null and the check
        // below throws.
        if (downloadUrls.TryGetValue(sha256, out var downloadUrl) &&
            CloudBlobTransfer.IsNearExpiry(downloadUrl.ExpiresAt))
        {
            // A URL already past (or about to reach) its expiry: fetch a fresh one for this blob.
            (await CallCloudAsync(
                    () => cloudManager.GetDownloadUrlsAsync(projectId, [sha256], cancellationToken),
                    cancellationToken).ConfigureAwait(false)).TryGetValue(sha256,
                    out downloadUrl);
        }

        if (downloadUrl is null)
        {
            throw new InvalidOperationException(
                "Manifest references a blob that has no download URL - it is missing from the cloud project store.")
            {
                Data = { ["Sha256"] = sha256 }
            };
        }

        var blobPath = GetBlobPath(directory, sha256);
        // A fresh temp name per attempt keeps concurrent or retried transfers of the same hash
        // from sharing a file. It also keeps partial bytes off the canonical path.
        var downloadTempPath = blobPath + ".downloading-" + Guid.NewGuid().ToString("N");
        try
        {
            // Each progress report from the transfer resets the timer. Only a transfer that
            // reports nothing for StallTimeout is cancelled through stall.Token.
            using var stall = new TransferStallTimer(source.StallTimeout, cancellationToken);
            try
            {
                await CallCloudAsync(
                    () => cloudManager.DownloadBlobAsync(
                        downloadUrl.Url,
                        downloadTempPath,
                        new Progress.DelegateProgress<int>(_ => stall.Reset()),
                        stall.Token),
                    cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException exception) when (stall.HasStalled)
            {
                // Not our cancellation token firing, but the sub-token CloudManager watches instead - retryable.
                throw new CloudBlobDownloadException(exception);
            }

            // Verifying before the move keeps the canonical path free of bad bytes, which the
            // existence check in DownloadAsync relies on.
            await VerifyDownloadedBlobAsync(downloadTempPath, sha256, expectedLength, cancellationToken).ConfigureAwait(false);
            // Overwrite allows another transfer of the same hash to have finished first. Both
            // files passed the same hash check.
            File.Move(downloadTempPath, blobPath, overwrite: true);
        }
        finally
        {
            // This runs on success, failure and cancellation alike. After a successful move the
            // temp path no longer holds the file.
            Zaldaren.IO.FileHelper.TryDelete(downloadTempPath);
        }
    }

    /// <summary>
    /// Runs a cloud call, turning whatever known transfer failure it raises into a <see
    /// cref="CloudBlobDownloadException"/> so every caller's one catch (and its transient-failure retries)
    /// covers it. Cancellation propagates unwrapped via the filter - it is never retryable.
    /// </summary>
    private static async Task<T> CallCloudAsync<T>(Func<Task<T>> call, CancellationToken cancellationToken)
    {
        try
        {
            return await call().ConfigureAwait(false);
        }
        catch (Exception exception) when (!cancellationToken.IsCancellationRequested &&
                                          ThreeSixty.Model.CloudProjects.CloudTransferErrors.IsCloudTransferFailure(exception))
        {
            throw new CloudBlobDownloadException(exception);
        }
    }

    /// <summary>
    /// The void call is wrapped as a bool-returning one so it shares the same exception filter.
    /// </summary>
    private static Task CallCloudAsync(Func<Task> call, CancellationToken cancellationToken)
    {
        return CallCloudAsync<bool>(async () =>
        {
            await call().ConfigureAwait(false);
            return true;
        }, cancellationToken);
    }

    /// <summary>
    /// Hashes a downloaded blob's actual bytes and length and checks them against what the manifest declared,
    /// rejecting the caller's subsequent promotion to the canonical blob path on mismatch.
    /// </summary>
    private static async Task VerifyDownloadedBlobAsync(
        string downloadedFilePath,
        string expectedSha256,
        long expectedLength,
        CancellationToken cancellationToken)
    {
        using var stream = new FileStream(
            downloadedFilePath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read,
            Zaldaren.IO.CopyUtilities.DefaultCopyBufferSize,
            useAsync: true);

        var actualLength = stream.Length;
        // The file is hashed only when the length matches. Otherwise the null hash never equals
        // the expected one, so a length mismatch also throws.
        var actualSha256 = actualLength == expectedLength
            ? Convert.ToHexStringLower(await SHA256.HashDataAsync(stream, cancellationToken).ConfigureAwait(false))
            : null;
        // The computed hex is lowercase, so the comparison ignores case in the manifest's hash.
        if (!string.Equals(actualSha256, expectedSha256, StringComparison.OrdinalIgnoreCase))
        {
            // This is not wrapped as CloudBlobDownloadException, so callers' transient-failure
            // retries never repeat a transfer that delivered wrong bytes.
            throw new InvalidDataException("A downloaded blob does not match the hash and length its manifest names.")
            {
                Data =
                {
                    ["Sha256"] = expectedSha256,
                    ["ActualSha256"] = actualSha256,
                    ["ExpectedLength"] = expectedLength,
                    ["ActualLength"] = actualLength
                }
            };
        }
    }

    /// <summary>Which cloud project's blobs to fetch, where the store lives, and who talks to that cloud.</summary>
    public sealed record Source(
        string ProjectId,
        string Directory,
        ICloudManager CloudManager,
        TimeSpan StallTimeout);
}
