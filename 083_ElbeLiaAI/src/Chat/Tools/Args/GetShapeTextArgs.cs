/*
 * Names the shape whose text is read; ObjectId must appear in the JSON and cannot change after
 * binding.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GetShapeTextArgs
{
    [JsonRequired]
    [Description("The Id of the shape to get text from.")]
    public string ObjectId { get; init; }
}
