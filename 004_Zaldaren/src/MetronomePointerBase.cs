using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

/// <summary>
/// Owns one reference to the engine's native Metronome
/// (a DirectShow object counted by COM): resetPtr releases the one held and keeps the new one.
/// </summary>
internal class MetronomePointerBase : StreamBufferOwner
{
    public unsafe void resetPtr(Metronome* value)
    {
        if (p != null)
        {
            Marshal.Release(new IntPtr(p));
        }
        p = value;
    }
}
