using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a DirectShow capture graph builder: resetPtr releases the builder held
/// and keeps the new one.
/// </summary>
internal unsafe class NativePointerHandle : NativeCaptureGraphBuilder
{
    public void resetPtr(ICaptureGraphBuilder2* p)
    {
        if (graphBuilderPointer != null)
        {
            Marshal.Release(new IntPtr(graphBuilderPointer));
        }
        graphBuilderPointer = p;
    }
}
