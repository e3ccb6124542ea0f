/*
 * Arguments for moving or copying shapes between a slide's base layer and its slide layers.
 * ShapeIds and TargetLayerId are required on deserialization, while SourceLayerId,
 * CopyInsteadOfMove and GroupedChildTransferScope are optional refinements. The descriptions
 * script a retry for grouped children: the first call leaves the scope unset, and a second call
 * with the same ids carries the user's choice.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Args;

using JetBrains.Annotations;
using System.ComponentModel;
using System.Text.Json.Serialization;

internal sealed class MoveShapesToSlideLayerToolArgs
{
    [JsonRequired]
    [Description(
        "Ids of shapes to move. Pass a group id to move the whole group, or list every leaf shape id in a group to move the whole group without a prompt. Pass a partial child id without groupedChildTransferScope on the first call—the tool returns a message so you can ask the user in chat. After they choose, retry with groupedChildTransferScope moveChildOnly or moveWholeGroup. Other parented shapes resolve to their top-level root.")]
    public string[] ShapeIds { get; init; } = null!;

    [JsonRequired]
    [Description(
        "Target layer id: use the root slide id (same as SlideId in context) for the base layer, or a slide layer id from GetSlideContext SlideLayers for a layer.")]
    public string TargetLayerId { get; init; } = null!;

    /// <summary>
    /// Null means no check of where the shapes currently sit is requested.
    /// </summary>
    [Description(
        "Optional. Root slide id or slide layer id where the listed shapes are expected to reside before the move. Pass this when the active layer or UI context may not match the shapes you intend (e.g. after add/select layer). Shapes not on this layer are skipped with a clear reason. Omit if all shape ids are unambiguous.")]
    [CanBeNull]
    public string SourceLayerId { get; init; }

    [Description(
        "When true, duplicates shapes onto the target layer (same positions as originals) and leaves source shapes unchanged; when false (default), moves shapes.")]
    public bool CopyInsteadOfMove { get; init; }

    /// <summary>
    /// Kept nullable because null carries meaning here: it marks the first call, before the user
    /// has chosen a scope.
    /// </summary>
    [Description(
        "When shapeIds includes a grouped child (not the group id), omit on the first call—the tool returns a message so you can ask the user in chat. After they choose, set moveChildOnly or moveWholeGroup and retry with the same shapeIds.")]
    public GroupedChildTransferScope? GroupedChildTransferScope { get; init; }
}
