/*
 * Combines the query executor, the search text box and the media type combo box into one query
 * that can be updated from view options.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IStockMediaQuery : IExecuter, ISearchTextBox, IComboBox<StockMediaType>
{
    void Update(IViewOptions viewOptions);
}
