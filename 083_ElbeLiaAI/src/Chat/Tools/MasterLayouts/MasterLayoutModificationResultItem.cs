using ElbeLia.AI.Analytics;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;

/// <summary>
/// Result row for one master or layout change; the layout id fills the base id slot.
/// </summary>
internal sealed class MasterLayoutModificationResultItem : ToolGroupedResultItem
{
    /// <summary>
    /// Layout names are plain text, not anchored to a shape.
    /// </summary>
    public override bool UsesAnchoredShapeTitleFormatting => false;

    public MasterLayoutModificationResultItem(
        bool isSuccess,
        string layoutId,
        string title,
        string description,
        ResponseType responseType,
        string errorMessage = null)
        : base(isSuccess, layoutId, title, description, responseType, errorMessage)
    {
    }
}
