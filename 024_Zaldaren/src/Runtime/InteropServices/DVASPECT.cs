/*
 * Bit flags for how OLE data is rendered; 16 has no member.
 */
using System;

namespace Zaldaren.Runtime.InteropServices;

[Flags]
public enum DVASPECT
{
    Content = 1,
    Thumbnail = 2,
    Icon = 4,
    DocPrint = 8,
    Transparent = 32
}
