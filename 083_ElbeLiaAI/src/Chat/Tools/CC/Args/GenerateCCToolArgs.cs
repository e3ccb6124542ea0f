/*
 * Arguments for generating captions: a required shape id, and an override flag that defaults to
 * false.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
namespace ElbeLia.AI.Chat.Tools.CC.Args;

sealed class GenerateCCToolArgs
{
    [JsonRequired]
    [Description("The id of the shape with media")]
    public string ShapeId { get; set; }

    [Description("Confirm replace existing Closed Captions")]
    public bool ConfirmOverride { get; set; }
}
