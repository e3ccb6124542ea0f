/*
 * Identifies captioned media to clear; ConfirmDeletion binds as false when omitted, so a request
 * without explicit confirmation carries false.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.CC.Args;

internal sealed class DeleteCaptionsArgs
{
    [JsonRequired]
    [Description("The id of the shape that has captionable audio or video")]
    public string ShapeId { get; set; }

    [Description("Must be true only after the user explicitly confirmed they want closed captions deleted from that media.")]
    public bool ConfirmDeletion { get; set; }
}
