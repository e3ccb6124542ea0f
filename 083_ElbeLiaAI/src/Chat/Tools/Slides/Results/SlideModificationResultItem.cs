/*
 * Slide-level grouped-result row that turns off anchored shape-title formatting and otherwise
 * hands all its data to ToolGroupedResultItem unchanged.
 */
using ElbeLia.AI.Analytics;

namespace ElbeLia.AI.Chat.Tools.Slides.Results;

/// <summary>
/// Placeholder for chat tool grouped results
/// </summary>
internal class SlideModificationResultItem : ToolGroupedResultItem
{
    /// <inheritdoc />
    public override bool UsesAnchoredShapeTitleFormatting => false;

    /// <summary>
    /// errorMessage defaults to null, so success rows can leave it out.
    /// </summary>
    public SlideModificationResultItem(bool isSuccess, string slideId, 
        string title, string description, ResponseType responseType, string? errorMessage = null)
        : base(isSuccess, slideId, title, description, responseType, errorMessage)
    {
    }
}
