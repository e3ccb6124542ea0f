/*
 * Declares one stock media result with an id, optional attribution text, and actions that show a
 * preview or the attribution.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IStockMediaItem : IItem
{
    string Id { get; }

    bool HasAttribution { get; }

    string AttributionText { get; }

    void ShowPreview();

    void ShowAttribution();
}
