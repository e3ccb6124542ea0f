/*
 * Models one chat message: its text content, its sender role, optional tool calls and optional
 * refusal text. Newtonsoft.Json reads and writes it under snake_case names, while MessagePack uses
 * PascalCase string keys.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

using Newtonsoft.Json;

/// <summary>
/// Object representing the content of a message within a chat-completion API request.
///
/// https://platform.openai.com/docs/guides/text-generation/chat-completions-api
/// </summary>
[MessagePack.MessagePackObject]
public class ChatCompletionMessage
{
    [JsonConstructor()]
    public ChatCompletionMessage()
    { }

    [JsonProperty("content")]
    [MessagePack.Key("Content")]
    public string? Content { get; set; }

    [JsonProperty("role")]
    [MessagePack.Key("Role")]
    public ChatMessageRole Role { get; set; } = ChatMessageRole.Assistant;

    [JsonProperty("tool_calls")]
    [MessagePack.Key("ToolCalls")]
    public ChatToolCall[]? ToolCalls { get; set; }

    [JsonProperty("refusal")]
    [MessagePack.Key("Refusal")]
    public string? Refusal { get; set; }
}
