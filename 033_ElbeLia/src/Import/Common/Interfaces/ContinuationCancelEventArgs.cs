/*
 * Cancel event arguments that carry an error state and a flag saying whether continuing is
 * allowed. The one-argument constructor sets the flag to true.
 */
using System.ComponentModel;

namespace ElbeLia.Import.Common.Interfaces;

public sealed class ContinuationCancelEventArgs : CancelEventArgs
{
	public object ErrorState { get; }

	public bool AllowContinue { get; }

	public ContinuationCancelEventArgs(object errorState) : this(errorState, true)
	{
	}

	public ContinuationCancelEventArgs(object errorState, bool allowContinue)
	{
		ErrorState = errorState;
		AllowContinue = allowContinue;
	}
}
