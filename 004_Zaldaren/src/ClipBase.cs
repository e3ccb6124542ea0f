using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

internal partial class MuxFilterHandle
{
    /// <summary>
    /// Releases the reference held to the engine's native MuxFilter (a DirectShow object counted by
    /// COM) and keeps the new one.
    /// </summary>
    public unsafe void resetPtr(MuxFilter* value)
    {
        if (Pointer != null)
        {
            Marshal.Release(new IntPtr(Pointer));
        }
        Pointer = value;
    }
}

/// <summary>
/// The owner of the engine's MuxFilter as the engine holds it.
/// </summary>
internal class ClipBase : MuxFilterHandle
{
}
