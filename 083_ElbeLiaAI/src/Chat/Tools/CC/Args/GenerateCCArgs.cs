/*
 * Targets one media shape for caption generation; ConfirmOverride binds as false when the key is
 * omitted.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.CC.Args;

internal sealed class GenerateCCArgs
{
    [JsonRequired]
    [Description("The id of the shape with media")]
    public string ShapeId { get; set; }

    [Description("Confirm replace existing Closed Captions")]
    public bool ConfirmOverride { get; set; }
}
