/*
 * Starts downloads by URI, reports whether each is downloading or downloaded, and raises
 * DownloadCompleted.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia;

using System;

internal interface IEventedDownloader : IDisposable
{
	event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;
	bool IsDownloading(Uri uri);
	bool IsDownloaded(Uri uri);
	void StartDownload(Uri uri);
}
