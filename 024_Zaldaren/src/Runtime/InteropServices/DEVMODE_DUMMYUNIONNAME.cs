/*
 * Explicit layout puts all three members at offset zero, overlaying them like a native union, so
 * writing one overwrites the others.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public struct DEVMODE_DUMMYUNIONNAME
{
    [FieldOffset(0)] public DEVMODE_DUMMYSTRUCTNAME DummyStructName;

    [FieldOffset(0)] public POINT dmPosition;

    [FieldOffset(0)] public DEVMODE_DUMMYSTRUCTNAME2 DummyStructName2;
}
