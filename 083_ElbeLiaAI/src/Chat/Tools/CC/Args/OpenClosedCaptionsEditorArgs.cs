/*
 * Names the media shape whose caption editor is opened; ShapeId must appear in the JSON or binding
 * fails.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.CC.Args;

internal sealed class OpenClosedCaptionsEditorArgs
{
    [JsonRequired]
    [Description("The id of the shape with audio or video that supports closed captions")]
    public string ShapeId { get; set; }
}
