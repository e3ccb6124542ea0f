using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat;

/// <summary>
/// The answer of a completion through <see cref="IChatClient"/>: its value (the text, or the object read from
/// the structured output), the messages the exchange added (tool calls and their results, the answer) and
/// why the model stopped.
/// </summary>
internal sealed class ChatResponse<T>
{
    public ChatResponse(T value, IReadOnlyList<ChatMessage> newMessages, ChatFinishReason? finishReason)
    {
        Value = value;
        NewMessages = newMessages;
        FinishReason = finishReason;
    }

    public T Value { get; }

    public IReadOnlyList<ChatMessage> NewMessages { get; }

    public ChatFinishReason? FinishReason { get; }
}
