using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI;

#nullable enable

/// <summary>
///     Represents a single chat response chunk for the Stream Chat Completion API.
/// </summary>
[MessagePackObject(true)]
public sealed class ChatChunkChoice
{
    /// <summary>
    ///     Gets or sets the message delta associated with this choice. May be <c>null</c>
    /// </summary>
    public ChatCompletionMessage? Delta { get; set; }

    /// <summary>
    /// Nullable because a chunk may omit finish_reason, whereas ChatChoice's non-nullable field
    /// falls back to the enum default.
    /// </summary>
    [JsonProperty("finish_reason")]
    public ChatFinishReason? FinishReason { get; set; }
}

#nullable restore
