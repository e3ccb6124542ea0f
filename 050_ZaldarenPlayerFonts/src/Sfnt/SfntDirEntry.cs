/*
 * Mirrors a 16-byte sfnt table directory record, one per table.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct SfntDirEntry
{
    public uint Tag;
    public uint CheckSum;
    public uint Offset;
    public uint Length;
}
