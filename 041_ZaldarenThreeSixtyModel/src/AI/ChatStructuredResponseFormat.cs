/*
 * Describes a requested structured response: a name, a strict flag and the schema carried as a raw
 * JSON string.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePack.MessagePackObject()]
public class ChatStructuredResponseFormat
{
    [MessagePack.Key("Name")]
    public string? Name { get; set; }

    [MessagePack.Key("Strict")]
    public bool Strict { get; set; }

    [MessagePack.Key(nameof(SchemaJson))]
    public string? SchemaJson { get; set; }
}
