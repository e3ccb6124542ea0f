using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a DirectShow pin: resetPtr releases the pin held and keeps the new one.
/// </summary>
internal class PinHolder : PinHandle
{
    public unsafe void resetPtr(IPin* p)
    {
        if (pin != null)
        {
            Marshal.Release(new IntPtr(pin));
        }
        pin = p;
    }
}
