/*
 * Two handle classes each hold one raw FFmpeg pointer, an AVFrame or an AVFormatContext, and
 * report an amount of unmanaged memory for it to the garbage collector. Each reset or pressure
 * change adjusts the GC by the difference between the old and new byte counts, stores the new
 * count, and then passes the pointer to resetPtr through a cast to another type. Dispose runs
 * ReleaseHandle, which brings the recorded pressure back to zero and passes null on. The finalizer
 * takes the ReleaseNativeMemory path instead.
 */
using FFmpeg.AutoGen;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class AVFrameHandle
    : IDisposable
{
    /// <summary>
    /// Raw frame pointer read by GetPointer and both operators. Code here writes it only in the
    /// constructor; resets hand new values to resetPtr.
    /// </summary>
    protected unsafe AVFrame *framePointer;
    /// <summary>
    /// Bytes currently reported to the GC for this handle. Each path that changes it first applies
    /// the signed difference, so the GC totals follow this value; a negative value is cancelled by
    /// adding its magnitude back.
    /// </summary>
    protected long memoryPressure;

	/// <summary>
	/// The cast in the last line requires the object to be an AutoAVFrame, otherwise
	/// InvalidCastException is thrown. Pressure is zeroed before it is checked, so the GC is not
	/// adjusted and p reaches resetPtr with no pressure recorded, unlike reset(p), which charges
	/// 400 for a non-null frame.
	/// </summary>
	public unsafe AVFrameHandle(AVFrame *p)
	{
		this.framePointer = null;
		this.memoryPressure = 0;

		long memoryPressure = this.memoryPressure;

		if (0 < memoryPressure)
		{
			System.GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			System.GC.AddMemoryPressure(-memoryPressure);
		}

		this.memoryPressure = 0;

		((Zaldaren.Replay.Platform.AutoAVFrame)this).resetPtr(p);
	}

    /// <summary>
    /// Runs only if Dispose was never called, since Dispose suppresses finalization, and it takes
    /// the Dispose(false) branch.
    /// </summary>
    ~AVFrameHandle()
    {
        Dispose(false);
    }

    /// <summary>
    /// Undoes whatever pressure is recorded: 400 is removed, and -50 is offset by adding 50. It
    /// then zeroes the record before passing null to resetPtr.
    /// </summary>
    private unsafe void ReleaseHandle()
    {
        long memoryPressure = this.memoryPressure;

		if (0 < memoryPressure)
		{
			System.GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			System.GC.AddMemoryPressure(-memoryPressure);
		}

		this.memoryPressure = 0;

		((Zaldaren.Replay.Platform.AutoAVFrame)this).resetPtr(null);
    }

    /// <summary>
    /// Same steps as ReleaseHandle, but public, so callers can empty the handle without disposing
    /// it.
    /// </summary>
    public unsafe void reset()
    {
        long memoryPressure = this.memoryPressure;

		if (0 < memoryPressure)
		{
			System.GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			System.GC.AddMemoryPressure(-memoryPressure);
		}

		this.memoryPressure = 0;

		((Zaldaren.Replay.Platform.AutoAVFrame)this).resetPtr(null);
    }

    /// <summary>
    /// Charges a fixed 400 bytes for any non-null frame and 0 for null, then applies only the
    /// change. Swapping one frame for another leaves the GC untouched, while going from a frame to
    /// null removes 400. Both GC calls receive strictly positive amounts, because equal values skip
    /// them.
    /// </summary>
    public unsafe void reset(AVFrame *p)
    {
        long memoryPressure;

		if (p != null)
		{
			memoryPressure = 400;
		}
		else
		{
			memoryPressure = 0;
		}

		long prevMemoryPressure = this.memoryPressure;

		if (memoryPressure < prevMemoryPressure)
		{
			System.GC.RemoveMemoryPressure(prevMemoryPressure - memoryPressure);
		}
		else if (prevMemoryPressure < memoryPressure)
		{
			System.GC.AddMemoryPressure(memoryPressure - prevMemoryPressure);
		}

		this.memoryPressure = memoryPressure;

		((Zaldaren.Replay.Platform.AutoAVFrame)this).resetPtr(p);
    }

    /// <summary>
    /// The caller supplies the byte count instead of the fixed 400; going from 400 to 1000 adds
    /// 600. The count is not tied to p, so a null pointer can still carry pressure until the next
    /// reset.
    /// </summary>
    public unsafe void reset(AVFrame *p, long memoryPressure)
    {
        long prevMemoryPressure = this.memoryPressure;

		if (memoryPressure < prevMemoryPressure)
		{
			System.GC.RemoveMemoryPressure(prevMemoryPressure - memoryPressure);
		}
		else if (prevMemoryPressure < memoryPressure)
		{
			System.GC.AddMemoryPressure(memoryPressure - prevMemoryPressure);
		}

		this.memoryPressure = memoryPressure;

		((Zaldaren.Replay.Platform.AutoAVFrame)this).resetPtr(p);
    }

    /// <summary>
    /// Returns the field as it stands, with no check and no change to pressure.
    /// </summary>
    public unsafe AVFrame *GetPointer()
    {
        return this.framePointer;
    }

    /// <summary>
    /// Setting this adjusts the GC by the difference, as reset(p, value) does, but leaves the
    /// pointer alone. Setting the current value does nothing.
    /// </summary>
    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }

        set
        {
			long prevMemoryPressure = this.memoryPressure;

			if (value < prevMemoryPressure)
			{
				System.GC.RemoveMemoryPressure(prevMemoryPressure - value);
			}
			else if (prevMemoryPressure < value)
			{
				System.GC.AddMemoryPressure(value - prevMemoryPressure);
			}

			this.memoryPressure = value;
		}
	}

    #region IDisposable

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseHandle();
        }
        else
        {
            ReleaseNativeMemory();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Returns the raw pointer just like the implicit conversion. sptr must not be null, or the
    /// field access throws NullReferenceException.
    /// </summary>
    [SpecialName]
    public static unsafe AVFrame *op_MemberSelection(AVFrameHandle sptr)
    {
        return sptr.framePointer;
    }

    public static unsafe implicit operator AVFrame*(AVFrameHandle sptr)
    {
        return sptr.framePointer;
    }
}

internal partial class AVFormatContextHandle
    : IDisposable
{
    /// <summary>
    /// Raw format context pointer, null after construction until a pointer is passed on by reset.
    /// </summary>
    protected unsafe AVFormatContext *contextPointer;
    protected long memoryPressure;

	/// <summary>
	/// Starts empty with no pressure. Unlike AVFrameHandle, it takes no pointer and makes no
	/// resetPtr call.
	/// </summary>
	public unsafe AVFormatContextHandle()
	{
		this.contextPointer = null;
		memoryPressure = 0;
	}

    ~AVFormatContextHandle()
    {
        Dispose(false);
    }

	/// <summary>
	/// Same bookkeeping as AVFrameHandle, but resetPtr is reached through a cast to
	/// AutoTargetAVFormatContext, so the object must be of that type.
	/// </summary>
	private unsafe void ReleaseHandle()
    {
        long memoryPressure = this.memoryPressure;

		if (0 < memoryPressure)
		{
			System.GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			System.GC.AddMemoryPressure(-memoryPressure);
		}

		this.memoryPressure = 0;

		((Zaldaren.Replay.Platform.AutoTargetAVFormatContext)this).resetPtr(null);
    }

    public unsafe void reset()
    {
        long memoryPressure = this.memoryPressure;

		if (0 < memoryPressure)
		{
			System.GC.RemoveMemoryPressure(memoryPressure);
		}
		else if (memoryPressure < 0)
		{
			System.GC.AddMemoryPressure(-memoryPressure);
		}

		this.memoryPressure = 0;

		((Zaldaren.Replay.Platform.AutoTargetAVFormatContext)this).resetPtr(null);
    }

    /// <summary>
    /// The fixed charge here is 1256 bytes per non-null context. Going from an explicit 2000 to a
    /// new context removes 744.
    /// </summary>
    public unsafe void reset(AVFormatContext *p)
    {
        long memoryPressure;

		if (p != null)
		{
			memoryPressure = 1256;
		}
		else
		{
			memoryPressure = 0;
		}

		long prevMemoryPressure = this.memoryPressure;

		if (memoryPressure < prevMemoryPressure)
		{
			System.GC.RemoveMemoryPressure(prevMemoryPressure - memoryPressure);
		}
		else if (prevMemoryPressure < memoryPressure)
		{
			System.GC.AddMemoryPressure(memoryPressure - prevMemoryPressure);
		}

		this.memoryPressure = memoryPressure;

		((Zaldaren.Replay.Platform.AutoTargetAVFormatContext)this).resetPtr(p);
    }

    /// <summary>
    /// Explicit byte count. Dropping from 1256 to 0 removes 1256, and p is still passed on.
    /// </summary>
    public unsafe void reset(AVFormatContext *p, long memoryPressure)
    {
        long prevMemoryPressure = this.memoryPressure;

		if (memoryPressure < prevMemoryPressure)
		{
			System.GC.RemoveMemoryPressure(prevMemoryPressure - memoryPressure);
		}
		else if (prevMemoryPressure < memoryPressure)
		{
			System.GC.AddMemoryPressure(memoryPressure - prevMemoryPressure);
		}

		this.memoryPressure = memoryPressure;

		((Zaldaren.Replay.Platform.AutoTargetAVFormatContext)this).resetPtr(p);
    }

	public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }

        set
        {
			long prevMemoryPressure = this.memoryPressure;

			if (value < prevMemoryPressure)
			{
				System.GC.RemoveMemoryPressure(prevMemoryPressure - value);
			}
			else if (prevMemoryPressure < value)
			{
				System.GC.AddMemoryPressure(value - prevMemoryPressure);
			}

			this.memoryPressure = value;
		}
	}

    #region IDisposable

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseHandle();
        }
        else
        {
            ReleaseNativeMemory();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    public unsafe AVFormatContext *GetPointer()
    {
        return this.contextPointer;
    }

    /// <summary>
    /// Same result as the implicit conversion; sptr must be non-null.
    /// </summary>
    [SpecialName]
    public static unsafe AVFormatContext *op_MemberSelection(AVFormatContextHandle sptr)
    {
        return sptr.contextPointer;
    }

    public static unsafe implicit operator AVFormatContext*(AVFormatContextHandle sptr)
    {
        return sptr.contextPointer;
    }
}
