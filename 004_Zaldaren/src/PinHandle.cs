/*
 * Holds a raw IPin pointer together with an amount of memory pressure reported to the garbage
 * collector, and keeps the GC's figure in step with memoryPressure. Every reset path first
 * reconciles the reported pressure with the new amount, then stores the pointer through
 * PinHolder.resetPtr. Disposing clears both the pressure and the pointer, whether or not it was
 * called explicitly.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;

internal class PinHandle : IDisposable
{
	protected unsafe IPin* pin;
	/// <summary>
	/// Net bytes reported to the GC for this handle. A negative value means pressure was removed,
	/// and that amount is added back on release.
	/// </summary>
	protected long memoryPressure;

	public unsafe PinHandle()
	{
		pin = null;
		memoryPressure = 0L;
	}

	private unsafe void ReleasePin()
	{
		long currentPressure = memoryPressure;
		// Undoes the net amount. With 100 reported it calls RemoveMemoryPressure(100), with -100
		// it calls AddMemoryPressure(100), and with zero it calls neither, because both GC methods
		// reject sizes that are not positive.
		if (0L < currentPressure)
			GC.RemoveMemoryPressure(currentPressure);
		else if (currentPressure < 0L)
			GC.AddMemoryPressure(-currentPressure);
		memoryPressure = 0L;

		((PinHolder)this).resetPtr(null);
	}

	[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
	private unsafe void FinalizePin()
	{
		long currentPressure = memoryPressure;
		if (0L < currentPressure)
			GC.RemoveMemoryPressure(currentPressure);
		else if (currentPressure < 0L)
			GC.AddMemoryPressure(-currentPressure);
		memoryPressure = 0L;

		((PinHolder)this).resetPtr(null);
	}

	public unsafe void reset()
	{
		long currentPressure = memoryPressure;
		if (0L < currentPressure)
			GC.RemoveMemoryPressure(currentPressure);
		else if (currentPressure < 0L)
			GC.AddMemoryPressure(-currentPressure);
		memoryPressure = 0L;

		((PinHolder)this).resetPtr(null);
	}

	public unsafe void reset(IPin* p)
	{
		long currentPressure = memoryPressure;
		if (0L < currentPressure)
			GC.RemoveMemoryPressure(currentPressure);
		else if (currentPressure < 0L)
			GC.AddMemoryPressure(-currentPressure);
		memoryPressure = 0L;

		((PinHolder)this).resetPtr(p);
	}

	public unsafe void reset(IPin* p, long memoryPressure)
	{
		long currentPressure = this.memoryPressure;
		// Only the difference is reported. Going from 100 to 40 removes 60, going from 40 to 100
		// adds 60, and equal amounts make no GC call.
		if (memoryPressure < currentPressure)
			GC.RemoveMemoryPressure(currentPressure - memoryPressure);
		else if (currentPressure < memoryPressure)
			GC.AddMemoryPressure(memoryPressure - currentPressure);
		this.memoryPressure = memoryPressure;

		((PinHolder)this).resetPtr(p);
	}

	public unsafe IPin* Get()
	{
		return pin;
	}

	public static unsafe implicit operator IPin*(PinHandle sptr)
	{
		return sptr.pin;
	}

	public long MemoryPressure
	{
		get
		{
			return memoryPressure;
		}
		set
		{
			long currentPressure = memoryPressure;
			if (value < currentPressure)
				GC.RemoveMemoryPressure(currentPressure - value);
			else if (currentPressure < value)
				GC.AddMemoryPressure(value - currentPressure);
			memoryPressure = value;
		}
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleasePin();
		}
		else
		{
			FinalizePin();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public static unsafe IPin* op_MemberSelection(PinHandle sptr)
	{
		return sptr.pin;
	}

	public static unsafe implicit operator bool(PinHandle sptr)
	{
		return sptr.pin != null;
	}
}
