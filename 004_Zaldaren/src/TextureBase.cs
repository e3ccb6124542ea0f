using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

/// <summary>
/// Owns one reference to the engine's native VideoRenderer
/// (a DirectShow object counted by COM): resetPtr releases the one held and keeps the new one.
/// </summary>
internal class TextureBase : NativeVideoRendererHandle
{
    public unsafe void resetPtr(VideoRenderer* value)
    {
        if (videoRenderer != null)
        {
            Marshal.Release(new IntPtr(videoRenderer));
        }
        videoRenderer = value;
    }
}
