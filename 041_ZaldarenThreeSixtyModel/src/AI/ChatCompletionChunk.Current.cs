/*
 * Holds one streamed piece of a chat completion. The shortcut properties are ignored by
 * MessagePack and read only the first choice's delta.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model.AI;

using MessagePack;
using Newtonsoft.Json;

[MessagePackObject(true)]
public sealed class ChatCompletionChunk
{
    public string Id { get; set; }
    
    public int Created { get; set; }

    public string Model { get; set; }
    
    public ChatTokenUsage Usage { get; set; }

    public ChatChunkChoice[] Choices { get; set; }

    [IgnoreMember]
    public IReadOnlyList<ChatToolCall> ToolCalls => Choices.Length == 0 ? Array.Empty<ChatToolCall>() : Choices[0].Delta.ToolCalls;

    [IgnoreMember]
    public ChatFinishReason? FinishReason => Choices.Length == 0 ? null : Choices[0].FinishReason;
    
    [IgnoreMember]
    public string Content => Choices.Length == 0 ? null : Choices[0].Delta.Content;
}
