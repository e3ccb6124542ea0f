/*
 * Holds an import context and a cancellation flag, both settable.
 */
namespace ElbeLia.Capture.Recording;

public sealed class AsyncCompleteContext
{
	#region Properties

	public IRecordingImportContext ImportContext
	{
		get;
		set;
	}

	public bool Cancelled
	{
		get;
		set;
	}

	#endregion
}
