/*
 * One required argument: the audio or video shape whose captions editor opens.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
namespace ElbeLia.AI.Chat.Tools.CC.Args;

sealed class OpenClosedCaptionsEditorToolArgs
{
    [JsonRequired]
    [Description("The id of the shape with audio or video that supports closed captions")]
    public string ShapeId { get; set; }
}
