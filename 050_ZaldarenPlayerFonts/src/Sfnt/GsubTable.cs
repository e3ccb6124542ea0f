/*
 * Walks a GSUB table in native memory to collect ligature substitutions, mapping each ligature
 * glyph id to its component glyph ids. ReadSubtables records the table's start and length, then
 * follows the header to the lookup list and on to each lookup. Type 4 lookups are read directly,
 * and type 7 extension lookups are followed to the subtable they point at; every other lookup type
 * is skipped. Each offset is resolved against its own parent structure. Before each read,
 * EnsureWithinTable checks the span and throws InvalidDataException if it would leave the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.Sfnt;

//https://developer.apple.com/fonts/TrueType-Reference-Manual/RM06/Chap6GSUB.html

//https://learn.microsoft.com/en-us/typography/opentype/spec/gsub#gsubHeader
[StructLayout(LayoutKind.Sequential)]
internal struct GsubHeader
{
    public uint Version; //FIXED1.16
    /// <summary>
    /// Every header offset counts from the start of the GSUB table; only LookupListOffset is used.
    /// </summary>
    public ushort ScriptListOffset;
    public ushort FeatureListOffset;
    public ushort LookupListOffset;
}

//https://learn.microsoft.com/en-us/typography/opentype/spec/gsub#lookup-type-4-ligature-substitution-subtable
//sample: https://learn.microsoft.com/en-us/typography/opentype/spec/gsub#table-examples
internal class GsubTable : SfntTable
{
    private const int LigatureTableType = 4;
    private const int ExtensionTableType = 7;

    /// <summary>
    /// Results accumulate here and are never cleared, so repeated ReadSubtables calls add to the
    /// same dictionary, which is also what they return.
    /// </summary>
    public Dictionary<ushort, IList<ushort>> ligatureDefinitions = new();

    /// <summary>
    /// These are set only by ReadSubtables, and every bounds check measures against them. The
    /// helpers are therefore valid only during that call.
    /// </summary>
    private nint tableStart;
    private int tableLength;

    public GsubTable(SfntDirEntry entry) : base(entry) { }

    public Dictionary<ushort, IList<ushort>> ReadSubtables(IntPtr tablePtr)
    {
        tableStart = tablePtr;
        tableLength = Bytes.Length;
        var currPtr = tablePtr;
        EnsureWithinTable(currPtr, Marshal.SizeOf<GsubHeader>());
        var gsubHeader = Marshal.PtrToStructure<GsubHeader>(currPtr);
        var lookupListPtr = currPtr + FontReader.ReverseBytes(gsubHeader.LookupListOffset);
        ReadLookupList(lookupListPtr);
        return ligatureDefinitions;
    }

    private void EnsureWithinTable(nint ptr, long size)
    {
        // For example, a pointer 10 bytes past the start with size 4 in a 12-byte table gives 14 >
        // 12 and throws.
        var offset = (long)ptr - (long)tableStart;
        if (offset < 0 || size < 0 || offset + size > tableLength)
        {
            throw new InvalidDataException("GSUB data extends beyond the GSUB table");
        }
    }

    private void EnsureCoverageWithinTable(nint coveragePtr)
    {
        EnsureWithinTable(coveragePtr, 4);
        var coverageFormat = FontReader.PeekUShort(coveragePtr);
        var count = FontReader.PeekUShort(coveragePtr + 2);
        // Format 2 range records hold a start, an end and a start coverage index (6 bytes), while
        // format 1 lists 2-byte glyph ids. Any other format is sized as format 1 here and rejected
        // in ReadGlyphCoverage.
        var recordSize = coverageFormat == 2 ? 6 : 2;
        EnsureWithinTable(coveragePtr + 4, (long)count * recordSize);
    }

    private void ReadLookupList(IntPtr lookupListPtr)
    {
        var currPtr = lookupListPtr;
        EnsureWithinTable(currPtr, 2);
        var lookupCount = FontReader.ReadUShort(ref currPtr);
        // The whole offset array is checked before the loop. Each entry is relative to the lookup
        // list, not to the cursor that reads it.
        EnsureWithinTable(currPtr, (long)lookupCount * 2);
        for (var i = 0; i < lookupCount; ++i)
        {
            var lookupTablePtr = lookupListPtr + FontReader.ReadUShort(ref currPtr);
            ReadLookupTable(lookupTablePtr);
        }
    }

    private void ReadLookupTable(IntPtr lookupTablePtr)
    {
        EnsureWithinTable(lookupTablePtr, 2);
        // Lookup types other than 4 and 7 contribute nothing.
        var lookupType = FontReader.PeekUShort(lookupTablePtr);
        if (lookupType is LigatureTableType)
        {
            ReadLigatureSubtables(lookupTablePtr);
        }
        else if (lookupType is ExtensionTableType)
        {
            ReadExtensionSubtables(lookupTablePtr);
        }
    }

    private void ReadExtensionSubtables(nint lookupTablePtr)
    {
        EnsureWithinTable(lookupTablePtr, 6);
        // Subtable offsets in the array that follows count from the lookup table.
        var currPtr = lookupTablePtr + 4;//lookup type(2) + flag(2) = 4;
        ushort subTableCount = FontReader.ReadUShort(ref currPtr);
        EnsureWithinTable(currPtr, (long)subTableCount * 2);
        for (var i = 0; i < subTableCount; i++)
        {
            var subtablePtr = lookupTablePtr + FontReader.ReadUShort(ref currPtr);
            ReadExtensionSubtable(subtablePtr);
        }
    }

    private void ReadExtensionSubtable(nint subTablePtr)
    {
        // An extension subtable holds a format, the real lookup type and a 32-bit offset, 8 bytes
        // in all, with the offset counting from this subtable.
        EnsureWithinTable(subTablePtr, 8);
        var currPtr = subTablePtr + 2;
        ushort extensionLookupType = FontReader.ReadUShort(ref currPtr);
        currPtr = subTablePtr + (int)FontReader.ReadUInt(ref currPtr); //Offset32
        if (LigatureTableType == extensionLookupType)
        {
            ReadLigatureSubtable(currPtr);
        }
        else if (ExtensionTableType == extensionLookupType)
        {
            // A nested extension is followed the same way.
            ReadExtensionSubtable(currPtr);
        }
    }

    private void ReadLigatureSubtables(IntPtr lookupTablePtr)
    {
        EnsureWithinTable(lookupTablePtr, 6);
        // The layout matches the extension lookup: type, flag, subtable count and then 16-bit
        // offsets relative to the lookup.
        var currPtr = lookupTablePtr + 4;
        ushort subTableCount = FontReader.ReadUShort(ref currPtr);
        EnsureWithinTable(currPtr, (long)subTableCount * 2);
        for (var i = 0; i < subTableCount; i++)
        {
            var subtablePtr = lookupTablePtr + FontReader.ReadUShort(ref currPtr);
            ReadLigatureSubtable(subtablePtr);
        }
    }

    /// <summary>
    /// The substitution table is broken into two parts.
    /// The coverage tables, and then the another table that describes what the coverage should be
    /// swapped for.
    ///
    /// So for example. If "tt" is a ligature then the coverage is { 2: 52 } (glyphId 2 coverage by glyphId 52)
    /// for the map of <coverageGlyphId, substitutionGlyphId>. Format1 and Format2 describe different
    /// ways of describing <coverageGlyphId> glyphs.
    ///
    /// The substitution table maps the <substitutionId> to a list of <glyphId>s that can be substituted.
    /// In the "tt" example: 52: [ 35, 61 ] (35 is "t", and 61 is "t"). This would yes, identify "tt" to
    /// be substituted by glyphs [ 52 ].
    ///
    /// Here we read both tables and merge them into a ligature definition.
    /// </summary>
    /// <param name="subTablePtr"></param>
    private void ReadLigatureSubtable(IntPtr subTablePtr)
    {
        EnsureWithinTable(subTablePtr, 6);
        // The coverage offset is at byte 2 of the subtable. The whole coverage table is checked
        // here because ReadGlyphCoverage reads it without checks.
        EnsureCoverageWithinTable(subTablePtr + FontReader.PeekUShort(subTablePtr + 2));
        var glyphCoverageMap = ReadGlyphCoverage(subTablePtr);

        var currSubTablePtr = subTablePtr + 4;
        // The ligature set count is at byte 4, followed by one offset per set, relative to the
        // subtable.
        var ligatureSetCount = FontReader.ReadUShort(ref currSubTablePtr);
        EnsureWithinTable(currSubTablePtr, (long)ligatureSetCount * 2);
        for (var ligSetIndex = 0; ligSetIndex < ligatureSetCount; ++ligSetIndex)
        {
            var ligSetPtr = subTablePtr + FontReader.ReadUShort(ref currSubTablePtr);
            //ligSetIndex is also the CoverageGlyphId, since this is lined up directly
            ReadLigatureSet(ligSetPtr, glyphCoverageMap, ligSetIndex);
        }
    }

    private static Dictionary<ushort, ushort> ReadGlyphCoverage(nint subTablePtr)
    {
        // Builds a map from coverage index to glyph id. A format 2 range from 40 to 42 with start
        // index 5 yields {5:40, 6:41, 7:42}. A repeated index throws ArgumentException from
        // Dictionary.Add.
        var coverageMap = new Dictionary<ushort, ushort>();
        var coverageOffset = FontReader.PeekUShort(subTablePtr + 2);
        var currCoveragePtr = subTablePtr + coverageOffset;
        var coverageFormat = FontReader.ReadUShort(ref currCoveragePtr);
        if (coverageFormat == 1)
        {
            var glyphCount = FontReader.ReadUShort(ref currCoveragePtr);
            for (var glyphIdx = 0; glyphIdx < glyphCount; ++glyphIdx)
            {
                var glyphId = FontReader.ReadUShort(ref currCoveragePtr);
                coverageMap.Add((ushort)glyphIdx, glyphId);
            }
        }
        else if (coverageFormat == 2)
        {
            var rangeCount = FontReader.ReadUShort(ref currCoveragePtr);
            for (var rangeRecordIdx = 0; rangeRecordIdx < rangeCount; ++rangeRecordIdx)
            {
                var startGlyphId = FontReader.ReadUShort(ref currCoveragePtr);
                var endGlyphId = FontReader.ReadUShort(ref currCoveragePtr);
                var startCoverageIndex = FontReader.ReadUShort(ref currCoveragePtr);
                for (int glyphId = startGlyphId; glyphId <= endGlyphId; ++glyphId)
                {
                    coverageMap.Add((ushort)(startCoverageIndex + (glyphId - startGlyphId)), (ushort)glyphId);
                }
            }
        }
        else
        {
            // Unknown coverage formats throw without a message.
            throw new InvalidDataException();
        }
        return coverageMap;
    }

    private void ReadLigatureSet(IntPtr ligatureSetPtr, Dictionary<ushort, ushort> glyphCoverage, int ligatureSetIndex)
    {
        var currLigatureSetPtr = ligatureSetPtr;
        EnsureWithinTable(currLigatureSetPtr, 2);
        // Each ligature offset counts from the ligature set, not from the cursor.
        var ligatureCount = FontReader.ReadUShort(ref currLigatureSetPtr);
        EnsureWithinTable(currLigatureSetPtr, (long)ligatureCount * 2);
        for (var ligatureIndex = 0; ligatureIndex < ligatureCount; ++ligatureIndex)
        {
            var ligaturePtr = ligatureSetPtr + FontReader.ReadUShort(ref currLigatureSetPtr);
            ReadLigature(ligaturePtr, glyphCoverage, ligatureSetIndex);
        }
    }

    private void ReadLigature(IntPtr ligaturePtr, Dictionary<ushort, ushort> glyphCoverage, int ligatureSetIndex)
    {
        EnsureWithinTable(ligaturePtr, 4);
        // A ligature holds its output glyph, a component count and then count-1 component ids,
        // because the first component is the covered glyph.
        var substitutionGlyphId = FontReader.ReadUShort(ref ligaturePtr);
        var componentCount = FontReader.ReadUShort(ref ligaturePtr);
        // Clamping keeps a component count of 0 from giving a negative size; the list then holds
        // only the covered glyph.
        EnsureWithinTable(ligaturePtr, Math.Max(0, componentCount - 1) * 2L);
        var componentGlyphIds = new List<ushort>();
        // This throws KeyNotFoundException when the set index has no coverage entry. For example,
        // coverage {0: 7}, output glyph 90, count 3 and ids 7 and 12 give 90 → [7, 7, 12].
        componentGlyphIds.Add(glyphCoverage[(ushort)ligatureSetIndex]);
        for (var i = 0; i < componentCount - 1; ++i)
        {
            componentGlyphIds.Add(FontReader.ReadUShort(ref ligaturePtr));
        }

        //Multiple substitution tables can contain the same substitution glyph id
        //For example:
        //These two ligatures use the same joining glyph for two combinations: GGI would not be a substitution and will have to be
        //given separately
        //   ffi -> f+f+i
        //   ffl -> f+f+l
        if (!ligatureDefinitions.ContainsKey(substitutionGlyphId))
        {
            // The first definition seen for an output glyph is kept, and later ones are ignored.
            ligatureDefinitions.Add(substitutionGlyphId, componentGlyphIds);
        }
    }
}
