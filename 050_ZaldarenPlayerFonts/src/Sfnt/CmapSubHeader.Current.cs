/*
 * Mirrors an 8-byte cmap encoding record; Offset counts from the start of the cmap table.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

// for CMAP

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct CmapSubHeader
{
    public ushort PlatformId;
    public ushort PlatformSpecificId;
    public uint Offset;
}
