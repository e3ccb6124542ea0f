/*
 * A cmap encoding record with sequential layout, so Marshal reads its 8 bytes directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

[StructLayout(LayoutKind.Sequential)]
internal struct CmapSubHeader
{
    public ushort PlatformID;
    public ushort PlatformSpecificID;
    public uint Offset;
}
