/*
 * Mirrors the 10-byte GSUB 1.0 header; each offset counts from the start of the GSUB table.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GsubHeader
{
    public ushort MajorVersion;
    public ushort MinorVersion;
    public ushort ScriptListOffset;
    public ushort FeatureListOffset;
    public ushort LookupListOffset;
}
