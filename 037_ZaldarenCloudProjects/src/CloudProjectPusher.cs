/*
 * Pushes a pending cloud project save. It builds a hash-keyed table of the manifest's blobs,
 * checks the blobs an earlier staging left unconfirmed, and uploads those the service reports
 * missing. It then PUTs the manifest against the save's base etag. The PUT loop retries once after
 * re-uploading blobs the service says are missing and once after a conflict, and it replaces the
 * newer cloud version unless that version's format isn't understood. Blob bytes are read from the
 * project outbox, so a needed blob gone from the outbox ends the push. Each blob goes either as
 * one presigned upload or as numbered parts, followed by a commit.
 */
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.CloudProjects;

internal static class CloudProjectPusher
{
    private const string StructureBundleContentType = "application/zip";
    /// <summary>
    /// Used for manifest parts whose content type is null or empty.
    /// </summary>
    private const string DefaultBlobContentType = "application/octet-stream";
    /// <summary>
    /// Shared empty header map, passed for every multipart part upload.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> NoHeaders = new Dictionary<string, string>();

    /// <summary>
    /// UploadedBlobCount and BytesUploadedBytes add up the first upload and any re-upload.
    /// OverwrittenEtag is set only after a conflict retry. IsCloudFormatNewer marks a push stopped
    /// because the cloud manifest's format isn't understood.
    /// </summary>
    public sealed record PushResult(
        ManifestPutResult ManifestPutResult,
        int UploadedBlobCount,
        long BytesUploadedBytes,
        string? OverwrittenEtag,
        IReadOnlyList<string> UnrecoverableBlobs,
        IReadOnlyList<string> Warnings,
        bool IsCloudFormatNewer = false);

    // Uploads only the blobs this project's manifest is still missing — the blobs its last push
    // staged minus the ones the blob check then reported as already present.
    public static async Task<PushResult> PushAsync(
        string projectId,
        CloudProjectPendingSave pending,
        ICloudManager cloudManager,
        ProjectOutbox outbox,
        ILogger logger,
        Action? onTransferProgress,
        CancellationToken cancellationToken)
    {
        logger = logger.ForContext(typeof(CloudProjectPusher));
        // Each progress report from a transfer calls the callback with no arguments and drops the
        // reported int.
        var transferProgress = onTransferProgress is not null
            ? new Progress.DelegateProgress<int>(_ => onTransferProgress())
            : default;
        var transfer = new BlobTransfer(cloudManager, projectId, outbox, transferProgress);

        var manifest = pending.Manifest;
        // Keyed by SHA-256 with ordinal comparison. Later lookups by hash index this table
        // directly.
        var blobDescriptors = CreateBlobDescriptors(manifest);
        var warnings = new List<string>();
        var unrecoverableBlobs = new List<string>();
        var uploadedBlobCount = 0;
        long bytesUploaded = 0L;

        // Duplicates are removed first. Hashes that aren't in the current manifest are then
        // dropped, so only blobs this manifest references get checked.
        var blobsToConfirm = pending.UnconfirmedBlobs
            .Distinct(StringComparer.Ordinal)
            .Where(blobDescriptors.ContainsKey)
            .Select(sha256 => blobDescriptors[sha256])
            .ToList();

        if (blobsToConfirm.Count > 0)
        {
            // The check returns upload targets only for the blobs the service doesn't have yet.
            var checkResult = await cloudManager.CheckBlobsAsync(projectId, blobsToConfirm, cancellationToken).ConfigureAwait(false);

            // A missing blob whose bytes are no longer in the outbox can't be uploaded. The push
            // then ends before any upload or manifest PUT and returns a BlobsMissing result it
            // builds itself.
            var unrecoverableMissingBlobs = checkResult.MissingBlobs
                .Where(target => !outbox.Contains(target.Sha256))
                .Select(target => target.Sha256)
                .ToList();
            if (unrecoverableMissingBlobs.Count > 0)
            {
                warnings.Add("The cloud service needs blobs this device's outbox no longer has, so nothing was uploaded");
                return new PushResult(
                    new ManifestPutResult.BlobsMissing(unrecoverableMissingBlobs),
                    0,
                    0L,
                    null,
                    unrecoverableMissingBlobs,
                    warnings,
                    false);
            }

            if (checkResult.MissingBlobs.Count > 0)
            {
                await UploadMissingBlobsAsync(transfer, checkResult.MissingBlobs, blobDescriptors, cancellationToken).ConfigureAwait(false);
                uploadedBlobCount += checkResult.MissingBlobs.Count;
                // Bytes are the manifest lengths of the targets the check reported, summed by
                // hash.
                bytesUploaded += checkResult.MissingBlobs.Sum(target => blobDescriptors[target.Sha256].Length);
            }

        }

        // The PUT is conditional on the etag the pending save was based on. A conflict swaps in
        // the cloud's current etag.
        var etag = pending.BaseEtag;
        string? overwrittenEtag = null;
        var hasRetriedMissingBlobs = false;
        var hasRetriedConflict = false;

        ManifestPutResult manifestPutResult;
        var keepTrying = true;
        // Each flag allows one retry of its kind, so the loop makes at most three PUTs, for
        // example BlobsMissing, then re-upload, then Conflicted, then adopt the etag, then a final
        // result of any kind.
        do
        {
            manifestPutResult = await cloudManager.PutManifestAsync(projectId, etag, manifest, cancellationToken).ConfigureAwait(false);

            switch (manifestPutResult)
            {
                // A second BlobsMissing skips this case, reaches default, and is returned as the
                // result.
                case ManifestPutResult.BlobsMissing missing when !hasRetriedMissingBlobs:
                {
                    hasRetriedMissingBlobs = true;

                    var retry = await ReuploadMissingBlobsAsync(
                        logger,
                        transfer,
                        missing.Hashes,
                        blobDescriptors,
                        unrecoverableBlobs,
                        warnings,
                        cancellationToken).ConfigureAwait(false);
                    // Null means blobs were lost or there was nothing to re-upload. Either way the
                    // BlobsMissing result is returned unchanged.
                    if (retry is null)
                    {
                        keepTrying = false;
                        break;
                    }

                    uploadedBlobCount += retry.Value.Uploaded;
                    bytesUploaded += retry.Value.Bytes;
                    break;
                }
                // This case comes before the overwrite case, so a cloud manifest this build can't
                // read is never replaced, even on the first conflict. The pattern matches only
                // when CurrentManifest is non-null.
                case ManifestPutResult.Conflicted { CurrentManifest: { } currentManifest } when !CloudProjectFormat.IsUnderstood(currentManifest):
                {
                    warnings.Add("The cloud's version was saved by a newer version of Storyline, so this save wasn't sent over it");
                    return new PushResult(
                        manifestPutResult,
                        uploadedBlobCount,
                        bytesUploaded,
                        null,
                        unrecoverableBlobs,
                        warnings,
                        true);
                }
                // Any other conflict gets one overwrite attempt using the cloud's current etag. A
                // second conflict ends the loop through default.
                case ManifestPutResult.Conflicted conflicted when !hasRetriedConflict:
                {
                    hasRetriedConflict = true;
                    // Kept even if the retried PUT then fails, so the result shows which cloud
                    // version the push tried to replace.
                    overwrittenEtag = conflicted.CurrentEtag;
                    etag = conflicted.CurrentEtag;

                    logger.Information(
                        "Cloud project {ProjectId} changed since this device's base version {BaseEtag}; replacing version {CurrentEtag} with this save",
                        projectId,
                        pending.BaseEtag,
                        conflicted.CurrentEtag);
                    break;
                }
                // Success, or any result whose retry has already been used, ends the loop.
                default:
                    keepTrying = false;
                    break;
            }
        }
        while (keepTrying);

        // IsCloudFormatNewer takes its default of false on this path.
        return new PushResult(
            manifestPutResult,
            uploadedBlobCount,
            bytesUploaded,
            overwrittenEtag,
            unrecoverableBlobs,
            warnings);
    }

    /// <summary>
    /// Bundles what every upload needs: the service, project, outbox and progress sink.
    /// </summary>
    private sealed record BlobTransfer(
        ICloudManager CloudManager,
        string ProjectId,
        ProjectOutbox Outbox,
        IProgress<int> TransferProgress);

    /// <summary>
    /// TryAdd keeps the first entry for each hash. Parts with identical content therefore share one
    /// descriptor and one upload. If the structure bundle's hash matches a part, the part's entry
    /// and content type win over the zip type.
    /// </summary>
    private static Dictionary<string, BlobDescriptor> CreateBlobDescriptors(CloudProjectManifest manifest)
    {
        var descriptors = new Dictionary<string, BlobDescriptor>(StringComparer.Ordinal);
        foreach (var part in manifest.Parts)
        {
            descriptors.TryAdd(part.Sha256, new BlobDescriptor
            {
                Sha256 = part.Sha256,
                Length = part.Length,
                ContentType = string.IsNullOrEmpty(part.ContentType) ? DefaultBlobContentType : part.ContentType,
            });
        }

        if (manifest.StructureBundle is not null)
        {
            descriptors.TryAdd(manifest.StructureBundle.Sha256, new BlobDescriptor
            {
                Sha256 = manifest.StructureBundle.Sha256,
                Length = manifest.StructureBundle.Length,
                ContentType = StructureBundleContentType,
            });
        }

        return descriptors;
    }

    // One re-upload round for a manifest the service refused to save because some blobs are
    // missing. Only blobs still in the outbox can be re-uploaded. Returns the count and bytes
    // re-uploaded, or null when nothing can be re-uploaded (recording a warning if blobs are lost).
    private static async Task<(int Uploaded, long Bytes)?> ReuploadMissingBlobsAsync(
        ILogger logger,
        BlobTransfer transfer,
        IReadOnlyList<string> missingBlobs,
        IReadOnlyDictionary<string, BlobDescriptor> blobDescriptors,
        List<string> unrecoverableBlobs,
        List<string> warnings,
        CancellationToken cancellationToken)
    {
        // A hash can be recovered only if it is in the current manifest and its bytes are still in
        // the outbox. Anything else goes to the caller's unrecoverable list, which PushResult
        // reports.
        var blobsToCheck = new List<BlobDescriptor>();
        foreach (var hash in missingBlobs.Distinct(StringComparer.Ordinal))
        {
            if (blobDescriptors.TryGetValue(hash, out var descriptor) && transfer.Outbox.Contains(hash))
            {
                blobsToCheck.Add(descriptor);
            }
            else
            {
                unrecoverableBlobs.Add(hash);
            }
        }

        // A single lost blob stops the retry before any of the others are uploaded.
        if (unrecoverableBlobs.Count > 0)
        {
            warnings.Add("The cloud service is missing blobs this device no longer has, so the manifest wasn't saved");
            return null;
        }
        if (blobsToCheck.Count == 0)
        {
            // Nothing to re-upload - leave the original result alone.
            return null;
        }

        // The logged count covers only the recoverable blobs, after duplicates are removed.
        DatadogTelemetry.ForDatadog(logger).Warning(
            "Cloud project {ProjectId} manifest PUT reported {MissingBlobCount} missing blobs - re-uploading them and retrying once",
            transfer.ProjectId,
            blobsToCheck.Count);
        // Checking again gets fresh upload targets for the hashes the PUT named and skips any the
        // service now reports present.
        var checkResult = await transfer.CloudManager.CheckBlobsAsync(transfer.ProjectId, blobsToCheck, cancellationToken).ConfigureAwait(false);

        await UploadMissingBlobsAsync(transfer, checkResult.MissingBlobs, blobDescriptors, cancellationToken).ConfigureAwait(false);
        // The returned count and bytes cover the targets this check reported, using manifest
        // lengths.
        return (checkResult.MissingBlobs.Count, checkResult.MissingBlobs.Sum(target => blobDescriptors[target.Sha256].Length));
    }

    private static Task UploadMissingBlobsAsync(
        BlobTransfer transfer,
        IReadOnlyList<BlobUploadTarget> missingBlobs,
        IReadOnlyDictionary<string, BlobDescriptor> blobDescriptors,
        CancellationToken cancellationToken)
    {
        // Each target is handed to UploadOneBlobAsync with its descriptor looked up by hash.
        return CloudBlobTransfer.RunBoundedAsync(
            missingBlobs,
            target => UploadOneBlobAsync(transfer, target, blobDescriptors[target.Sha256], cancellationToken),
            cancellationToken);
    }

    private static async Task UploadOneBlobAsync(
        BlobTransfer transfer,
        BlobUploadTarget target,
        BlobDescriptor descriptor,
        CancellationToken cancellationToken)
    {
        var cloudManager = transfer.CloudManager;
        var projectId = transfer.ProjectId;
        // Both single and multipart uploads read their byte ranges from this staged outbox file.
        var blobPath = transfer.Outbox.GetBlobPath(target.Sha256);

        // A PutObject target whose URL is about to expire is refreshed via the check endpoint
        // (the refresh may report the blob committed already).
        if (target.Kind == BlobUploadKind.Single && CloudBlobTransfer.IsNearExpiry(target.ExpiresAt))
        {
            var refresh = await cloudManager
                .CheckBlobsAsync(projectId, new[] { descriptor }, cancellationToken)
                .ConfigureAwait(false);
            if (refresh.MissingBlobs.Count == 0)
            {
                // Committed already.
                return;
            }

            // Only this one descriptor was checked, so its target is the first entry. The switch
            // below reads the fresh target's Kind.
            target = refresh.MissingBlobs[0];
        }

        switch (target.Kind)
        {
            case BlobUploadKind.Single:
            {
                // A single upload sends the whole file from offset 0 with the target's headers. It
                // then commits with no upload id and no part list.
                await cloudManager
                    .UploadBlobAsync(target.Url!, target.Headers!, blobPath, 0L, descriptor.Length, transfer.TransferProgress, cancellationToken)
                    .ConfigureAwait(false);
                await cloudManager
                    .CommitBlobAsync(projectId, target.Sha256, null, null, descriptor.Length, cancellationToken)
                    .ConfigureAwait(false);
                break;
            }
            case BlobUploadKind.Multipart:
            {
                // The part etags, in part order, go to the commit together with the upload id.
                var uploadedParts = await UploadMultipartAsync(transfer, target, blobPath, descriptor.Length, cancellationToken).ConfigureAwait(false);
                await cloudManager
                    .CommitBlobAsync(projectId, target.Sha256, target.UploadId, uploadedParts, descriptor.Length, cancellationToken)
                    .ConfigureAwait(false);
                break;
            }
            default:
                // The unknown kind is attached to the exception's Data.
                throw new NotSupportedException("Unsupported blob upload kind.")
                {
                    Data = { ["Kind"] = target.Kind },
                };
        }
    }

    // Part URLs are time-limited and issued in pages, so they're fetched in order as the upload
    // needs them — a page is re-fetched when the needed URL is missing or about to expire.
    private static async Task<IReadOnlyList<BlobUploadedPart>> UploadMultipartAsync(
        BlobTransfer transfer,
        BlobUploadTarget target,
        string blobPath,
        long totalLength,
        CancellationToken cancellationToken)
    {
        var cloudManager = transfer.CloudManager;
        var projectId = transfer.ProjectId;

        // The plan must give exactly enough parts. For length 25 and part size 10 it needs 3
        // parts: 3×10=30 ≥ 25 and 2×10=20 < 25. Two parts fail the coverage test, and four parts
        // fail the last test because 30 ≥ 25.
        if (target.PartSize <= 0
            || target.PartCount <= 0
            || target.PartCount * target.PartSize < totalLength
            || (target.PartCount - 1) * target.PartSize >= totalLength)
        {
            throw new InvalidOperationException("The multipart upload plan doesn't cover the blob's length.")
            {
                Data =
                {
                    ["Sha256"] = target.Sha256,
                    ["Length"] = totalLength,
                    ["PartSize"] = target.PartSize,
                    ["PartCount"] = target.PartCount,
                },
            };
        }

        // Seeded from the target's URLs and their shared expiry. Each fetched page replaces the
        // whole map and the expiry.
        var partUrls = target.PartUrls.ToDictionary(partUrl => partUrl.PartNumber, partUrl => partUrl.Url);
        var partUrlsExpireAt = target.ExpiresAt;
        var uploadedParts = new List<BlobUploadedPart>(target.PartCount);

        for (var partNumber = 1; partNumber <= target.PartCount; partNumber++)
        {
            // Cancellation is checked between parts, so a part already started is allowed to
            // finish.
            cancellationToken.ThrowIfCancellationRequested();

            // A fetch passes the part number needed now. A near expiry forces a refetch even when
            // the URL is already present.
            if (!partUrls.TryGetValue(partNumber, out var partUrl) || CloudBlobTransfer.IsNearExpiry(partUrlsExpireAt))
            {
                var page = await cloudManager
                    .GetPartUrlsAsync(projectId, target.Sha256, target.UploadId!, partNumber, cancellationToken)
                    .ConfigureAwait(false);
                partUrls = page.PartUrls.ToDictionary(pagePartUrl => pagePartUrl.PartNumber, pagePartUrl => pagePartUrl.Url);
                partUrlsExpireAt = page.ExpiresAt;

                // A page without the needed part fails the upload instead of fetching again.
                if (!partUrls.TryGetValue(partNumber, out partUrl!))
                {
                    throw new InvalidOperationException("The cloud service returned no URL for a multipart part.")
                    {
                        Data =
                        {
                            ["Sha256"] = target.Sha256,
                            ["PartNumber"] = partNumber,
                        },
                    };
                }
            }

            // Part numbers start at 1. With part size 10 and length 25, part 3 starts at offset 20
            // and sends min(10, 5) = 5 bytes.
            var offset = (partNumber - 1) * target.PartSize;
            var length = Math.Min(target.PartSize, totalLength - offset);
            var etag = await cloudManager
                .UploadBlobAsync(partUrl, NoHeaders, blobPath, offset, length, transfer.TransferProgress, cancellationToken)
                .ConfigureAwait(false);
            // Each part's returned etag is kept with its number for the commit.
            uploadedParts.Add(new BlobUploadedPart { PartNumber = partNumber, Etag = etag });
        }

        return uploadedParts;
    }
}
