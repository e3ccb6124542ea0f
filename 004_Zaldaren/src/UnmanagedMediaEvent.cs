/*
 * Wraps a native IMediaEventEx pointer and keeps a signed memory-pressure figure matched with what
 * has been reported to the garbage collector. Every reset overload and the Dispose path first
 * adjust GC pressure so the collector's total moves to the new stored value, then pass the pointer
 * to the base class's resetPtr. Disposing releases through the same steps and suppresses
 * finalization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal class UnmanagedMediaEvent : MediaEventBase, IDisposable
{
	protected unsafe IMediaEventEx *MediaEvent;

	/// <summary>
	/// Signed amount currently counted against this object; a negative value is cancelled by adding
	/// its magnitude back.
	/// </summary>
	protected long memoryPressure;

	private unsafe void releaseSharedPtr()
	{
		long memoryPressure = this.memoryPressure;
		// Undo what was reported: positive pressure is removed and negative pressure is offset by
		// adding its absolute value, so zeroing the field afterwards leaves the GC total
		// consistent.
		if (0 < memoryPressure)
		{
			GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			GC.AddMemoryPressure(-memoryPressure);
		}
		this.memoryPressure = 0L;
		base.resetPtr(null);
	}

	[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Optimization false positive")]
	private unsafe void internalReleaseSharedPtr()
	{
		long memoryPressure = this.memoryPressure;
		if (0 < memoryPressure)
		{
			GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			GC.AddMemoryPressure(-memoryPressure);
		}
		this.memoryPressure = 0L;
		base.resetPtr(null);
	}

	public unsafe void reset()
	{
		long memoryPressure = this.memoryPressure;
		if (0 < memoryPressure)
		{
			GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			GC.AddMemoryPressure(-memoryPressure);
		}
		this.memoryPressure = 0L;
		base.resetPtr(null);
	}

	public unsafe void reset(IMediaEventEx *p)
	{
		long memoryPressure = this.memoryPressure;
		if (0 < memoryPressure)
		{
			GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			GC.AddMemoryPressure(-memoryPressure);
		}
		this.memoryPressure = 0L;
		base.resetPtr(p);
	}

	public unsafe void reset(IMediaEventEx *p, long memoryPressure)
	{
		long memoryPressure2 = this.memoryPressure;
		// Only the difference is reported: with 500 stored and 300 requested, 200 is removed; with
		// 100 stored and 250 requested, 150 is added.
		if (memoryPressure < memoryPressure2)
		{
			GC.RemoveMemoryPressure(memoryPressure2 - memoryPressure);
		}
		else if (memoryPressure2 < memoryPressure)
		{
			GC.AddMemoryPressure(memoryPressure - memoryPressure2);
		}
		this.memoryPressure = memoryPressure;
		base.resetPtr(p);
	}

	public long MemoryPressure
	{
		get
		{
			return this.memoryPressure;
		}
		set
		{
			long memoryPressure = this.memoryPressure;
			if (value < memoryPressure)
			{
				GC.RemoveMemoryPressure(memoryPressure - value);
			}
			else if (memoryPressure < value)
			{
				GC.AddMemoryPressure(value - memoryPressure);
			}
			this.memoryPressure = value;
		}
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool explicitDisposing)
	{
		// Both branches run identical release steps.
		if (explicitDisposing)
		{
			this.releaseSharedPtr();
		}
		else
		{
			this.internalReleaseSharedPtr();
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	public unsafe UnmanagedMediaEvent()
	{
		this.MediaEvent = null;
		this.memoryPressure = 0L;
	}

	public unsafe IMediaEventEx *GetPointer()
	{
		return this.MediaEvent;
	}

	[SpecialName]
	public static unsafe IMediaEventEx *op_MemberSelection(UnmanagedMediaEvent sptr)
	{
		return sptr.MediaEvent;
	}
}
