/*
 * Both fields sit at offset zero, so dmDisplayFlags and dmNup share one value.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public struct DEVMODE_DUMMYUNIONNAME2
{
    [FieldOffset(0)] public uint dmDisplayFlags;

    [FieldOffset(0)] public uint dmNup;
}
