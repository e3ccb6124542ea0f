/*
 * Holds a native Metronome pointer along with the memory pressure reported to the garbage
 * collector for it. Each reset settles that pressure before passing the pointer to resetPtr
 * through the MetronomePointerBase view of this object. Dispose(true) runs _freeHandle, which
 * clears both the pressure and the pointer.
 */
using System;
using Zaldaren.Replay.Platform;

unsafe internal partial class StreamBufferOwner : IDisposable
{
	protected Metronome* p;
	protected long memoryPressure;
	public StreamBufferOwner() { p = null; memoryPressure = 0; }
	/// <summary>
	/// Reverses the reported amount by its sign: removing it if positive, adding it back if
	/// negative. It then sets the field to zero before clearing the pointer.
	/// </summary>
	void _freeHandle() { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((MetronomePointerBase)this).resetPtr(null); }
	public void reset() { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((MetronomePointerBase)this).resetPtr(null); }
	public void reset(Metronome* p) { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((MetronomePointerBase)this).resetPtr(p); }
	/// <summary>
	/// Moves the reported pressure by the difference only. For example, 30 to 80 adds 50, 80 to 30
	/// removes 50, and the same value changes nothing.
	/// </summary>
	public void reset(Metronome* p, long memoryPressure) { if (memoryPressure < this.memoryPressure) { GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure); } else if (this.memoryPressure < memoryPressure) { GC.AddMemoryPressure(memoryPressure - this.memoryPressure); } this.memoryPressure = memoryPressure; ((MetronomePointerBase)this).resetPtr(p); }
	public Metronome* get() { return p; }
	public static Metronome* op_MemberSelection(StreamBufferOwner sptr) { return sptr.p; }
	public static implicit operator Metronome*(StreamBufferOwner sptr) { return sptr.p; }
	public long MemoryPressure
	{
		get { return memoryPressure; }
		// Follows the same difference rule, so repeated sets never report the amount twice.
		set
		{
			if (value < memoryPressure)
			{
				GC.RemoveMemoryPressure(memoryPressure - value);
			}
			else if (value > memoryPressure)
			{
				GC.AddMemoryPressure(value - memoryPressure);
			}
			memoryPressure = value;
		}
	}
    protected virtual void Dispose(bool disposing){ if (disposing) { _freeHandle(); } else { ReleaseNativeMemory(); } }
    public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
}
