/*
 * Declares the stock media result list. It holds the search state, an error message, the item
 * aspect ratio and text height, and a more-available flag. It pages with LoadMore and saves query
 * info from a selection.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IStockMediaItems : IItems
{
    StockMediaSearchState SearchState { get; }

    string ErrorMessage { get; }

    bool HasMoreAvailable { get; }

    float ItemAspectRatio { get; }

    int ItemTextHeight { get; }

    void LoadMore();

    void SaveQueryInfo(ISelection<IStockMedia> selection);
}
