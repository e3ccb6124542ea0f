/*
 * Adds a private release step to the NativeStringHandle partial class.
 */
using System;

internal unsafe partial class NativeStringHandle : IDisposable
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleasePointer()
    {
        // MemoryPressure is zeroed before zero is handed to resetPtr.
        MemoryPressure = 0;
        resetPtr(0);
    }
}
