/*
 * Declares the stock media factory. It builds a browser model from a color table, the connection
 * status, a URL handler, in-product content, an optional starting media type, a multi-select flag
 * and the allowed types. It also builds a batch downloader for chosen media with its type and
 * query.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IDependencyInjector
{
    IStockMediaBrowserModel Create(
        IMetroColorTable metroColorTable,
        ConnectionStatus connectionStatus,
        IUrlHandler urlHandler,
        IInProductContent inProductContent,
        StockMediaType? stockMediaType,
        bool multiSelect,
        IEnumerable<StockMediaType> allowedStockMediaTypes);

    IBatchDownloader CreateBatchDownloader(IEnumerable<IStockMedia> stockMedia, StockMediaType stockMediaType,
        string searchQuery);
}
