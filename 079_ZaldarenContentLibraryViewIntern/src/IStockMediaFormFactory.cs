namespace Zaldaren.ContentLibrary.View.Internal;

using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Model;

/// <summary>
/// A form factory to help create the stock media browser forms.
/// </summary>
internal interface IStockMediaFormFactory
{
    /// <summary>
    /// Creates the stock media browser form.
    /// </summary>
    /// <param name="stockMediaBrowserModel">The browser model to bind to the browser form.</param>
    /// <returns>A new instance of the stock media browser form.</returns>
    IForm Create(IStockMediaBrowserModel stockMediaBrowserModel);

    /// <summary>
    /// Creates the batch download stock media form.
    /// </summary>
    /// <param name="batchDownloader">The batch downloader to bind to the browser form.</param>
    /// <returns>A new instance of the batch download stock media form.</returns>
    IForm Create(IBatchDownloader batchDownloader);
}
