/*
 * Holds optional per-turn writer context and appends it as a rendered text block to the most
 * recent user message before the message list goes to the agent. The block is built once from
 * Writer.Contexts and cached in writerContextBlock. Later calls on the same instance reuse that
 * first rendering, even if the contexts have changed since.
 */
using Zaldaren.ThreeSixty.Model.AI;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Additional per-turn context appended to the latest user message.
/// </summary>
internal sealed class ChatTurnContext(TextTurnContext? writer = null)
{
    public TextTurnContext? Writer { get; } = writer;
    private string? writerContextBlock;

    /// <summary>
    /// Appends <c>&lt;zaldaren_context&gt;</c> blocks to the last user message sent to the agent.
    /// </summary>
    public void DecorateLatestUserMessage(IList<ChatMessage>? messages)
    {
        // A null message list, an empty list, or a list with no user message ends here unchanged.
        var lastUserMessage = messages?.LastOrDefault(candidate => candidate.Role == ChatMessageRole.User);
        if (lastUserMessage is null) return;

        // Nothing is appended unless the writer exists and has at least one context.
        if (Writer?.Contexts is { Count: > 0 } writerContexts)
        {
            writerContextBlock ??= TextPromptContext.BuildContextBlock(writerContexts);
            var contentParts = lastUserMessage.ContentParts;
            // In a multi-part message the block goes on the last text part, and an empty text part
            // is added first if there is none. Otherwise the plain Content string is extended.
            if (contentParts is { Count: > 0 })
            {
                var textPart = contentParts.LastOrDefault(part => part.Type == ChatMessageContentPartType.Text);
                if (textPart is null)
                {
                    textPart = new ChatMessageContentPart
                    {
                        Type = ChatMessageContentPartType.Text,
                        TextOrImageUri = string.Empty
                    };
                    contentParts.Add(textPart);
                }

                textPart.TextOrImageUri = $"{textPart.TextOrImageUri}{writerContextBlock}";
            }
            else
            {
                lastUserMessage.Content = $"{lastUserMessage.Content}{writerContextBlock}";
            }
        }
    }
}
