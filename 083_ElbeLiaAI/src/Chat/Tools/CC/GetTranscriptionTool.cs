/*
 * Collects word-level transcription timestamps for the sound shapes and the non-audioless video
 * shapes on the current slide, and hands them to the chat model. Media with missing or degenerate
 * word timings is sent to the caption generator manager as transcribe-only jobs, or joined if a
 * job is already running, and those jobs are polled until each tracked request settles or five
 * minutes pass. The generate-and-check loop runs at most three passes, and timings that still come
 * back degenerate are cleared between passes. On success the result holds each usable shape's key
 * and its timings shifted onto the slide timeline; otherwise it returns a failure text telling the
 * model what to say.
 */
using Enums = Zaldaren.Enums;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Design.WordTimings;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.CC;

/// <summary>
/// Gets the transcription of the audio or video on the current slide or layer, which includes per word timestamps in milliseconds.
/// </summary>
[Description("Gets the transcription of the audio or video on the current slide or layer, which includes per word timestamps in milliseconds.")]
internal partial class GetTranscriptionTool(
    IStorylineContext storylineContext,
    IAiCaptionGeneratorManager aiCaptionGeneratorManager,
    Microsoft.VisualStudio.Threading.JoinableTaskFactory joinableTaskFactory
) : AsyncToolBase<EmptyToolArgs>
{
    /// <summary>
    /// Caps the passes of the loop in ExecuteAsync. With 3, cleared timings are regenerated at most
    /// twice, because the last pass breaks before clearing anything.
    /// </summary>
    private const int MaxWordTimingRecoveryAttempts = 3;
    /// <summary>
    /// Used by WaitForWordTimingsAsync: 5 minutes at 500 ms gives roughly 600 status checks before
    /// giving up.
    /// </summary>
    private static readonly TimeSpan TranscriptionPollInterval = TimeSpan.FromMilliseconds(500);
    private static readonly TimeSpan TranscriptionTimeout = TimeSpan.FromMinutes(5);

    /// <summary>
    /// Holds one asset's generation outcome, which is either pushed by the generation callback or
    /// read from the manager on each poll once observing is on. Both fields are read and written
    /// under one lock, so the callback and the polling loop see the pair consistently.
    /// </summary>
    internal sealed class TranscriptionRequest(IMediaAsset asset, bool isObservingManagerStatus)
    {
        private readonly object sync = new();
        private AiCaptionGenerationStatus? status;
        private bool isObservingManagerStatus = isObservingManagerStatus;

        public IMediaAsset Asset { get; } = asset;

        public AiCaptionGenerationStatus? Status
        {
            get
            {
                lock (sync)
                {
                    return status;
                }
            }
        }

        public bool IsObservingManagerStatus
        {
            get
            {
                lock (sync)
                {
                    return isObservingManagerStatus;
                }
            }
        }

        public void TrySetStatus(AiCaptionGenerationStatus newStatus)
        {
            lock (sync)
            {
                // The first reported status wins, and later callbacks are ignored until
                // ObserveManagerStatus clears it again.
                status ??= newStatus;
            }
        }

        public void ObserveManagerStatus()
        {
            lock (sync)
            {
                // Dropping the recorded status makes GetTerminalTranscriptionStatus fall back to
                // the manager's live status instead of the early one.
                status = null;
                isObservingManagerStatus = true;
            }
        }
    }

    public override ResponseType ResponseType => ResponseType.Conversation;

    public override string? TaskTypeOverride => "audiosync:generate";

    /// <summary>
    /// Returns a failure when there is no slide or no usable media, when a job is cancelled, when
    /// transcription fails with no usable timings anywhere, or when timings are still unusable
    /// after the loop. Only cancellation of the token propagates as an exception.
    /// </summary>
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        ReportChatActivity(Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobBusyMessage);

        var currentSlide = storylineContext.CurrentSlideBase;

        if (currentSlide is null)
        {
            return ToolResults.ToolResult.Failure("There is no selected slide to sync on");
        }

        var shapesOnSlide = currentSlide.Shapes.ToList();

        // Every sound shape on the slide is kept.
        var audiolessMedia =
            from s in shapesOnSlide.OfType<ISound>()
            select (IShape)s;

        // A video is dropped when AiCaptionsHelper.IsAudiolessVideo reports its asset as
        // audioless.
        var videoMedia =
            from s in shapesOnSlide.OfType<IVideoShape>()
            where !AiCaptionsHelper.IsAudiolessVideo(((IShape)s).Asset as IMediaAsset)
            select (IShape)s;

        // Sound shapes come before videos, and this order carries through to the response.
        var mediaShapes = audiolessMedia.Concat(videoMedia).ToList();

        if (mediaShapes.Count == 0)
        {
            return ToolResults.ToolResult.Failure("No audio on this slide to sync with");
        }

        var attempt = 0;

        while (attempt < MaxWordTimingRecoveryAttempts)
        {
            // Recomputed each pass because ClearWordTimingsAsync sets timings to null, which puts
            // those shapes back into this list.
            var shapesNeedingAwsTranscription = GetShapesNeedingAwsTranscription(mediaShapes);

            if (shapesNeedingAwsTranscription.Count > 0)
            {
                var degenerateWordTimings = GetShapesWithDegenerateWordTimings(shapesNeedingAwsTranscription);

                if (degenerateWordTimings.Count > 0)
                {
                    // Degenerate timings are cleared before generation starts, so the shapes wait
                    // on fresh timings instead of the collapsed ones.
                    await ClearWordTimingsAsync(degenerateWordTimings, cancellationToken).ConfigureAwait(false);
                }

                var transcriptionRequests = await GenerateAndTrackTranscriptionsAsync(shapesNeedingAwsTranscription, currentSlide).ConfigureAwait(false);

                // A timeout yields Generating, which is neither Cancelled nor Success. The tool
                // then fails unless some media shape already has usable timings.
                var transcriptionStatus = await WaitForWordTimingsAsync(shapesNeedingAwsTranscription, transcriptionRequests, cancellationToken).ConfigureAwait(false);

                if (transcriptionStatus == AiCaptionGenerationStatus.Cancelled)
                {
                    ReportChatActivity(Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobCancelledMessage);

                    return ToolResults.ToolResult.Failure(
                            """
                            Pre-processing the slide audio was canceled, so word-level timing is unavailable for sync.
                            Tell the user sync cannot continue without that step and they can try again.
                            Do not tell them transcription is still running or ask them to wait and ask again later.
                            """);
                }

                // A partial result is accepted: usable timings on any media shape, not only the
                // ones just transcribed, let the loop go on.
                if (transcriptionStatus != AiCaptionGenerationStatus.Success && !HasUsableWordTimings(mediaShapes))
                {
                    return ToolResults.ToolResult.Failure(GetTranscriptionFailureMessage(shapesNeedingAwsTranscription));
                }
            }

            var shapesWithDegenerateWordTimings = GetShapesWithDegenerateWordTimings(mediaShapes);

            // Stops when nothing is degenerate or on the last allowed pass, so the final pass
            // never clears timings it just produced.
            if (shapesWithDegenerateWordTimings.Count == 0 || attempt >= MaxWordTimingRecoveryAttempts - 1)
            {
                break;
            }

            await ClearWordTimingsAsync(shapesWithDegenerateWordTimings, cancellationToken).ConfigureAwait(false);

            attempt++;
        }

        // The message is chosen by whether degenerate timings remain. For example, an asset whose
        // timings are an empty array is neither degenerate nor usable, so it gets the "no spoken
        // words" text.
        if (!HasUsableWordTimings(mediaShapes))
        {
            var degenerateCount = GetShapesWithDegenerateWordTimings(mediaShapes).Count;

            return degenerateCount > 0
                ? ToolResults.ToolResult.Failure(
                        """
                        Word timings contain collapsed timestamps and cannot be used for sync.
                        Automatic recovery was attempted but failed. Ask the user to regenerate the AI audio or retry sync.
                        """)
                : ToolResults.ToolResult.Failure(
                        """
                        Transcription completed but no spoken words were detected in the slide audio.
                        Built-in word-level sync is not available without speech.
                        Ask the user if they would like the animation timed evenly across the length of the audio instead.
                        Do not proceed with word-level entrance animations or paragraph timing changes unless they confirm.
                        """);
        }

        return ToolResults.ToolResult.Success(CreateTranscriptionResponse(mediaShapes));
    }

    /// <summary>
    /// Assets the manager already reports as Generating are joined rather than started again.
    /// Shapes whose asset is not an IMediaAsset get no request, so they are never waited on.
    /// </summary>
    private async Task<IReadOnlyList<TranscriptionRequest>> GenerateAndTrackTranscriptionsAsync(List<IShape> shapesNeedingWordTimings, ISlideBase targetSlide)
    {
        // The success action returns to the slide the tool ran on and opens the AI chat side
        // panel. The job argument is unused.
        void OpenConversation(Zaldaren.BackgroundJobs.IBackgroundJob _)
        {
            ProjectNavigator.ShowSlide(targetSlide);
            storylineContext.KnownCommands.SidePanelAiChat.Execute();
        }

        List<TranscriptionRequest> transcriptionRequests = new(shapesNeedingWordTimings.Count);

        foreach (var shape in shapesNeedingWordTimings)
        {
            if (shape.Asset is not IMediaAsset mediaAsset)
            {
                continue;
            }

            var existingStatus = aiCaptionGeneratorManager.GetStatus(mediaAsset);

            if (existingStatus == AiCaptionGenerationStatus.Generating)
            {
                transcriptionRequests.Add(new TranscriptionRequest(mediaAsset, isObservingManagerStatus: true));

                continue;
            }

            var transcriptionRequest = new TranscriptionRequest(mediaAsset, isObservingManagerStatus: false);

            transcriptionRequests.Add(transcriptionRequest);

            // Transcribe-only, with the toast hidden. The callback routes the job's status into
            // this request's first-wins slot.
            await aiCaptionGeneratorManager.StartGeneratingAsync(
                mediaAsset,
                AiCaptionGenerationSource.Other,
                new CaptionGenerationOptions
                {
                    HideToastNotification = true,
                    TranscriptionProcessingOptions = new TranscriptionProcessingOptions
                    {
                        TranscribeOnly = true,
                        Callback = transcriptionRequest.TrySetStatus,
                        SuccessAction = OpenConversation
                    }
                }).ConfigureAwait(false);

            // If the callback already reported Success while the manager still shows Generating,
            // the request switches to observing the manager, so polling waits for the manager to
            // finish.
            if (transcriptionRequest.Status == AiCaptionGenerationStatus.Success && aiCaptionGeneratorManager.GetStatus(mediaAsset) == AiCaptionGenerationStatus.Generating)
            {
                transcriptionRequest.ObserveManagerStatus();
            }
        }

        return transcriptionRequests;
    }

    /// <summary>
    /// A shape qualifies when its media asset has null timings, or non-empty timings with
    /// degenerate timestamps. An empty array matches neither branch and is skipped.
    /// </summary>
    internal static List<IShape> GetShapesNeedingAwsTranscription(IReadOnlyList<IShape> mediaShapes) =>
        mediaShapes.Where(shape =>
            shape.Asset is IMediaAsset { WordTimings: null }
            || shape.Asset is IMediaAsset { WordTimings.Length: > 0 } ma && WordTimingQuality.HasDegenerateTimestamps(ma.WordTimings))
            .ToList();

    /// <summary>
    /// True as soon as one shape has non-empty timings without degenerate timestamps.
    /// </summary>
    internal static bool HasUsableWordTimings(IReadOnlyList<IShape> mediaShapes) =>
        mediaShapes.Any(shape =>
            shape.Asset is IMediaAsset { WordTimings.Length: > 0 } ma && !WordTimingQuality.HasDegenerateTimestamps(ma.WordTimings));

    /// <summary>
    /// The reply when the slide's audio could not be transcribed: it names the media that failed
    /// and keeps the model from waiting for a transcription that is no longer running.
    /// </summary>
    private static string GetTranscriptionFailureMessage(IReadOnlyList<IShape> failedShapes) =>
        string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            """
            Pre-processing the slide audio failed for {0}, so word-level timing is unavailable for sync.
            Tell the user sync cannot continue without that step and they can try again.
            Do not tell them transcription is still running or ask them to wait and ask again later.
            """,
            string.Join(", ", failedShapes.Select(shape => shape.DisplayName)));

    /// <summary>
    /// Uses the same test as the second branch of GetShapesNeedingAwsTranscription, applied to
    /// whatever list is passed in.
    /// </summary>
    private static List<IShape> GetShapesWithDegenerateWordTimings(IReadOnlyList<IShape> mediaShapes) =>
        mediaShapes.Where(shape => shape.Asset is IMediaAsset { WordTimings.Length: > 0 } mediaAsset
                                   && WordTimingQuality.HasDegenerateTimestamps(mediaAsset.WordTimings)).ToList();

    private async Task ClearWordTimingsAsync(IEnumerable<IShape> shapes, CancellationToken cancellationToken)
    {
        // Timings are set only after switching to the main thread through the injected factory.
        // The token affects only this switch.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        foreach (var shape in shapes)
        {
            // Assets that are not IMutableMediaAsset are left as they are, so their degenerate
            // timings stay in place.
            if (shape.Asset is IMutableMediaAsset mutableAsset)
            {
                mutableAsset.WordTimings = null;
            }
        }
    }

    /// <summary>
    /// Offsets each word by the shape's start time; for example, a word at Start 1200 in a shape
    /// starting at 3000 becomes 4200. The projection is deferred, so timings are read only when the
    /// result is enumerated.
    /// </summary>
    private static object CreateTranscriptionResponse(IEnumerable<IShape> mediaShapes) =>
        mediaShapes
            .Where(mediaShape => mediaShape.Asset is IMediaAsset { WordTimings: { Length: > 0 } wordTimings }
                                 && !WordTimingQuality.HasDegenerateTimestamps(wordTimings))
            .Select(mediaShape =>
            {
                var wordTimings = ((IMediaAsset)mediaShape.Asset).WordTimings;

                return new
                {
                    mediaShape.UniqueKey,
                    Timestamps = wordTimings.Select(wordTiming => wordTiming with
                    {
                        Start = wordTiming.Start + mediaShape.StartTime,
                        End = wordTiming.End + mediaShape.StartTime
                    })
                };
            });

    /// <summary>
    /// Cancellation throws out of this method rather than returning Cancelled. On timeout the
    /// timeout message is shown only if no shape has usable timings, and Generating is returned
    /// either way.
    /// </summary>
    private async Task<AiCaptionGenerationStatus> WaitForWordTimingsAsync(IReadOnlyList<IShape> mediaShapes, IReadOnlyList<TranscriptionRequest> transcriptionRequests, CancellationToken cancellationToken)
    {
        var deadline = DateTime.UtcNow + TranscriptionTimeout;

        while (DateTime.UtcNow < deadline)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The manager lookup is passed in as a delegate, which lets the aggregation logic stay
            // static.
            if (GetTerminalTranscriptionStatus(transcriptionRequests, mediaShape => aiCaptionGeneratorManager.GetStatus(mediaShape)) is { } terminalTranscriptionStatus)
            {
                return terminalTranscriptionStatus;
            }

            await Task.Delay(TranscriptionPollInterval, cancellationToken).ConfigureAwait(false);
        }

        if (!HasUsableWordTimings(mediaShapes))
        {
            ReportChatActivity(Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobTimeoutMessage);
        }

        return AiCaptionGenerationStatus.Generating;
    }

    /// <summary>
    /// Returns null while any request lacks a final status. It returns Cancelled at the first
    /// cancelled request it meets, even if later requests are still running. Otherwise it returns
    /// Success if any request succeeded, else Error. For example, Success and Error gives Success,
    /// Error and Generating gives null, and an empty list gives Error.
    /// </summary>
    internal static AiCaptionGenerationStatus? GetTerminalTranscriptionStatus(IEnumerable<TranscriptionRequest> transcriptionRequests, Func<IMediaAsset, AiCaptionGenerationStatus> getManagerStatus)
    {
        var allTrackedHandlesComplete = true;
        var sawSuccess = false;

        foreach (var transcriptionRequest in transcriptionRequests)
        {
            var status = transcriptionRequest.Status;

            // Only observing requests with no recorded status ask the manager; a still-Generating
            // manager marks the set incomplete.
            if (status is null && transcriptionRequest.IsObservingManagerStatus)
            {
                var managerStatus = getManagerStatus(transcriptionRequest.Asset);

                if (managerStatus == AiCaptionGenerationStatus.Generating)
                {
                    allTrackedHandlesComplete = false;

                    continue;
                }

                status = managerStatus;
            }

            if (status is null)
            {
                allTrackedHandlesComplete = false;
            }
            else if (status == AiCaptionGenerationStatus.Generating)
            {
                allTrackedHandlesComplete = false;
            }
            else if (status == AiCaptionGenerationStatus.Cancelled)
            {
                return status;
            }
            else
            {
                // Any other settled value, such as Error, counts as complete without setting
                // sawSuccess.
                sawSuccess |= status == AiCaptionGenerationStatus.Success;
            }
        }

        if (!allTrackedHandlesComplete)
        {
            return null;
        }

        return sawSuccess ? AiCaptionGenerationStatus.Success : AiCaptionGenerationStatus.Error;
    }
}
