using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

/// <summary>
/// Owns one reference to the engine's native ComposerAudioRendererFilter
/// (a DirectShow object counted by COM): resetPtr releases the one held and keeps the new one.
/// </summary>
internal class ChannelBase : ChannelOwner
{
    public unsafe void resetPtr(ComposerAudioRendererFilter* value)
    {
        if (p != null)
        {
            Marshal.Release(new IntPtr(p));
        }
        p = value;
    }
}
