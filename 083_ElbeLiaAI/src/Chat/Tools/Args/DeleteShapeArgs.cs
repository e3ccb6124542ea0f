/*
 * Names the one shape to delete; ShapeId must appear in the JSON and is fixed once bound.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class DeleteShapeArgs
{
    [JsonRequired]
    [Description("The Id property of the shape to delete.")]
    public string ShapeId { get; init; }
}
