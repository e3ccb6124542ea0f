/*
 * Holds the deserialized tool arguments: a required id of a shape with media, plus an optional
 * flag confirming that existing closed captions may be replaced.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GenerateCCArgs()
{
    [JsonRequired]
    [Description("The id of the shape with media")]
    public string? ShapeId { get; set; }

    [Description("Confirm replace existing Closed Captions")]
    public bool ConfirmOverride { get; set; }
}
