using System;

namespace Zaldaren.Runtime.InteropServices;

public struct SID_AND_ATTRIBUTES
{
    public IntPtr Sid;
    public uint Attributes;
}
