using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Returns the audio tag guidance of GetTtsAudioTagsV2Tool, naming this tool set's models tool.
/// </summary>
[Description("Returns guidance for ElevenLabs audio tags used inside TTS script text. Call before writing expressive delivery, emotion, whispers, laughs, accents, sound effects, or other performance cues in Text. Audio tags only work with models whose SupportsAudioTags is true in GetTtsModelsTool.")]
internal sealed class GetTtsAudioTagsTool : SyncToolBase<EmptyToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup) =>
        ToolResult.Success(GetTtsAudioTagsV2Tool.Guidance.Replace(nameof(GetTtsModelsV2Tool), nameof(GetTtsModelsTool)));
}
