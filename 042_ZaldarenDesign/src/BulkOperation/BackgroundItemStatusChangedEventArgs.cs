/*
 * Event data that carries two flags for a background item's status change: whether generation
 * succeeded and whether it was canceled.
 */
using System;
namespace Zaldaren.Design.BulkOperation;

public sealed class BackgroundItemStatusChangedEventArgs : EventArgs
{
	public bool GenerationSucceeded { get; }

	public bool IsCanceled { get; }

	public BackgroundItemStatusChangedEventArgs(bool generationSucceeded, bool isCanceled)
	{
		GenerationSucceeded = generationSucceeded;
		IsCanceled = isCanceled;
	}
}
