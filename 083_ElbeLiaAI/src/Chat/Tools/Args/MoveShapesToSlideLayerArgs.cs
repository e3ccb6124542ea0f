/*
 * Carries the arguments for moving shapes onto a layer: the shape ids and one target layer id,
 * both required in the JSON.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class MoveShapesToSlideLayerArgs
{
    [JsonRequired]
    [property: Description(
        "Ids of shapes to move (top-level objects on the slide/layer; grouped shapes move as a unit when a child id is resolved to the group root).")]
    public required string[] ShapeIds { get; init; }

    /// <summary>
    /// One id field covers both cases, and the base layer is addressed by the slide's own id.
    /// </summary>
    [JsonRequired]
    [property: Description(
        "Target layer id: use the root slide id (same as SlideId in context) for the base layer, or a slide layer id from GetSlideContext SlideLayers for a layer.")]
    public required string TargetLayerId { get; init; }
}
