using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// Lists the TTS models and their details for picking a ModelId.
/// </summary>
[Description("Returns the TTS models available for generating voiceovers, including supported languages and which generation settings each model supports. Use when choosing a ModelId for GenerateAiAudioTool or when the user asks about models or language support.")]
internal sealed class GetTtsModelsTool : AsyncToolBase<EmptyToolArgs>
{
    private readonly ITtsModels ttsModels;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetTtsModelsTool(ITtsModels ttsModels)
    {
        this.ttsModels = ttsModels;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        EmptyToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        TtsModelWithDetails[] models = await ttsModels.GetModelsWithDetailsAsync(cancellationToken).ConfigureAwait(false);
        return models.Length == 0
            ? ToolResult.Failure(ToolFailureMessages.AiAudioTtsModelsFetchProblem)
            : ToolResult.Success(models.Select(TtsModelInfo.From).ToArray());
    }
}
