/*
 * Carries a chat completion chunk's id, creation number, model, choice array and optional token
 * usage, serialized by MessagePack under string keys.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

using MessagePack;

[MessagePackObject]
public class ChatCompletionChunk
{
    [Key("Id")]
    public string? Id { get; set; }

    [Key("Created")]
    public int Created { get; set; }

    [Key("Model")]
    public string? Model { get; set; }

    [Key("Choices")]
    public ChatChunkChoice[]? Choices { get; set; }

    [Key("Usage")]
    public ChatTokenUsage? Usage { get; set; }
}
