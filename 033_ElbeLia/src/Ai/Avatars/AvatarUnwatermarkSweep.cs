/*
 * Removes watermarks from AI avatar video assets in a project by asking the asset library for
 * clean renditions and swapping them in. FindWatermarkedAssets picks the in-use video assets whose
 * generation data is marked watermarked, and RunAsync processes them in parallel under a shared
 * semaphore. For each asset, ProcessAssetSafelyAsync calls UnwatermarkAssetAsync, which asks the
 * library, may retry once, then downloads, verifies the checksum and replaces the asset on the
 * main thread. Each step returns a disposition of Proceed, Transient or Permanent, and RunAsync
 * reduces the per-asset kinds to a single result. One lazily created HTTP client is shared by
 * every download and is released in Dispose.
 */
using System.Linq;
using System.Collections.Concurrent;

using Zaldaren.Analytics;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Doubles.IO;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Net.Http;
using ElbeLia.AI.Analytics;
using ElbeLia.Ai.Unwatermark;
using ElbeLia.Commands;
using static ElbeLia.Story;
using Zaldaren.ThreeSixty.Model.AssetUnwatermark;
using Zaldaren.Timeline;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Video.Design;
using Zaldaren.Wpf.ViewModel;

using Microsoft.VisualStudio.Threading;

using Serilog;

using StreamJsonRpc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Ai.Avatars;

internal sealed class AvatarUnwatermarkSweep : IDisposable {

    /// <summary>
    /// Caps how many assets are fetched and replaced at once: with 5 assets, 3 run and 2 wait for a
    /// free slot.
    /// </summary>
    private const int MaxConcurrentAssets = 3;

    private readonly JoinableTaskFactory jtf;
    private readonly IAssetLibraryUnwatermark assetLibraryUnwatermark;
    private readonly IPathHelper pathHelper;
    private readonly IFileSystem fileSystem;
    private readonly AiAnalyticsHelper aiAnalyticsHelper;
    private readonly IErrorReporter errorReporter;
    private readonly ILogger logger;
    /// <summary>
    /// Created only on the first download, so a sweep that never downloads builds no client.
    /// </summary>
    private readonly Lazy<IHttpClientWrapper> sharedHttpClient;

    public AvatarUnwatermarkSweep(
        JoinableTaskFactory joinableTaskFactory,
        IAssetLibraryUnwatermark assetLibraryUnwatermark,
        IPathHelper pathHelper,
        IFileSystem fileSystem,
        IHttpClientFactory httpClientFactory,
        IProxyProvider proxyProvider,
        AiAnalyticsHelper aiAnalyticsHelper,
        IErrorReporter errorReporter,
        ILogger logger) {

        jtf = joinableTaskFactory;
        this.assetLibraryUnwatermark = assetLibraryUnwatermark;
        this.pathHelper = pathHelper;
        this.fileSystem = fileSystem;
        this.aiAnalyticsHelper = aiAnalyticsHelper;
        this.errorReporter = errorReporter;
        // Tags every log entry from this sweep with the class as its source context.
        this.logger = logger.ForContext<AvatarUnwatermarkSweep>();

        // One HTTP client reused across every concurrently-dispatched asset.
        sharedHttpClient = new Lazy<IHttpClientWrapper>(() => httpClientFactory.Create(proxyProvider));
    }

    public void Dispose() {
        // Checking IsValueCreated avoids building a client just to dispose it.
        if (sharedHttpClient.IsValueCreated) {
            sharedHttpClient.Value.Dispose();
        }
    }

    /// <summary>
    /// Returns Proceed for a null or empty list; otherwise returns the highest per-asset kind by
    /// the enum's numeric order. Cancellation is rethrown by ProcessAssetSafelyAsync and so ends
    /// the whole sweep.
    /// </summary>
    internal async Task<UnwatermarkDispositionKind> RunAsync(
        IProject project,
        IReadOnlyList<WatermarkedAvatarAsset> assets,
        CancellationToken cancellationToken,
        bool suppressAnalytics = false) {

        if (assets is not { Count: > 0 }) {
            return UnwatermarkDispositionKind.Proceed;
        }

        logger.Information("Starting watermark removal for {WatermarkedAssetCount} AI Avatar assets", assets.Count);

        // One id ties the start event to every per-asset outcome event, so analytics can group
        // them per sweep.
        Guid sweepId = Guid.NewGuid();
        if (!suppressAnalytics) {
            aiAnalyticsHelper.TrackAvatarEvent(
                "AI Avatar Watermark Sweep",
                Zaldaren.Analytics.AnalyticsHelper.EmptyProperties.SetItem("watermark_asset_count", assets.Count),
                projectFeature: "avatar:edit",
                analyticsSweepId: sweepId);
        }

        // Limits parallelism to MaxConcurrentAssets at a time while still allowing the
        // remaining downloads/replacements to proceed as slots free up.
        using SemaphoreSlim concurrencyLimit = new(MaxConcurrentAssets, MaxConcurrentAssets);

        // ToList starts every asset task at once, and each then waits on the semaphore, so at most
        // MaxConcurrentAssets do work at the same time.
        UnwatermarkDispositionKind[] dispositions = await Task.WhenAll(assets.Select(asset => ProcessAssetSafelyAsync(
            project,
            asset,
            concurrencyLimit,
            suppressAnalytics ? null : sweepId,
            cancellationToken))
                .ToList()).ConfigureAwait(false);

        return dispositions.Max();
    }

    /// <summary>
    /// Turns any failure of one asset into a disposition, so a single bad asset cannot fault the
    /// Task.WhenAll in RunAsync; only cancellation escapes.
    /// </summary>
    private async Task<UnwatermarkDispositionKind> ProcessAssetSafelyAsync(
        IProject project,
        WatermarkedAvatarAsset asset,
        SemaphoreSlim concurrencyLimit,
        Guid? analyticsSweepId,
        CancellationToken cancellationToken) {

        // Waits before the try, so a wait cancelled before a slot is gained never reaches the
        // finally and never releases a slot it does not hold.
        await concurrencyLimit.WaitAsync(cancellationToken).ConfigureAwait(false);
        try {
            UnwatermarkDisposition disposition = await UnwatermarkAssetAsync(project, asset, cancellationToken)
                .ConfigureAwait(false);

            // A null sweep id means analytics are suppressed, and in that case permanent failures
            // are not sent to the error reporter either.
            if (analyticsSweepId.HasValue) {
                TrackOutcome(analyticsSweepId.Value, disposition.Kind, disposition.Reason);

                if (disposition.Kind == UnwatermarkDispositionKind.Permanent) {
                    ReportPermanentFailure(asset, disposition.Reason);
                }
            }

            if (disposition.Kind == UnwatermarkDispositionKind.Transient) {
                logger.Information(
                    "Watermark removal for avatar asset {AssetGuid} failed transiently ({Reason})",
                    asset.Asset.Guid,
                    disposition.Reason);
            }

            return disposition.Kind;
        } catch (OperationCanceledException) {
            throw;
        } catch (Exception ex) {
            // The error is logged whether or not analytics are suppressed; reporting and tracking
            // below happen only when a sweep id is present.
            logger.Error(ex, "Unexpected failure removing the watermark from avatar asset {AssetGuid}", asset.Asset.Guid);

            if (analyticsSweepId.HasValue) {
                // A RemoteInvocationException is raised on the remote side; only failures
                // raised in this process are reported from here.
                if (ex is not RemoteInvocationException) {
                    errorReporter.SendSilentlyAsync(ex).Forget();
                }
                // Unexpected exceptions are counted as transient, so the caller sees them as
                // retryable rather than final.
                TrackOutcome(analyticsSweepId.Value, UnwatermarkDispositionKind.Transient, "unexpected");
            }
            return UnwatermarkDispositionKind.Transient;
        } finally {
            // Releasing in finally frees the slot on success, failure and cancellation alike, so
            // waiting assets can continue.
            concurrencyLimit.Release();
        }
    }

    /// <summary>
    /// Asks the library for a clean rendition; only a Proceed result goes on to download and
    /// replace, and any other disposition is returned as it is.
    /// </summary>
    private async Task<UnwatermarkDisposition> UnwatermarkAssetAsync(
        IProject project,
        WatermarkedAvatarAsset asset,
        CancellationToken cancellationToken) {

        AssetUnwatermarkResult result = await assetLibraryUnwatermark.UnwatermarkAssetAsync(
            asset.AssetId,
            cancellationToken).ConfigureAwait(false);

        UnwatermarkDisposition disposition = UnwatermarkOutcomeMapper.Map(result);

        // Retries at most once, and only when the server names a wait within MaxRetryAfter: a 10 s
        // wait is slept and asked again, while a 45 s wait returns Transient at once.
        if (disposition?.Kind == UnwatermarkDispositionKind.Transient && disposition.RetryAfter is { } retryAfter
                && retryAfter <= MaxRetryAfter) {

            // Re-asks once for the unwatermarked rendition, only when the server
            // named a wait no longer than MaxRetryAfter.
            await Task.Delay(retryAfter, cancellationToken).ConfigureAwait(false);
            result = await assetLibraryUnwatermark.UnwatermarkAssetAsync(
                asset.AssetId,
                cancellationToken).ConfigureAwait(false);
            disposition = UnwatermarkOutcomeMapper.Map(result);
        }

        if (disposition.Kind != UnwatermarkDispositionKind.Proceed) {
            return disposition;
        }

        return await DownloadAndReplaceAsync(project, asset, result.Rendition, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Downloads to a temp .mp4 file, verifies it, then swaps the project asset on the main thread;
    /// a failed download or replacement is Transient, while a checksum problem is returned as
    /// ValidateDownloadedRendition chose it.
    /// </summary>
    private async Task<UnwatermarkDisposition> DownloadAndReplaceAsync(
        IProject project,
        WatermarkedAvatarAsset asset,
        AssetUnwatermarkRendition rendition,
        CancellationToken cancellationToken) {

        using TempFileReference tempFile = TempFileReference.ForLater(pathHelper.GetTempFileName(".mp4"));

        if (!await TryDownloadRenditionAsync(rendition.Url, tempFile.Path, cancellationToken).ConfigureAwait(false)) {
            return new UnwatermarkDisposition(
                UnwatermarkDispositionKind.Transient,
                Reason: "download failed");
        }

        // Checks for cancellation once more before reading and hashing the downloaded file.
        cancellationToken.ThrowIfCancellationRequested();

        UnwatermarkDisposition validation = ValidateDownloadedRendition(asset, rendition, tempFile.Path);
        if (validation.Kind != UnwatermarkDispositionKind.Proceed) {
            return validation;
        }

        // Project assets are changed only on the main thread, so the call switches there after the
        // background download and check.
        await jtf.SwitchToMainThreadAsync(cancellationToken);

        IMutableVideoAsset newAsset;
        // Undo registration is switched off while the replacement is made, so it is not recorded
        // as an undo step; with no UndoManager the using statement receives null and does nothing.
        using (project.UndoManager?.DisableUndoRegistration()) {
            newAsset = CreateReplacementAsset(project, asset, tempFile.Path);
            if (newAsset is null) {
                return new UnwatermarkDisposition(UnwatermarkDispositionKind.Transient, Reason: "replacement failed");
            }

            // The new asset takes the old one's place in the project, and the old one is then
            // hidden so it drops out of view once nothing uses it.
            project.ReplaceAsset(new ReplacementAssetInfo((IAsset)asset.Asset, (IAsset)newAsset));
            asset.Asset.IsHiddenIfNotUsed = true;
        }

        project.MakeDirty(false);
        logger.Information(
            "Replaced watermarked avatar asset {OldAssetGuid} with clean asset {NewAssetGuid}",
            asset.Asset.Guid,
            newAsset.Guid);

        return new UnwatermarkDisposition(UnwatermarkDispositionKind.Proceed, Reason: "removed");
    }

    /// <summary>
    /// Checks run in order: file present, checksum readable, expected checksum present, checksums
    /// equal. A missing file or a read error is Transient, while a missing or mismatched expected
    /// checksum is Permanent.
    /// </summary>
    private UnwatermarkDisposition ValidateDownloadedRendition(
        WatermarkedAvatarAsset asset,
        AssetUnwatermarkRendition rendition,
        string filePath) {

        if (!fileSystem.FileExists(filePath)) {
            return new UnwatermarkDisposition(UnwatermarkDispositionKind.Transient, Reason: "missing file");
        }

        string actualChecksum;
        try {
            using Stream fileStream = fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            actualChecksum = FileChecksumCalculator.GetChecksum(fileStream);
        } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) {
            logger.Warning(ex, "Failed to validate the unwatermarked rendition for video asset {AssetGuid}", asset.Asset.Guid);
            return new UnwatermarkDisposition(UnwatermarkDispositionKind.Transient, Reason: "validation failed");
        }

        if (string.IsNullOrEmpty(rendition.Checksum)) {
            logger.Warning(
                "Unwatermarked video asset {AssetGuid} was missing a rendition checksum",
                asset.Asset.Guid);
            return new UnwatermarkDisposition(UnwatermarkDispositionKind.Permanent, Reason: "missing checksum");
        }

        // Case is ignored, so upper-case and lower-case hex strings of the same checksum match.
        if (!string.Equals(rendition.Checksum, actualChecksum, StringComparison.OrdinalIgnoreCase)) {
            logger.Warning(
                "Unwatermarked video asset {AssetGuid} failed checksum verification",
                asset.Asset.Guid);
            return new UnwatermarkDisposition(UnwatermarkDispositionKind.Permanent, Reason: "checksum mismatch");
        }

        return new UnwatermarkDisposition(UnwatermarkDispositionKind.Proceed, Reason: "validated");
    }

    /// <summary>
    /// Imports the downloaded file as a new video asset that copies the old asset's properties;
    /// returns null when the project has no asset collection or the created asset is not mutable.
    /// </summary>
    private static IMutableVideoAsset CreateReplacementAsset(
        IProject project,
        WatermarkedAvatarAsset asset,
        string filePath) {

        VideoImportAsset importAsset = new() {
            AssetType = AssetType.Video,
            CompressedOnInsert = asset.Asset.CompressedOnInsert,
            EncodingPackage = (IEncodingPackage)asset.Asset.EncodingPackage?.DeepClone(),
            InputFilePath = filePath,
            OutputFilePath = filePath
        };

        if (project.Assets?.CreateVideoAsset(importAsset, insertedAsset => insertedAsset.CopyPropertiesFrom((IAsset)asset.Asset))
                is not IMutableVideoAsset newAsset) {
            return null;
        }

        // Stores the source asset id with a watermark state of false in the new generation data,
        // so FindWatermarkedAssets should not pick up the clean copy again.
        newAsset.GenerationData = AiAvatarGenerationData.WithWatermarkState(
            newAsset.GenerationData,
            asset.AssetId,
            false);

        // The copied properties may carry over hidden or deleted flags, so both are reset to keep
        // the clean asset visible.
        newAsset.IsHiddenIfNotUsed = false;
        newAsset.IsDeleted = false;

        return newAsset;
    }

    /// <summary>
    /// Returns false for a location that is not an absolute http or https URL, for an empty body,
    /// or for a write failure; other exceptions, including cancellation, reach the caller.
    /// </summary>
    private async Task<bool> TryDownloadRenditionAsync(string renditionUrl, string targetFilePath, CancellationToken cancellationToken) {
        if (!Uri.TryCreate(renditionUrl, UriKind.Absolute, out Uri uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) {

            logger.Error("Unwatermarked rendition location is not an HTTP URL");
            return false;
        }

        try {
            // The whole rendition is buffered in memory before it is written to the temp file.
            byte[] bytes = await sharedHttpClient.Value
                .DownloadDataAsync(uri, cancellationToken)
                .ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();

            if (bytes is not { Length: > 0 }) {
                logger.Error("Downloading the unwatermarked rendition returned no data");
                return false;
            }

            using Stream fileStream = fileSystem.FileCreate(targetFilePath);
            await fileStream.WriteAsync(bytes, cancellationToken).ConfigureAwait(false);
            await fileStream.FlushAsync(cancellationToken).ConfigureAwait(false);
            return true;
        } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) {
            logger.Error(ex, "Failed to write the unwatermarked rendition to disk");
            return false;
        }
    }

    /// <summary>
    /// Sends a silent report with the asset guid and reason attached to the exception data; the
    /// caller does not wait for it to finish.
    /// </summary>
    private void ReportPermanentFailure(WatermarkedAvatarAsset asset, string reason) {
        UnwatermarkException exception = new("AI Avatar watermark removal failed permanently.");
        exception.Data["AssetGuid"] = asset.Asset.Guid;
        exception.Data["Reason"] = reason;

        errorReporter.SendSilentlyAsync(exception).Forget();
    }

    private void TrackOutcome(Guid sweepId, UnwatermarkDispositionKind kind, string reason) {
        // Values outside the three known kinds are recorded as "unknown".
        string outcome = kind switch {
            UnwatermarkDispositionKind.Proceed => "removed",
            UnwatermarkDispositionKind.Transient => "transient",
            UnwatermarkDispositionKind.Permanent => "permanent",
            _ => "unknown"
        };
        aiAnalyticsHelper.TrackAvatarEvent(
            "AI Avatar Watermark Removed",
            Zaldaren.Analytics.AnalyticsHelper.EmptyProperties
                .SetItem("watermark_removal_outcome", outcome)
                .SetItem("watermark_removal_reason", reason),
            projectFeature: "avatar:edit",
            analyticsSweepId: sweepId);
    }

    /// <summary>
    /// Returns an empty list for a null project or one without assets, and otherwise returns a new
    /// list the caller may keep.
    /// </summary>
    internal static IReadOnlyList<WatermarkedAvatarAsset> FindWatermarkedAssets(IProject project) {
        if (project?.Assets == null) {
            return [];
        }

        List<WatermarkedAvatarAsset> candidates = [];

        // An asset counts as in use if it is not hidden when unused, or if anything consumes it.
        bool IsInUse(IMutableVideoAsset asset)
            => !asset.IsHiddenIfNotUsed || asset.Consumers?.Any() == true;

        candidates.AddRange(project.Assets
            .OfType<IMutableVideoAsset>()
            .Where(IsInUse)
            .Select(asset => new WatermarkedAvatarAsset(asset, GetUnwatermarkableAssetId(asset)))
            .Where(candidate => candidate.AssetId is not null));
        return [.. candidates];
    }

    /// <summary>
    /// Returns null unless the generation data is avatar data marked watermarked with a non-empty
    /// asset id; the null result filters the asset out above.
    /// </summary>
    private static string GetUnwatermarkableAssetId(IMutableVideoAsset asset) {
        if (asset.GenerationData is AiAvatarGenerationData { IsWatermarked: true } generationData
                && !string.IsNullOrEmpty(generationData.AssetId)) {
            return generationData.AssetId;
        }

        return null;
    }

    /// <summary>
    /// Upper limit on a server-named retry wait that UnwatermarkAssetAsync will sleep through
    /// before asking once more.
    /// </summary>
    private static readonly TimeSpan MaxRetryAfter = TimeSpan.FromSeconds(30);
}

/// <summary>
/// A project video asset paired with the identifier used to request its
/// unwatermarked rendition from the asset library.
/// </summary>
internal sealed record WatermarkedAvatarAsset(IMutableVideoAsset Asset, string AssetId);
