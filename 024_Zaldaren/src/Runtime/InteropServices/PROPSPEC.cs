using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A property named by id (ulKind 1, PRSPEC_PROPID) or by string (ulKind 0, PRSPEC_LPWSTR); the
/// union member is pointer sized.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PROPSPEC
{
    public uint ulKind;
    public IntPtr union;
}
