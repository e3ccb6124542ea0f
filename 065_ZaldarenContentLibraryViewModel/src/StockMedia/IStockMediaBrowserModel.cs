/*
 * Declares the stock media browser view model. It exposes the accept, load-more and search
 * controls, a media type combo box, a query executor, the selection and the result items. It also
 * gives the current type, a video preview and the view options.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IStockMediaBrowserModel : IBrowserModel
{
    IAcceptButton AcceptButton { get; }

    IUpdateableButton LoadMoreButton { get; }

    ISearchTextBox SearchTextBox { get; }

    IComboBox<StockMediaType> ComboBox { get; }

    IExecuter QueryExecutor { get; }

    ISelection<IStockMedia> Selection { get; }

    StockMediaType StockMediaType { get; }

    IStockMediaItems Items { get; }

    IVideoPreview VideoPreview { get; }

    IViewOptions ViewOptions { get; }
}
