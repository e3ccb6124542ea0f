/*
 * Holds one part of a message's content: its kind, which defaults to text, and a string holding
 * either text or an image URI.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePack.MessagePackObject]
public class ChatMessageContentPart
{
    [Newtonsoft.Json.JsonProperty("type")]
    [MessagePack.Key("Type")]
    public ChatMessageContentPartType Type { get; set; } = ChatMessageContentPartType.Text;

    [Newtonsoft.Json.JsonProperty("text_or_image_uri")]
    [MessagePack.Key(nameof(TextOrImageUri))]
    public string? TextOrImageUri { get; set; }
}
