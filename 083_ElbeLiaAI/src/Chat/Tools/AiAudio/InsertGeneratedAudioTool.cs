/*
 * Applies a previously generated AI audio iteration to the project as a chat tool. ExecuteAsync
 * looks up the iteration and checks that its audio file exists on disk. It then has
 * ResolveAiAudioResult build an AiAudioResult that says what to apply and where, and hands it to
 * the audio manager's TryApplyAsync. Targets are chosen in a fixed order: an explicit
 * TargetShapeId first, then SlideId, then the slide currently open. On success it records an
 * analytics event and returns a message for the model plus the shape and asset ids; the problems
 * it detects come back as ToolResult.Failure text.
 */
using File = System.IO.File;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.UI;
using Zaldaren.Design.WordTimings;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using ElbeLia.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Undo;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Places previously generated AI audio into the project after the user confirms.
/// Omit <c>TargetShapeId</c> to insert a new audio shape on the current slide/layer (or <c>SlideId</c>).
/// Set <c>TargetShapeId</c> to a <c>ShapeId</c> from <c>GetAudioShapesTool</c> to add or replace audio
/// on that shape, slide marker, or 360 marker (including markers with <c>AudioKind</c> "empty"
/// that do not yet have audio; the 360 editor need not be open).
/// On success returns <c>ShapeId</c> and <c>AssetId</c>; use <c>AssetId</c> in a chat audio tag
/// (`&lt;audio ref="&lt;assetId&gt;"&gt;label&lt;/audio&gt;`) to preview the project audio.
/// Call only after the user confirms inserting or replacing; use <c>IterationId</c> from
/// <c>GenerateAiAudioTool</c>.
/// </summary>
[Description(
    "Places previously generated AI audio into the project after the user confirms. " +
    "Omit TargetShapeId to insert a new audio shape on the current slide/layer (or SlideId). " +
    "Set TargetShapeId to a ShapeId from GetAudioShapesTool to add or replace audio on that shape, slide marker, or 360 marker " +
    "(including markers with AudioKind \"empty\" that do not yet have audio; the 360 editor need not be open). " +
    "On success returns ShapeId and AssetId; use AssetId in a chat audio tag (`<audio ref=\"<assetId>\">label</audio>`) to preview the project audio. " +
    "Call only after the user confirms inserting or replacing; use IterationId from GenerateAiAudioTool.")]
internal sealed class InsertGeneratedAudioTool : AsyncToolBase<InsertGeneratedAudioToolArgs>, ISupportUndo
{
    /// <summary>
    /// Analytics task-type strings chosen in TrackInsertedAnalytics: Sfx iterations get the
    /// sound-effect one and any other type gets the TTS one.
    /// </summary>
    private const string TtsInteractionSetTaskType = "tts:generate";
    private const string SfxInteractionSetTaskType = "sound_effect:generate";
    private const string AudioResourceType = "audio";
    /// <summary>
    /// Values for the insert_action analytics property, picked by whether the apply replaced
    /// existing audio.
    /// </summary>
    private const string InsertActionCreated = "audio_created";
    private const string InsertActionReplaced = "audio_replaced";

    private readonly AudioIterationService audioIterationService;
    private readonly IAiAudioManager aiAudioManager;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IChatAnalyticsReporter chatAnalyticsReporter;

    public override ResponseType ResponseType => ResponseType.Generation;
    public string UndoActionName => ElbeLia.Properties.CaptureResources.Resources.InsertAiAudioTransactionName;

    public InsertGeneratedAudioTool(AudioIterationService audioIterationService, IAiAudioManager aiAudioManager, IStorylineContext storylineContext, ProjectModelHelper projectModelHelper, IChatAnalyticsReporter chatAnalyticsReporter)
    {
        this.audioIterationService = audioIterationService;
        this.aiAudioManager = aiAudioManager;
        this.storylineContext = storylineContext;
        this.projectModelHelper = projectModelHelper;
        this.chatAnalyticsReporter = chatAnalyticsReporter;
    }

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, InsertGeneratedAudioToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        ReportChatActivity(ElbeLia.AI.Properties.Resources.AiChatActivityInsertingAudio);
        // A null argument object is swapped for a default instance so the property reads below
        // never dereference null.
        args ??= new InsertGeneratedAudioToolArgs();
        var iterationData = audioIterationService.GetIterationOrLast(args.IterationId);
        if (iterationData is null)
        {
            return ToolResult.Failure("Could not find the previous iteration. The user may need to scroll up in chat history and click the insert button.");
        }

        // An empty path and a file deleted from disk after generation are both refused before the
        // project is touched.
        if (string.IsNullOrEmpty(iterationData.AudioFilePath) || !File.Exists(iterationData.AudioFilePath))
        {
            return ToolResult.Failure("The audio file for that iteration is missing, so it cannot be applied to the project.");
        }

        // ResolveAiAudioResult sets exactly one of result and errorResult on every path, which is
        // what makes the null-forgiving use of result below hold.
        var (result, isReplace, errorResult) = ResolveAiAudioResult(args, iterationData);
        if (errorResult is not null)
        {
            return errorResult;
        }

        // Because of ConfigureAwait(false), the code after this await may resume off the original
        // synchronization context.
        var applyResult = await aiAudioManager.TryApplyAsync(result!).ConfigureAwait(false);

        // The failure text depends on isReplace, which is true only when a named target shape
        // already had playable audio.
        if (!applyResult.Succeeded)
        {
            return ToolResult.Failure(isReplace
                ? "Could not replace that audio. Specify a ShapeId from GetAudioShapesTool for an audio shape, marker, or 360 marker, or omit TargetShapeId to insert new audio."
                : "The audio could not be inserted onto the slide.");
        }

        // Analytics are recorded only after a successful apply.
        TrackInsertedAnalytics(iterationData, isReplace);

        // Three outcomes: replacing audio on a sound shape gets the long timing guidance,
        // replacing on a slide or 360 marker gets a short note, and any insertion gets a plain
        // confirmation. An empty marker named by TargetShapeId counts as an insertion here because
        // isReplace came from HasPlayableAudio.
        var messageToModel = isReplace
            ? result!.Target.Type == AiAudioResultTargetType.Sound
                ? "The audio on the specified target has been replaced with the generated audio. " +
                  "If the slide has animations or timeline cue points timed to the previous audio, they may no longer line up. " +
                  "This is only a precaution; the slide may have neither. " +
                  "In one short, low-key sentence, let the user know to check their timing if they had anything synced to the old audio, without implying they must act. " +
                  "Offer to re-align built-in animation timings if needed; if they want that help, switch to the Built In Animator agent. " +
                  "You cannot move cue points, so do not offer to; any cue point changes are theirs to make on the timeline. " +
                  "Do not mention agent names to the user."
                : "The audio on the specified marker has been replaced with the generated audio."
            : "The audio has been inserted.";

        // The tool result carries the ShapeId and AssetId reported by the apply step, and no
        // separate message is passed.
        return ToolResult.Success(new InsertGeneratedAudioToolResult(messageToModel, applyResult.ShapeId, applyResult.AssetId, isReplace), message: null);
    }

    /// <summary>
    /// Builds what to apply and where, returning either a result or an error. The bool reports
    /// whether existing audio is being replaced. It is set true on the unknown-target failure, but
    /// the caller returns errorResult before reading it.
    /// </summary>
    private (AiAudioResult? Result, bool IsReplace, IToolResult? ErrorResult) ResolveAiAudioResult(
        InsertGeneratedAudioToolArgs args,
        AudioIterationData iterationData)
    {
        // Sfx iterations become sound effects, and every other generation type is treated as
        // text-to-speech.
        var kind = iterationData.AudioType == AiAudioGenerationType.Sfx
            ? AiSoundType.SoundEffects
            : AiSoundType.TextToSpeech;
        var displayName = ResolveAssetDisplayName(iterationData);
        // A blank ShapeName yields null, meaning no name override is passed on.
        var shapeNameOverride = string.IsNullOrWhiteSpace(args.ShapeName)
            ? null
            : LabelHelper.MakeDisplayName(args.ShapeName);

        if (!string.IsNullOrWhiteSpace(args.TargetShapeId))
        {
            // The id is trimmed before lookup, so " abc " is looked up as "abc".
            var shape = ResolveTargetShape(args.TargetShapeId.Trim());
            // Ids that resolve to nothing give a null target and fail here. So do shapes that are
            // not a sound, a slide marker or a 360 marker.
            var target = CreateTargetFromShape(shape);
            if (target is null)
            {
                return (
                    null,
                    true,
                    ToolResult.Failure($"Could not find a replaceable audio target with ShapeId \"{args.TargetShapeId.Trim()}\"."));
            }

            // The shape is non-null here, because a null shape would have produced a null target
            // above. Playable audio decides between replace and insert, so an empty marker gets
            // InsertNew even though a target was named.
            var hasAudio = ProjectAudioShapeEnumerator.HasPlayableAudio(shape!);
            var resultType = hasAudio
                ? AiAudioResultType.ReplaceExisting
                : AiAudioResultType.InsertNew;
            // The shape-name override is passed only for sound targets; markers receive null.
            return (
                new AiAudioResult(
                    resultType,
                    iterationData.AudioFilePath,
                    displayName,
                    kind,
                    iterationData.GenerationData,
                    target,
                    iterationData.CaptionsFilePath,
                    default,
                    iterationData.WordTimings,
                    false,
                    target.Type == AiAudioResultTargetType.Sound ? shapeNameOverride : null),
                hasAudio,
                null);
        }

        ISlideBase targetSlide;
        if (!string.IsNullOrWhiteSpace(args.SlideId))
        {
            // The null-forgiving operator only silences the compiler, and the null check below
            // still runs.
            targetSlide = projectModelHelper.GetSlideBaseFromId(args.SlideId.Trim())!;
            if (targetSlide is null)
            {
                return (
                    null,
                    false,
                    ToolResult.Failure($"Could not find the slide with id {args.SlideId.Trim()}"));
            }
        }
        else
        {
            // Without a SlideId the slide open in the editor is used, and having none open is an
            // error.
            targetSlide = storylineContext.CurrentSlideBase!;
            if (targetSlide is null)
            {
                return (
                    null,
                    false,
                    ToolResult.Failure("Open a slide in slide view before inserting audio, or provide a SlideId."));
            }
        }

        // Inserting onto a slide always uses InsertNew and reports IsReplace as false.
        return (
            new AiAudioResult(
                AiAudioResultType.InsertNew,
                iterationData.AudioFilePath,
                displayName,
                kind,
                iterationData.GenerationData,
                AiAudioResultTarget.Create(targetSlide),
                iterationData.CaptionsFilePath,
                default,
                iterationData.WordTimings,
                false,
                shapeNameOverride),
            false,
            null);
    }

    /// <summary>
    /// Label precedence is non-blank TTS text or SFX prompt, then a non-blank iteration Label, then
    /// the audio file name without extension. For example, a path ending in clip_01.wav gives
    /// clip_01. Whichever text wins is passed through LabelHelper.MakeDisplayName.
    /// </summary>
    private static string ResolveAssetDisplayName(AudioIterationData iterationData)
    {
        var label = iterationData.GenerationData switch
        {
            AiAudioTtsGenerationData tts when !string.IsNullOrWhiteSpace(tts.Text) => tts.Text,
            AiAudioSfxGenerationData sfx when !string.IsNullOrWhiteSpace(sfx.Prompt) => sfx.Prompt,
            _ => null
        };

        label ??= string.IsNullOrWhiteSpace(iterationData.Label)
            ? Path.GetFileNameWithoutExtension(iterationData.AudioFilePath)
            : iterationData.Label;

        return LabelHelper.MakeDisplayName(label);
    }

    /// <summary>
    /// Tries the project model's id lookup first, then falls back to
    /// ProjectAudioShapeEnumerator.FindByUniqueKey over the current project, which is assumed
    /// non-null at that point.
    /// </summary>
    private IShape? ResolveTargetShape(string targetShapeId)
    {
        return projectModelHelper.GetShapeFromId(targetShapeId)
               ?? ProjectAudioShapeEnumerator.FindByUniqueKey(storylineContext.Project!, targetShapeId);
    }

    /// <summary>
    /// The first matching arm wins, so a shape that also implements ISound is treated as a sound
    /// rather than a marker.
    /// </summary>
    private static AiAudioResultTarget? CreateTargetFromShape(IShape? shape)
    {
        return shape switch
        {
            ISound sound => AiAudioResultTarget.Create(sound),
            IMarkerShape marker => AiAudioResultTarget.Create(marker),
            IThreeSixtyDegreeMediaMarker marker360 => AiAudioResultTarget.Create(marker360),
            _ => null
        };
    }

    /// <summary>
    /// insert_type is always manual here, while the action and task type vary with replacement and
    /// audio type. For example, a replaced SFX reports audio_replaced with sound_effect:generate.
    /// </summary>
    private void TrackInsertedAnalytics(AudioIterationData iterationData, bool replaceExisting)
    {
        var analyticsAction = replaceExisting ? InsertActionReplaced : InsertActionCreated;
        var interactionSetTaskType = iterationData.AudioType == AiAudioGenerationType.Sfx
            ? SfxInteractionSetTaskType
            : TtsInteractionSetTaskType;
        var properties = new Dictionary<string, object?>
        {
            ["insert_type"] = "manual",
            ["insert_action"] = analyticsAction
        };
        chatAnalyticsReporter.TrackContentInserted(properties, interactionSetTaskType, AudioResourceType);
    }
}
