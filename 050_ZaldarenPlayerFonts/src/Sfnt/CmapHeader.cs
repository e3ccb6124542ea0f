/*
 * Mirrors the 4-byte cmap table header; Pack = 1 keeps the layout byte-exact.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct CmapHeader
{
    public ushort Version;
    public ushort NumberSubTables;
}
