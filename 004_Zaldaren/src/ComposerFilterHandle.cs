using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

/// <summary>
/// Owns one reference to the engine's native ComposerVideoRendererFilter
/// (a DirectShow object counted by COM): resetPtr releases the one held and keeps the new one.
/// </summary>
internal class ComposerFilterHandle : FilterGraphOwner
{
    public unsafe void resetPtr(ComposerVideoRendererFilter* value)
    {
        if (composerFilter != null)
        {
            Marshal.Release(new IntPtr(composerFilter));
        }
        composerFilter = value;
    }
}
