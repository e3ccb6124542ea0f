/*
 * Places audio from an earlier generation step into the project as a new audio shape or onto an
 * existing sound shape, slide marker or 360 marker. ExecuteAsync checks the feature flag, loads
 * the iteration by id and confirms its audio file exists. It then switches to the main thread and
 * lets ResolveAiAudioResult build an AiAudioResult, either from the target shape or from a slide.
 * The result is applied through the audio manager, the insert is reported to analytics, and a
 * favorite-voice offer may be added to the response. The favorite offer tracker keeps its state
 * across calls until Reset clears it.
 */
using AudioIterationService = ElbeLia.AI.Chat.Tools.AiAudioV2.Services.AudioIterationService;
using ElbeLia.AI.Chat.Tools.AiAudio;
using Zaldaren.Capture.Resources;
using System.Collections.Generic;
using System;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.WordTimings;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using ElbeLia.AI.Audio;
using ElbeLia.Properties.CaptureResources;
using Zaldaren.Undo;
using AiAudioResult = Zaldaren.Design.Ai.Audio.AiAudioResult;
using AiAudioResultTarget = Zaldaren.Design.Ai.Audio.AiAudioResultTarget;
using AiAudioSfxGenerationData = Zaldaren.Design.Ai.Audio.AiAudioSfxGenerationData;
using AiAudioTtsGenerationData = Zaldaren.Design.Ai.Audio.AiAudioTtsGenerationData;
using Microsoft.VisualStudio.Threading;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2;

[Description(
    "Places previously generated AI audio into the project after the user confirms. Omit TargetShapeId to insert a new audio shape on the current slide/layer (or SlideId). Set TargetShapeId to a ShapeId from GetAudioShapesV2Tool to add or replace audio on that shape, slide marker, or 360 marker (including markers with AudioKind \"empty\" that do not yet have audio; the 360 editor need not be open). On success returns ShapeId and AssetId; use AssetId in a chat audio tag (`<audio ref=\"<assetId>\">label</audio>`) to preview the project audio. When FavoriteOffer is set, offer to add that voice to the user's favorites; it's only set for a voice that isn't a favorite yet and hasn't been offered in this conversation. Call only after the user confirms inserting or replacing; use IterationId from GenerateAiAudioV2Tool.")]
internal sealed class InsertGeneratedAudioV2Tool : AsyncToolBase<InsertGeneratedAudioV2ToolArgs>, ISupportUndo
{
    /// <summary>
    /// Analytics task types chosen in TrackInsertedAnalytics: TTS iterations use the first and
    /// every other audio type uses the second.
    /// </summary>
    private const string TtsInteractionSetTaskType = "tts:generate";
    private const string SfxInteractionSetTaskType = "sound_effect:generate";
    private const string AudioResourceType = "audio";
    /// <summary>
    /// Values for the "insert_action" analytics field, picked by whether the apply replaced
    /// existing audio.
    /// </summary>
    private const string InsertActionCreated = "audio_created";
    private const string InsertActionReplaced = "audio_replaced";

    private readonly AudioIterationService audioIterationService;
    private readonly IAiAudioManager aiAudioManager;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IChatAnalyticsReporter chatAnalyticsReporter;
    private readonly IAiVoicesManager voicesManager;
    /// <summary>
    /// Remembers which voice ids have already been offered, so each voice is offered at most once
    /// until Reset is called.
    /// </summary>
    private readonly FavoriteOfferTracker favoriteOfferTracker;
    /// <summary>
    /// Supplies the current UTC time for the voice expiration check in GetFavoriteOffer.
    /// </summary>
    private readonly TimeProvider timeProvider;
    private readonly JoinableTaskFactory joinableTaskFactory;

    public override ResponseType ResponseType => ResponseType.Generation;

    public string UndoActionName => ElbeLia.Properties.CaptureResources.Resources.InsertAiAudioTransactionName;

    public InsertGeneratedAudioV2Tool(
        AudioIterationService audioIterationService,
        IAiAudioManager aiAudioManager,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        IChatAnalyticsReporter chatAnalyticsReporter,
        IAiVoicesManager voicesManager,
        FavoriteOfferTracker favoriteOfferTracker,
        TimeProvider timeProvider,
        JoinableTaskFactory joinableTaskFactory)
    {
        this.audioIterationService = audioIterationService;
        this.aiAudioManager = aiAudioManager;
        this.storylineContext = storylineContext;
        this.projectModelHelper = projectModelHelper;
        this.chatAnalyticsReporter = chatAnalyticsReporter;
        this.voicesManager = voicesManager;
        this.favoriteOfferTracker = favoriteOfferTracker;
        this.timeProvider = timeProvider;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    /// <summary>
    /// Clearing the tracker lets voices already offered earlier be offered again.
    /// </summary>
    public override void Reset() => favoriteOfferTracker.Reset();

    protected override async Task<Chat.Tools.IToolResult> ExecuteAsync(
        string toolCallId, InsertGeneratedAudioV2ToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Checked before any lookup or project work, so no state is touched when the voices
        // feature is off.
        if (!Features.AiAudioVoicesV2.IsAvailable())
        {
            return ToolResult.Failure("These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.");
        }

        ReportChatActivity(ElbeLia.AI.Properties.Resources.AiChatActivityInsertingAudio);

        // Defaults stand in for null args, so the property reads below cannot throw on a null
        // reference.
        args ??= new InsertGeneratedAudioV2ToolArgs();

        var iterationData = audioIterationService.Get(args.IterationId);
        if (iterationData is null)
        {
            return ToolResult.Failure("Could not find the previous iteration. The user may need to scroll up in chat history and click the insert button.");
        }

        // The file is checked before the main-thread switch and before any project change, so a
        // deleted temp file fails early with a clear message.
        if (string.IsNullOrEmpty(iterationData.AudioFilePath) || !System.IO.File.Exists(iterationData.AudioFilePath))
        {
            return ToolResult.Failure("The audio file for that iteration is missing, so it cannot be applied to the project.");
        }

        // ResolveAiAudioResult reads the project model and the current slide, so it has to run on
        // the main thread.
        await this.joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        var (result, isReplace, failureResult) = ResolveAiAudioResult(args, iterationData);
        if (failureResult is not null)
        {
            return failureResult;
        }

        // ConfigureAwait(false) lets the continuation resume on any thread, which is why the main
        // thread is joined again before GetFavoriteOffer.
        var applyResult = await aiAudioManager.TryApplyAsync(result!).ConfigureAwait(false);
        if (!applyResult.Succeeded)
        {
            return ToolResult.Failure(isReplace
                ? "Could not replace that audio. Specify a ShapeId from GetAudioShapesV2Tool for an audio shape, marker, or 360 marker, or omit TargetShapeId to insert new audio."
                : "The audio could not be inserted onto the slide.");
        }

        // Analytics are recorded only after a successful apply; every failure returns before this
        // point.
        TrackInsertedAnalytics(iterationData, isReplace);

        // This switch passes no cancellation token, so the favorite offer step runs even if the
        // call was cancelled during the apply.
        await this.joinableTaskFactory.SwitchToMainThreadAsync();
        var favoriteOffer = GetFavoriteOffer(iterationData.GenerationData);

        // Three messages: a plain insert, a replacement on a sound shape (which adds timing
        // guidance), or a replacement on a slide or 360 marker.
        return ToolResult.Success(new InsertGeneratedAudioV2ToolResponse(
            !isReplace
                ? "The audio has been inserted."
                : result!.Target.Type == AiAudioResultTargetType.Sound
                    ? "The audio on the specified target has been replaced with the generated audio. If the slide has animations or timeline cue points timed to the previous audio, they may no longer line up. This is only a precaution; the slide may have neither. In one short, low-key sentence, let the user know to check their timing if they had anything synced to the old audio, without implying they must act. Offer to re-align built-in animation timings if needed; if they want that help, switch to the Built In Animator agent. You cannot move cue points, so do not offer to; any cue point changes are theirs to make on the timeline. Do not mention agent names to the user."
                    : "The audio on the specified marker has been replaced with the generated audio.",
            applyResult.ShapeId,
            applyResult.AssetId,
            isReplace,
            favoriteOffer));
    }

    /// <summary>
    /// Returns either a result with a null Failure or a Failure with a null Result; the caller
    /// returns Failure unchanged whenever it is set.
    /// </summary>
    private (AiAudioResult? Result, bool IsReplace, Chat.Tools.IToolResult? Failure) ResolveAiAudioResult(
        InsertGeneratedAudioV2ToolArgs args,
        AudioIterationData iterationData)
    {
        // Only Sfx maps to sound effects; any other generation type is treated as text-to-speech.
        var soundType = iterationData.AudioType == AiAudio.Args.AiAudioGenerationType.Sfx
            ? AiSoundType.SoundEffects
            : AiSoundType.TextToSpeech;
        var assetName = ResolveAssetDisplayName(iterationData);
        // A blank ShapeName becomes null, so no name is passed and no display-name cleanup
        // happens.
        var targetShapeName = string.IsNullOrWhiteSpace(args.ShapeName)
            ? null
            : LabelHelper.MakeDisplayName(args.ShapeName);

        // A TargetShapeId takes priority: when it is set, SlideId is ignored entirely.
        if (!string.IsNullOrWhiteSpace(args.TargetShapeId))
        {
            // If no shape is found, the null shape reaches CreateTargetFromShape, where no type
            // pattern matches null, so the "Could not find" failure below is returned.
            var shape = ResolveTargetShape(args.TargetShapeId.Trim());
            var target = CreateTargetFromShape(shape);
            if (target is null)
            {
                return (null, true, ToolResult.Failure(
                    string.Format(CultureInfo.InvariantCulture, "Could not find a replaceable audio target with ShapeId \"{0}\".", args.TargetShapeId.Trim())));
            }

            // A marker that has no audio yet still counts as an insert. The result type is
            // InsertNew, the response says "inserted" and analytics record "audio_created".
            var isReplace = ProjectAudioShapeEnumerator.HasPlayableAudio(shape);
            // The requested shape name is passed only for sound-shape targets, so markers keep
            // their existing names.
            var targetResult = new AiAudioResult(
                isReplace ? AiAudioResultType.ReplaceExisting : AiAudioResultType.InsertNew,
                iterationData.AudioFilePath,
                assetName,
                soundType,
                iterationData.GenerationData,
                target,
                iterationData.CaptionsFilePath,
                Guid.Empty,
                iterationData.WordTimings,
                false,
                target.Type == AiAudioResultTargetType.Sound ? targetShapeName : null);

            return (targetResult, isReplace, null);
        }

        // Without a target shape, audio is inserted as a new shape on the slide given by SlideId,
        // or on the current slide when SlideId is blank.
        ISlideBase? slide;
        if (!string.IsNullOrWhiteSpace(args.SlideId))
        {
            slide = projectModelHelper.GetSlideBaseFromId(args.SlideId.Trim(), false);
            if (slide is null)
            {
                return (null, false, ToolResult.Failure(
                    string.Format(CultureInfo.InvariantCulture, "Could not find the slide with id {0}", args.SlideId.Trim())));
            }
        }
        else
        {
            slide = storylineContext.CurrentSlideBase;
            if (slide is null)
            {
                return (null, false, ToolResult.Failure(
                    "Open a slide in slide view before inserting audio, or provide a SlideId."));
            }
        }

        // This path always creates new audio, so IsReplace is false for both its success and its
        // failures.
        var result = new AiAudioResult(
            AiAudioResultType.InsertNew,
            iterationData.AudioFilePath,
            assetName,
            soundType,
            iterationData.GenerationData,
            AiAudioResultTarget.Create(slide),
            iterationData.CaptionsFilePath,
            Guid.Empty,
            iterationData.WordTimings,
            false,
            targetShapeName);

        return (result, false, null);
    }

    /// <summary>
    /// Resolves the human-readable original prompt for an iteration, used to name the asset.
    /// </summary>
    private static string ResolveAssetDisplayName(AudioIterationData iterationData)
    {
        // Prefers the TTS text or the SFX prompt. For example, TTS data whose Text is only spaces
        // falls through to the null arm and then to the Label below.
        var assetName = iterationData.GenerationData switch
        {
            AiAudioTtsGenerationData tts when !string.IsNullOrWhiteSpace(tts.Text) => tts.Text,
            AiAudioSfxGenerationData sfx when !string.IsNullOrWhiteSpace(sfx.Prompt) => sfx.Prompt,
            _ => null,
        };

        // When Label is also blank, the audio file name without its extension is used, so
        // "clip01.mp3" gives "clip01".
        if (string.IsNullOrWhiteSpace(assetName))
        {
            assetName = string.IsNullOrWhiteSpace(iterationData.Label)
                ? System.IO.Path.GetFileNameWithoutExtension(iterationData.AudioFilePath)
                : iterationData.Label;
        }

        return LabelHelper.MakeDisplayName(assetName);
    }

    /// <summary>
    /// Looks up a shape on the current slide by <c>ShapeId</c>. Falls back to a project-wide search when
    /// the id is not on the current slide (e.g. a layer shape) so inserting onto a layer's audio shape works.
    /// </summary>
    private IShape? ResolveTargetShape(string targetShapeId)
    {
        // The helper lookup runs first; only when it returns null is the whole project searched by
        // unique key. That search is what lets layer shapes be found.
        return this.projectModelHelper.GetShapeFromId(targetShapeId)
            ?? ProjectAudioShapeEnumerator.FindByUniqueKey(this.storylineContext.Project, targetShapeId);
    }

    /// <summary>
    /// Creates a replace/update target from a located shape: a slide/layer sound shape, or a slide marker /
    /// 360 marker (whose audio may be empty).
    /// </summary>
    private static AiAudioResultTarget? CreateTargetFromShape(IShape shape)
    {
        // The first matching arm wins, so a shape that is both a sound and a marker is targeted as
        // a sound. Any other shape kind, or null, yields null.
        return shape switch
        {
            ISound sound => AiAudioResultTarget.Create(sound),
            IMarkerShape marker => AiAudioResultTarget.Create(marker),
            IThreeSixtyDegreeMediaMarker marker => AiAudioResultTarget.Create(marker),
            _ => null,
        };
    }
    /// <summary>
    /// Reports one content-inserted event per successful apply; insert_type is always "manual".
    /// </summary>
    private void TrackInsertedAnalytics(AudioIterationData iterationData, bool replaceExisting)
    {
        var interactionSetTaskType = iterationData.AudioType == AiAudio.Args.AiAudioGenerationType.Tts
            ? TtsInteractionSetTaskType
            : SfxInteractionSetTaskType;

        var metadata = new Dictionary<string, object?>
        {
            { "insert_type", "manual" },
            { "insert_action", replaceExisting ? InsertActionReplaced : InsertActionCreated },
        };

        chatAnalyticsReporter.TrackContentInserted(metadata, interactionSetTaskType, AudioResourceType);
    }

    /// <summary>
    /// Returns a favorite offer for the voice behind a just-inserted TTS audio file, when this is the voice's
    /// first such offer in the conversation and the voice isn't a favorite yet; otherwise <see langword="null"/>.
    /// </summary>
    private FavoriteOfferModel? GetFavoriteOffer(IAiAudioGenerationData generationData)
    {
        // Only TTS generation data identifies a voice, so sound effects never produce an offer.
        if (generationData is not AiAudioTtsGenerationData ttsGenerationData)
        {
            return null;
        }

        var voice = this.voicesManager.FindVoice(ttsGenerationData);
        // The checks short-circuit with TryMarkOffered last. A missing, typeless, already-favorite
        // or expired voice returns early without using up its one offer, so it can still be
        // offered later if it becomes eligible.
        if (voice is null
            || voice.Type == AccountVoiceType.None
            || voice.IsFavorite
            || VoiceExpiration.IsExpiredAt(voice, this.timeProvider.GetUtcNow())
            || !this.favoriteOfferTracker.TryMarkOffered(voice.Id))
        {
            return null;
        }

        // Carries the voice id and name that the response needs so the user can be offered to add
        // this voice to favorites.
        return new FavoriteOfferModel(voice.Id, voice.Name);
    }
}
