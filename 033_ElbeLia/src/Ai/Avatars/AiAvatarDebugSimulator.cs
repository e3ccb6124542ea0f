/*
 * Simulates an AI avatar generation locally, using embedded resources instead of a remote service.
 * StartGeneration hands SimulateAsync to the generator manager as the body of a debug job.
 * SimulateAsync waits, then applies an embedded poster on the main thread and stamps prefixed
 * debug ids. It waits again and either returns the forced failure, or copies an embedded video to
 * a temp file, makes it unique per job and assigns it to the linked shapes. Asset GUIDs from
 * successful runs go into a static dictionary shared by every instance, while
 * SimulateUnresumableResume builds a poster-only shape and hands it to ResumePolling.
 */
namespace ElbeLia.Ai.Avatars;

using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.BackgroundJobs;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Microsoft.VisualStudio.Threading;
using Serilog;

/// <summary>
/// Drives the debug-only AI Avatar pipeline. Applies the poster, stamps matching <c>debug-{jobId}</c>
/// JobId / GenerationRequestId values, waits, then applies the embedded video (or reports a forced failure).
/// </summary>
internal sealed class AiAvatarDebugSimulator
{
    /// <summary>
    /// Delays are chained: a forced failure finishes about 2 + 1 = 3 seconds after start, a success
    /// about 2 + 10 = 12 seconds plus the time to copy and assign the video.
    /// </summary>
    private static readonly TimeSpan PosterLoadDelay = TimeSpan.FromSeconds(2);
    private static readonly TimeSpan SuccessDelay = TimeSpan.FromSeconds(10);
    private static readonly TimeSpan FailureDelay = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Prepended to the job GUID's default string form to build both stamped ids, so a simulated
    /// job's ids always start with this prefix.
    /// </summary>
    internal const string DebugIdPrefix = "debug-";
    /// <summary>
    /// Used as a set: the value is always true, and TryAdd leaves an existing GUID unchanged, so a
    /// repeated asset is recorded once.
    /// </summary>
    internal static readonly ConcurrentDictionary<Guid, bool> SimulatedAssetGuids = new();

    /// <summary>
    /// Written after the copied video and followed by the 16 bytes of the job GUID, so 8 + 16 = 24
    /// bytes are appended per copy.
    /// </summary>
    private static readonly byte[] VideoAssetDiscriminatorBoxHeader =
    [
        0x00, 0x00, 0x00, 0x18, 0x66, 0x72, 0x65, 0x65, // "free" box header, size 24 (header + job GUID)
    ];

    private readonly IAiAvatarGeneratorManager generatorManager;
    private readonly IAiAvatarShapeHandler shapeHandler;
    /// <summary>
    /// Used only to switch onto the main thread before applying the poster.
    /// </summary>
    private readonly JoinableTaskFactory jtf;
    private readonly IPathHelper pathHelper;
    private readonly IFileSystem fileSystem;
    private readonly ILogger logger;

    public AiAvatarDebugSimulator(
        IAiAvatarGeneratorManager generatorManager,
        IAiAvatarShapeHandler shapeHandler,
        JoinableTaskFactory joinableTaskFactory,
        IPathHelper pathHelper,
        IFileSystem fileSystem,
        ILogger logger)
    {
        this.generatorManager = generatorManager;
        this.shapeHandler = shapeHandler;
        this.jtf = joinableTaskFactory;
        this.pathHelper = pathHelper;
        this.fileSystem = fileSystem;
        this.logger = logger;
    }

    /// <summary>
    /// Fires a debug generation. Failure is either forced via <paramref name="forcedFailure"/> or derived
    /// from the outcome of applying the embedded video.
    /// </summary>
    public void StartGeneration(
        AiAvatarConfig pending,
        AvatarSimulationLanguage language,
        IAiAvatarShape? existingAvatarShape,
        Video? videoToReplace = null,
        AiAvatarFailureKind? forcedFailure = null)
    {
        // The job is fire-and-forget, so null input is rejected here, before any detached work
        // starts.
        ArgumentNullException.ThrowIfNull(pending);
        ArgumentNullException.ThrowIfNull(language);

        // The manager supplies the job id, generator data and token; the lambda adds the captured
        // language and forced failure. Forget discards the returned task, so this method does not
        // wait for the simulation.
        generatorManager.RunDebugJobAsync(
            pending,
            (jobId, genData, token) => this.SimulateAsync(jobId, genData, language, forcedFailure, token),
            existingAvatarShape,
            videoToReplace).Forget();
    }

    /// <summary>
    /// Debug surrogate for an unresumable abandoned job. Creates a placeholder shape with a poster but never
    /// stamps a job id, then drives <see cref="IAiAvatarGeneratorManager.ResumePolling"/> on it.
    /// </summary>
    public void SimulateUnresumableResume(AiAvatarConfig pending)
    {
        ArgumentNullException.ThrowIfNull(pending);
        // Returns silently when the feature is unavailable, without creating a shape.
        if (!Features.AiAvatarsAvailable.IsAvailable())
        {
            return;
        }

        var jobId = Guid.NewGuid();
        var genData = new GeneratorData();

        // Bails out both when preparation reports failure and when it reports success but leaves
        // no shape.
        if (!this.shapeHandler.PrepareAvatarShape(jobId, pending, genData) || genData.AvatarShape == null)
        {
            this.logger.Warning("Cannot simulate unresumable resume: shape creation failed for job {JobId}", jobId);
            return;
        }

        // This path always uses the English resources.
        var language = AvatarSimulationLanguage.English;
        // The poster stays undisposed until ResumePolling returns, and a missing poster still lets
        // polling resume.
        using (var poster = LoadPosterImage(language.PosterResourceName))
        {
            if (poster != null)
            {
                this.shapeHandler.ApplyPoster(jobId, genData.TargetLanguage, genData.AvatarShape!, poster);
            }

            this.generatorManager.ResumePolling(genData.AvatarShape!, genData.TargetLanguage, isRecentlyCreated: true);
        }
    }

    private async Task<(BackgroundJobStatus Status, AiAvatarFailureKind FailureKind)> SimulateAsync(
        Guid jobId,
        GeneratorData genData,
        AvatarSimulationLanguage language,
        AiAvatarFailureKind? forcedFailure,
        CancellationToken cancellationToken)
    {
        // An already-cancelled token throws here instead of after the first delay.
        cancellationToken.ThrowIfCancellationRequested();
        await Task.Delay(PosterLoadDelay, cancellationToken).ConfigureAwait(true);

        // The poster bitmap is released even if the main-thread apply throws or is cancelled.
        using (var bitmap = LoadPosterImage(language.PosterResourceName))
        {
            if (bitmap == null)
            {
                this.logger.Warning(
                    "Debug poster resource {ResourceName} not found for job {JobId}",
                    language.PosterResourceName,
                    jobId);
            }
            else
            {
                // Cancellation while switching throws out of the using block, so the bitmap is
                // still disposed.
                await this.jtf.SwitchToMainThreadAsync(cancellationToken);
                this.shapeHandler.ApplyPoster(jobId, genData.TargetLanguage, genData.AvatarShape!, bitmap);
            }
        }

        // The ids are stamped even when the poster resource was missing.
        var debugId = $"{DebugIdPrefix}{jobId}";
        this.shapeHandler.StampAiConnectJobId(jobId, genData.TargetLanguage, debugId);
        this.shapeHandler.StampGenerationRequestId(jobId, genData.TargetLanguage, debugId);

        // Credit is marked only when the whole shape-to-project-file chain is present and the file
        // is not disposed.
        var ownerFile = genData.AvatarShape?.Slide?.Project?.ProjectFile;
        if (ownerFile != null && !ownerFile.IsDisposed)
        {
            ownerFile.MarkAiAvatarCreditUsed();
        }

        // A forced failure takes the short delay and skips the video entirely.
        await Task.Delay(forcedFailure is null ? SuccessDelay : FailureDelay, cancellationToken).ConfigureAwait(true);

        if (forcedFailure is not null)
        {
            return (BackgroundJobStatus.Failed, forcedFailure.Value);
        }

        // Converts the DownloadVideoResult from the video step into the status and failure kind
        // the job returns.
        return AiAvatarFailureHelper.ToJobOutcome(
            await this.ApplyLocalVideoAssetAsync(jobId, genData, language.VideoResourceName, cancellationToken).ConfigureAwait(true));
    }

    private async Task<DownloadVideoResult> ApplyLocalVideoAssetAsync(
        Guid jobId,
        GeneratorData generatorData,
        string videoResourceName,
        CancellationToken cancellationToken)
    {
        // Work on a temp copy of the embedded video so the shipped resource stays untouched.
        using var tempFile = TempFileReference.ForLater(this.pathHelper.GetTempFileName(".mp4"));
        // Cancellation is checked before extraction and again before assignment, but not after
        // assignment starts.
        cancellationToken.ThrowIfCancellationRequested();
        // A missing resource is reported as DownloadFailed; the using declaration still disposes
        // the temp file reference.
        if (!this.TryExtractEmbeddedVideo(jobId, tempFile.Path, videoResourceName))
        {
            this.logger.Warning(
                "Debug video resource {ResourceName} not found for job {JobId}",
                videoResourceName,
                jobId);
            return DownloadVideoResult.DownloadFailed;
        }

        cancellationToken.ThrowIfCancellationRequested();

        // Captured before the video is assigned to the linked shapes.
        var linkedShape = this.shapeHandler.FindNavigableShape(jobId, generatorData.TargetLanguage);

        // The same temp path is passed for both path arguments.
        var result = await this.shapeHandler.AssignVideoAssetToLinkedShapesAsync(jobId, generatorData, tempFile.Path, tempFile.Path).ConfigureAwait(true);

        // Only a successful assignment records the asset GUID.
        if (result == DownloadVideoResult.Success)
        {
            MarkLinkedAsset(linkedShape, generatorData);
        }

        return result;
    }

    private static void MarkLinkedAsset(IAiAvatarShape? linkedShape, GeneratorData generatorData)
    {
        // A null shape or any other shape type is ignored.
        if (linkedShape is not AiAvatarVideo avatarVideo)
        {
            return;
        }

        var asset = avatarVideo.GetAssetForLanguage(generatorData.TargetLanguage);
        // Assets without a language entry, or with an empty GUID, are not recorded.
        if (asset == null || asset.Guid == Guid.Empty)
        {
            return;
        }

        SimulatedAssetGuids.TryAdd(asset.Guid, true);
    }

    private static Bitmap? LoadPosterImage(string posterResourceName)
    {
        // The type scopes the resource name to its namespace; a missing resource yields a null
        // stream.
        using var stream = typeof(AiAvatarDebugSimulator).Assembly.GetManifestResourceStream(typeof(AiAvatarDebugSimulator), posterResourceName);
        if (stream == null)
        {
            return null;
        }

        // GDI+ images from a stream need the stream to stay open, so a separate Bitmap is copied
        // out before both are disposed on return.
        using var image = Image.FromStream(stream);
        return new Bitmap(image);
    }

    private bool TryExtractEmbeddedVideo(Guid jobId, string destinationPath, string videoResourceName)
    {
        // When the resource is missing, this warning is logged and the caller then logs its own
        // warning too.
        using var source = typeof(AiAvatarDebugSimulator).Assembly.GetManifestResourceStream(typeof(AiAvatarDebugSimulator), videoResourceName);
        if (source == null)
        {
            this.logger.Warning("Embedded resource not found: {ResourceName}", videoResourceName);
            return false;
        }

        // The destination stream is disposed on return, after the flush below.
        using var dest = this.fileSystem.FileCreate(destinationPath);
        source.CopyTo(dest);

        // Append one top-level free box carrying the job GUID so the copy's bytes differ from the
        // embedded resource without re-muxing or modifying existing frames.
        dest.Write(VideoAssetDiscriminatorBoxHeader, 0, VideoAssetDiscriminatorBoxHeader.Length);
        // ToByteArray yields 16 bytes, filling the size counted in the header.
        var guidBytes = jobId.ToByteArray();
        dest.Write(guidBytes, 0, guidBytes.Length);
        dest.Flush();
        return true;
    }
}
