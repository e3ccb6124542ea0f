using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The PROPVARIANT layout: the type tag, three reserved words and a two-pointer union (16 bytes
/// in a 32-bit process, 24 in a 64-bit one).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PropVariant
{
    public ushort vt;
    public ushort wReserved1;
    public ushort wReserved2;
    public ushort wReserved3;
    public IntPtr p;
    public IntPtr p2;
}
