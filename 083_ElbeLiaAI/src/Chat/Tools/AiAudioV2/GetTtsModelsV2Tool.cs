/*
 * Lists the TTS models with their details for the chat, behind the AI Audio V2 feature gate. Each
 * model from the model source is mapped to a TtsModelInfo.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using Zaldaren.Configuration;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2
{
    [Description("Returns the TTS models available for generating voiceovers, including supported languages and which generation settings each model supports. Use when choosing a ModelId for GenerateAiAudioV2Tool or when the user asks about models or language support.")]
    internal sealed class GetTtsModelsV2Tool : AsyncToolBase<EmptyToolArgs>
    {
        private readonly ITtsModels ttsModels;

        public override ResponseType ResponseType => ResponseType.Conversation;

        public GetTtsModelsV2Tool(ITtsModels ttsModels)
        {
            this.ttsModels = ttsModels;
        }

        protected override async Task<IToolResult> ExecuteAsync(
            string toolCallId,
            EmptyToolArgs args,
            IUndoGroup undoGroup,
            CancellationToken cancellationToken)
        {
            if (!Features.AiAudioVoicesV2.IsAvailable())
            {
                return ToolResult.Failure("These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.");
            }

            // No main-thread work follows, so the continuation does not need to resume on the
            // caller's context.
            TtsModelWithDetails[] models = await ttsModels.GetModelsWithDetailsAsync(cancellationToken).ConfigureAwait(false);
            // An empty list is reported as a fetch failure rather than a success with no models.
            return models.Length == 0
                ? ToolResult.Failure("A problem occurred while trying to fetch TTS models.")
                : ToolResult.Success(models.Select(TtsModelInfo.From).ToArray());
        }
    }
}
