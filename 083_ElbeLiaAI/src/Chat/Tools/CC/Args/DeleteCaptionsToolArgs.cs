/*
 * Arguments for deleting closed captions: a required media shape id and a confirmation flag.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
namespace ElbeLia.AI.Chat.Tools.CC.Args;

sealed class DeleteCaptionsToolArgs
{
    [JsonRequired]
    [Description("The id of the shape that has captionable audio or video")]
    public string ShapeId { get; set; }

    /// <summary>
    /// Being a plain bool, this reads false whenever the JSON omits it.
    /// </summary>
    [Description("Must be true only after the user explicitly confirmed they want closed captions deleted from that media.")]
    public bool ConfirmDeletion { get; set; }
}
