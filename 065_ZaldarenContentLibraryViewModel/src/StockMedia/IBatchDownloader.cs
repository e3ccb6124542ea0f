/*
 * Extends the shared batch downloader for stock media, so that it also exposes the downloaded
 * results and can be disposed.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    public interface IBatchDownloader : Zaldaren.ContentLibrary.ViewModel.IBatchDownloader, IDisposable
    {
        IEnumerable<StockMediaResult> DownloadedStockMedia { get; }
    }
}
