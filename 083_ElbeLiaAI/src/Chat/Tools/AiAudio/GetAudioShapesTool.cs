using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Lists the project's audio shapes, slide markers and 360 markers, as GetAudioShapesV2Tool does,
/// for the first audio tool set.
/// </summary>
[Description("Returns the audio in the project: audio shapes, slide markers and 360 markers, each with its ShapeId, AssetId, AudioKind (AiTts, AiSfx, LegacyTts, Audio, or Empty for a marker without audio), Container, location, and the generation settings of AI audio. Use a ShapeId as TargetShapeId in InsertGeneratedAudioTool to replace that audio.")]
internal sealed class GetAudioShapesTool : AsyncToolBase<EmptyToolArgs>
{
    private readonly IStorylineContext storylineContext;
    private readonly IAiVoicesManager voicesManager;
    private readonly TimeProvider timeProvider;
    private readonly JoinableTaskFactory joinableTaskFactory;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetAudioShapesTool(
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
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        return ToolResult.Success(GetAudioShapesV2Tool.GetAudioShapes(storylineContext, voicesManager, timeProvider.GetUtcNow()));
    }
}
