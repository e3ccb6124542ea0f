/*
 * Tracks one item's state and download percent, raising StateChanged and DownloadProgressed
 * events.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface IMetaItemState : IDisposable
{
	event EventHandler StateChanged;
	event EventHandler DownloadProgressed;

	State State { get; }
	int ProgressPercent { get; }
}
