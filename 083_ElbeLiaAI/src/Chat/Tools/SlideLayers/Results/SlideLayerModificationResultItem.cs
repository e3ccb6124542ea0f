/*
 * Outcome row for a single slide layer change. It passes every constructor argument unchanged to
 * ToolGroupedResultItem and only sets UsesAnchoredShapeTitleFormatting to false, even when a shape
 * id is supplied.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Results;

using Analytics;

internal sealed class SlideLayerModificationResultItem : ToolGroupedResultItem
{
    public SlideLayerModificationResultItem(
        bool isSuccess,
        string? shapeId,
        string title,
        string description,
        ResponseType responseType,
        string? errorMessage = null)
        : base(isSuccess, shapeId, title, description, responseType, errorMessage)
    {
    }

    public override bool UsesAnchoredShapeTitleFormatting => false;
}
