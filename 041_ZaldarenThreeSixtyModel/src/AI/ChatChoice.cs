using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI;

#nullable enable

/// <summary>
///     Represents a single completion choice for a chat completion response.
/// </summary>
[MessagePackObject(true)]
public sealed class ChatChoice
{
    /// <summary>
    ///     Gets the chat message associated with this choice. May be null if no message is present.
    /// </summary>
    public ChatCompletionMessage? Message { get; set; }

    /// <summary>
    ///     Gets the reason the model stopped generating tokens for this completion choice.
    /// </summary>
    [JsonProperty("finish_reason")]
    public ChatFinishReason FinishReason { get; set; }
}

#nullable restore
