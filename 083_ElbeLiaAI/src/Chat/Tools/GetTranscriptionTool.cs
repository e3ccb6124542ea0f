/*
 * Returns per-word timings for the audible media on the current slide, or starts transcription
 * when any of that media lacks timings. ExecuteAsync collects sounds and videos and checks each
 * asset's WordTimings. If all are present, it returns them shifted onto the slide timeline.
 * Otherwise it awaits GenerateAndTrackTranscriptionsAsync and returns a failure whose text tells
 * the model what to say to the user. That helper starts generation for each shape, and the shapes
 * share one status dictionary guarded by a lock. Once every shape has reported, the per-shape
 * callbacks raise an error or success toast that can navigate back to the slide and open the AI
 * chat panel.
 */
using ElbeLia.Shapes;
using Zaldaren.Design.Shapes;
using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using static Zaldaren.Design.Scene;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Design.Properties;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Zaldaren.Toast;
using System.Linq;
using Zaldaren.Design.WordTimings;

namespace ElbeLia.AI.Chat.Tools;
using AiSoundType = ElbeLia.Shapes.AiSoundType;
using Design = Zaldaren.Design;

using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;

/// <summary>
/// Gets the transcription of the audio or video on the current slide or layer.
/// </summary>
[Description(
"Gets the transcription of the audio or video on the current slide or layer, which includes per word timestamps in milliseconds.")]
internal class GetTranscriptionTool(
    IStorylineContext storylineContext,
    IAiCaptionGeneratorManager aiCaptionGeneratorManager,
    IToasterService toasterService)
    : AsyncToolBase<EmptyToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;
    public override string TaskTypeOverride => "audiosync:generate";

    /// <summary>
    /// The result is either the full set of word timings or a failure message. The failure is
    /// returned both when nothing can be synced and while transcription is still pending, so the
    /// model must read the message text to tell these cases apart.
    /// </summary>
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        ISlideBase? slideBase = storylineContext.CurrentSlideBase;
        if (slideBase == null)
        {
            return ToolResult.Failure("There is no selected slide to sync on");
        }

        // The shapes are copied to a list because they are scanned twice below. A plain ISound
        // gives null from the IAiSound cast, and null differs from CloneVoice, so ordinary sounds
        // are kept and only clone-voice AI sounds are dropped.
        var allShapes = slideBase.Shapes.ToList();

        // Find sounds and videos with audio that need word timings
        var mediaShapes = allShapes.OfType<ISound>().Where(s => (s as IAiSound)?.SoundType != AiSoundType.CloneVoice)
            .Cast<IShape>()
            .Concat(allShapes.OfType<IVideoShape>().Where(s => !AiCaptionsHelper.IsAudiolessVideo(s.Asset as IMediaAsset, false)))
            .ToList();

        // This list is also empty when the slide's only sounds are clone voices and its only
        // videos are audioless.
        if (mediaShapes.Count == 0)
        {
            return ToolResult.Failure("No audio on this slide to sync with");
        }

        // Find shapes that need word timings
        var shapesNeedingWordTimings = mediaShapes
            .Where(s => (s.Asset as IMediaAsset)?.WordTimings == null)
            .ToList();

        // If any shapes need word timings, kick off transcription (don't await) and return processing result
        if (shapesNeedingWordTimings.Count > 0)
        {
            // ReSharper disable once MethodSupportsCancellation
            await GenerateAndTrackTranscriptionsAsync(shapesNeedingWordTimings, slideBase).ConfigureAwait(false);

            // This is returned after every generation call has been awaited. The {language} token
            // is part of the literal text and is not filled in by this method.
            return ToolResult.Failure(
                "The slide has media with missing transcription data.\r\n" +
                "Reply to the user with something similar to this:\r\n" +
                "\"Ok. I'll get this slide's timeline ready to sync the audio and visuals. This can take a few minutes. You can keep working, and I'll let you know when it's ready. Once it is done, please ask me again!\"\r\n" +
                "Make sure you respond in {language}.\r\n" +
                "When the user asks to sync again, assume the transcription data is ready, and run this tool again.");
        }

        // All shapes have word timings - return word timings for all shapes
        var result = mediaShapes.Select(mediaShape => new
        {
            ShapeUniqueKey = mediaShape.UniqueKey,
            WordTimings = (mediaShape.Asset as IMediaAsset)?.WordTimings?.Select(wt => wt with
            {
                Start = wt.Start + mediaShape.StartTime,
                End = wt.End + mediaShape.StartTime
            }) ?? []
        });


        // Each word's Start and End are offset by its shape's StartTime. For example, a word
        // spanning 200–450 on a shape starting at 1500 is reported as 1700–1950. The Select is
        // lazy and is handed to Success unevaluated.
        return ToolResult.Success(result);
    }

    /// <summary>
    /// Kicks off transcription for all shapes without waiting. Callbacks handle toast notifications and refresh UI.
    /// The tracking dictionary persists since callbacks outlive this method.
    /// </summary>
    private async Task GenerateAndTrackTranscriptionsAsync(
        List<IShape> shapesNeedingWordTimings,
        ISlideBase targetSlide)
    {
        // Track transcription results - captured in lambdas so it stays alive
        var transcriptionResults = shapesNeedingWordTimings.ToDictionary(s => s, _ => (AiCaptionGenerationStatus?)null);
        // This one lock object guards the shared dictionary, because every shape's callback both
        // writes it and scans it.
        var sync = new object();

        // Used as each generation's SuccessAction and as the action of both success toasts.
        void ShowSlideAndOpenAiChat()
        {
            // Success - navigate to slide and open AI chat
            ProjectNavigator.ShowSlide(targetSlide);
            storylineContext.KnownCommands.SidePanelAiChat.Execute();
        }

        foreach (var sound in shapesNeedingWordTimings)
        {
            // A shape whose asset is not an IMediaAsset gets no generation call, but its
            // dictionary entry stays null.
            if (sound.Asset is not IMediaAsset mediaAsset)
            {
                continue;
            }

            // Fire-and-forget transcription with callback to check if all are complete
            await aiCaptionGeneratorManager.StartGeneratingAsync(mediaAsset, AiCaptionGenerationSource.Script,
                new CaptionGenerationOptions
                {
                    HideToastNotification = true,
                    TranscriptionProcessingOptions = new TranscriptionProcessingOptions
                    {
                        TranscribeOnly = true,
                        SuccessAction = ShowSlideAndOpenAiChat,
                        Callback = CheckForCompletion
                    }
                }).ConfigureAwait(false);

            // This ends the executable part of the iteration. The local function below is only
            // declared, and it captures this iteration's sound, so each callback writes its status
            // under the right key.
            continue;

            // Example with two shapes: if A reports Completed first, B is still null and the
            // method returns. When B later reports Completed, both checks pass and a success toast
            // appears. If B instead reports a failure status, the error toast appears.
            void CheckForCompletion(AiCaptionGenerationStatus status)
            {
                bool allStarted;
                bool allDone;
                lock (sync)
                {
                    transcriptionResults[sound] = status;
                    // This becomes true once every shape has reported at least one status. A later
                    // status for the same shape overwrites the earlier one.
                    allStarted = transcriptionResults.All(kvp => kvp.Value != null);
                    allDone = allStarted && transcriptionResults.All(kvp => kvp.Value == AiCaptionGenerationStatus.Completed);
                }

                // Only show notification when ALL transcriptions have finished
                if (!allStarted)
                {
                    return;
                }

                // Any final status other than Completed, on any shape, leads to the error toast
                // instead of a success toast.
                if (!allDone)
                {
                    toasterService.Pop(
                        ToastType.Error,
                        string.Format(Resources.AiTranscriptionFailedToastMessage, targetSlide.DisplayName),
                        5000,
                        null,
                        null);
                    return;
                }

                // The check uses whichever slide is current when the last callback runs, not the
                // slide at the time of the tool call. The off-slide variant names the target slide
                // in its action text.
                if (storylineContext.CurrentSlideBase == targetSlide)
                {
                    toasterService.Pop(
                        ToastType.Info,
                        string.Format(Resources.AiTranscriptionSuccessToastMessage, targetSlide.DisplayName),
                        5000,
                        Resources.AiTranscriptionBackgroundJobCompleteActionText,
                        ShowSlideAndOpenAiChat);
                }
                else
                {
                    toasterService.Pop(
                        ToastType.Info,
                        string.Format(Resources.AiTranscriptionSuccessOffSlideToastMessage, targetSlide.DisplayName),
                        5000,
                        string.Format(Resources.AiTranscriptionBackgroundJobCompleteOffSlideActionText,
                            targetSlide.DisplayName),
                        ShowSlideAndOpenAiChat);
                }
            }
        }
    }
}
