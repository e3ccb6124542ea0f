/*
 * Holds a native ComposerAudioRendererFilter pointer together with an amount of memory pressure
 * reported to the garbage collector, so collection accounts for native memory behind the pointer.
 * Every reset first settles the reported pressure and then passes the new pointer to resetPtr
 * through the ChannelBase view of this object. Dispose(true) does both through _freeHandle.
 */
using System;
using Zaldaren.Replay.Platform;

unsafe internal partial class ChannelOwner : IDisposable
{
	/// <summary>
	/// Undoes whatever was reported. A positive amount is removed and a negative one is added back,
	/// so the GC's total returns to where it was before, and the pointer is then cleared.
	/// </summary>
	void _freeHandle() { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((ChannelBase)this).resetPtr(null); }
	public void reset() { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((ChannelBase)this).resetPtr(null); }
	public void reset(ComposerAudioRendererFilter* p) { if (memoryPressure > 0) { GC.RemoveMemoryPressure(memoryPressure); } else if (memoryPressure < 0) { GC.AddMemoryPressure(-memoryPressure); } memoryPressure = 0; ((ChannelBase)this).resetPtr(p); }
	/// <summary>
	/// Reports only the difference. Going from 100 to 40 removes 60, going from 40 to 100 adds 60,
	/// and equal values make no GC call.
	/// </summary>
	public void reset(ComposerAudioRendererFilter* p, long memoryPressure) { if (memoryPressure < this.memoryPressure) { GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure); } else if (this.memoryPressure < memoryPressure) { GC.AddMemoryPressure(memoryPressure - this.memoryPressure); } this.memoryPressure = memoryPressure; ((ChannelBase)this).resetPtr(p); }
	public ComposerAudioRendererFilter* get() { return p; }
	public static ComposerAudioRendererFilter* op_MemberSelection(ChannelOwner sptr) { return sptr.p; }
	public static implicit operator ComposerAudioRendererFilter*(ChannelOwner sptr) { return sptr.p; }
	public long MemoryPressure
	{
		get { return memoryPressure; }
		// Uses the same difference rule as reset(p, memoryPressure) but leaves the pointer
		// unchanged.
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
	public ChannelOwner() { p = null; memoryPressure = 0; }
	protected ComposerAudioRendererFilter* p;
	protected long memoryPressure;
}
