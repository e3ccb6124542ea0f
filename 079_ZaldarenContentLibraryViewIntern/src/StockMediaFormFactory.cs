/*
 * Creates the stock media dialogs as IForm: a browser for a browser model, or a download form for
 * a batch downloader.
 */
#region

using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Drawing;
using Zaldaren.Model;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class StockMediaFormFactory : IStockMediaFormFactory
{
    public IForm Create(IStockMediaBrowserModel stockMediaBrowserModel)
    {
        return new StockMediaBrowser(stockMediaBrowserModel);
    }

    public IForm Create(IBatchDownloader batchDownloader)
    {
        return new DownloadForm(batchDownloader);
    }
}
