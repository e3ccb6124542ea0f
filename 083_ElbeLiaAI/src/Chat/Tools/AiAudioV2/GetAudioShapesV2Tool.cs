using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2;

/// <summary>
/// Lists the project's audio: every sound shape, slide marker and 360 marker with a playable
/// asset, and the markers that have no audio yet.
/// </summary>
[Description("Returns the audio in the project: audio shapes, slide markers and 360 markers, each with its ShapeId, AssetId, AudioKind (AiTts, AiSfx, LegacyTts, Audio, or Empty for a marker without audio), Container, location, and the generation settings of AI audio. Use a ShapeId as TargetShapeId in InsertGeneratedAudioV2Tool to replace that audio.")]
internal sealed class GetAudioShapesV2Tool : AsyncToolBase<EmptyToolArgs>
{
    private readonly IStorylineContext storylineContext;
    private readonly IAiVoicesManager voicesManager;
    private readonly TimeProvider timeProvider;
    private readonly JoinableTaskFactory joinableTaskFactory;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetAudioShapesV2Tool(
        IStorylineContext storylineContext,
        IAiVoicesManager voicesManager,
        TimeProvider timeProvider,
        JoinableTaskFactory joinableTaskFactory)
    {
        this.storylineContext = storylineContext;
        this.voicesManager = voicesManager;
        this.timeProvider = timeProvider;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        EmptyToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (!Features.AiAudioVoicesV2.IsAvailable())
        {
            return ToolResult.Failure(AiAudioFailureMessages.ToolsUnavailable);
        }

        // The voices name the voice of each AI voiceover.
        await voicesManager.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        return ToolResult.Success(GetAudioShapes(storylineContext, voicesManager, timeProvider.GetUtcNow()));
    }

    /// <summary>
    /// One snapshot time for every shape, so the voices' expiry agrees within one answer.
    /// </summary>
    internal static AudioShapeModel[] GetAudioShapes(IStorylineContext storylineContext, IAiVoicesManager voicesManager, DateTimeOffset now) =>
        ProjectAudioShapeEnumerator.EnumerateShapes(storylineContext.Project, includeEmptyMarkers: true)
            .Select(shape => AudioShapeModel.TryCreate(shape, voicesManager, now))
            .Where(model => model is not null)
            .ToArray();
}
