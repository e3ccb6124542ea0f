/*
 * Argument model for a tool call that switches an existing shape's renderer type; JSON
 * deserialization fails if either property is absent.
 */
namespace ElbeLia.AI.Chat.Tools.Args;

using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design;

internal sealed class ChangeShapeTypeArgs
{
    [JsonRequired]
    [Description("The ID of the shape to change the type of")]
    public string ShapeId { get; set; }

    [JsonRequired]
    [Description("The type of shape to apply")]
    public ShapeRendererType NewShapeType { get; init; }
}
