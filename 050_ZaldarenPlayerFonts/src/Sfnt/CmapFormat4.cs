/*
 * Holds a cmap format 4 subtable as a list of segments plus the glyph id array, and writes it back
 * in format 4 layout. The pointer constructor parses an existing subtable, while the parameterless
 * one starts empty. AddSegment inserts delta-only ranges, cutting or dropping any existing
 * segments they overlap. While in memory, range offsets are kept relative to the glyph id array.
 * Write converts them back to per-entry offsets after sorting, so segments can be split and
 * reordered freely in between.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Player.Fonts.Sfnt;

internal sealed class CmapFormat4 : CmapFormat
{
    private readonly ushort format;
    private readonly List<CmapFormat4Segment> segments = new();
    /// <summary>
    /// The glyph id array is copied verbatim from the source. Segments with a nonzero RangeOffset
    /// index into it, and no method here adds entries to it or removes them.
    /// </summary>
    private readonly List<ushort> glyphIds = new();
    private readonly ushort language;

    /* Written size of just format4 data. */
    public override ushort Length => (ushort)(16 + SegCount * 8 + glyphIds.Count * 2);

    /// <summary>
    /// SearchRange, EntrySelector and RangeShift are all derived from this count. For 5 segments,
    /// SearchRange is 2*2^2 = 8, EntrySelector is log2(4) = 2 and RangeShift is 10-8 = 2.
    /// </summary>
    public ushort SegCount => (ushort)segments.Count;

    /* 2 * pow(2, floor(log2(unique segCount))) */
    public ushort SearchRange =>
        (ushort)(2 * Math.Pow(2, Math.Floor(Math.Log(SegCount, 2))));

    /* log2(SearchRange/2) */
    public ushort EntrySelector =>
        (ushort)Math.Log((SearchRange / 2), 2);

    /* 2 * unique-segCount - SearchRange */
    public ushort RangeShift =>
        (ushort)(2 * SegCount - SearchRange);

    public CmapFormat4()
    {
        format = 4;
    }

    public CmapFormat4(IntPtr p)
    {
        format = FontReader.ReadUShort(ref p);
        var length = FontReader.ReadUShort(ref p);
        language = FontReader.ReadUShort(ref p);
        // The stored field is segCountX2, so it is halved here and doubled again in Write.
        var segCount = FontReader.ReadUShort(ref p) / 2;
        var searchRange = FontReader.ReadUShort(ref p);
        var entrySelector = FontReader.ReadUShort(ref p);
        var rangeShift = FontReader.ReadUShort(ref p);

        var endCodes = FontReader.ReadUShort(ref p, segCount);

        //skip reserved
        p += 2;

        // The 2-byte reserved pad skipped above sits between the end codes and the start codes.
        var startCodes = FontReader.ReadUShort(ref p, segCount);
        var idDeltas = FontReader.ReadShort(ref p, segCount);
        var idRangeOffsets = FontReader.ReadUShort(ref p, segCount);

        //to simplify we will read the glyphIdArray at the same time
        int glyphIdCount = (length - Length - segCount * 8) / 2;
        // Both lists are still empty at this point, so Length evaluates to 16. glyphIdCount is
        // therefore the bytes left after 16 fixed bytes and four 2-byte arrays, halved. For
        // example, length 64 with 4 segments gives (64-16-32)/2 = 8 ids.
        for (var i = 0; i < glyphIdCount; i++)
        {
            glyphIds.Add(FontReader.ReadUShort(ref p));
        }

        //range offsets are kept relative to the start of the glyph id array until written
        for (int i = 0; i < segCount; i++)
        {
            // A file idRangeOffset counts from its own entry, which lies 2*(segCount-i) bytes
            // before the glyph array. The stored value is therefore the byte offset into the glyph
            // array plus 2. For example, with segCount 4, i=1 and idRangeOffset 10, the stored
            // value is 10-6+2 = 6, meaning byte 4 of the array. A zero offset stays 0.
            segments.Add(new CmapFormat4Segment(
                startCharCode: startCodes[i],
                endCharCode: endCodes[i],
                delta: idDeltas[i],
                rangeOffset: idRangeOffsets[i] == 0 ? (ushort)0 : (ushort)(idRangeOffsets[i] - 2 * (segCount - i) + 2)
            ));
        }
    }

    /// <summary>
    /// Maps startCharCode..endCharCode to consecutive glyphs from glyphIndex by means of a delta
    /// alone. For example, adding 14..16 at glyph 100 over an existing 10..20 splits that segment
    /// into 10..13 and 17..20, then adds 14..16 with delta 86. The delta is cast to short, so
    /// differences wrap to 16 bits.
    /// </summary>
    public void AddSegment(ushort startCharCode, ushort endCharCode, ushort glyphIndex)
    {
        // Segments lying wholly inside the new range are dropped.
        segments.RemoveAll(segment =>
            startCharCode <= segment.StartCharCode &&
            endCharCode >= segment.EndCharCode
        );

        // Segments that contain startCharCode are replaced by the parts of them below and above
        // the new range.
        var overlappingSplits = segments.FindAll(segment =>
            startCharCode >= segment.StartCharCode &&
            startCharCode <= segment.EndCharCode
        );

        foreach (var overlappingSplit in overlappingSplits)
        {
            segments.Remove(overlappingSplit);
            if (overlappingSplit.StartCharCode < startCharCode)
            {
                segments.Add(new CmapFormat4Segment(
                    startCharCode: overlappingSplit.StartCharCode,
                    endCharCode: (ushort)(startCharCode - 1),
                    delta: overlappingSplit.Delta,
                    rangeOffset: overlappingSplit.RangeOffset
                ));
            }

            if (overlappingSplit.EndCharCode > endCharCode)
            {
                // The upper part skips the first (endCharCode+1-start) codes, so its array offset
                // advances 2 bytes per skipped code. That keeps each remaining code on the same
                // glyph array entry.
                segments.Add(new CmapFormat4Segment(
                    startCharCode: (ushort)(endCharCode + 1),
                    endCharCode: overlappingSplit.EndCharCode,
                    delta: overlappingSplit.Delta,
                    rangeOffset: overlappingSplit.RangeOffset == 0 ? (ushort)0 : (ushort)(overlappingSplit.RangeOffset + 2 * (endCharCode + 1 - overlappingSplit.StartCharCode))
                ));
            }
        }

        // Segments that start inside the new range and run past it keep only their part above
        // endCharCode. For example, an existing 20..30 becomes 26..30 when 15..25 is added.
        var overhangingSplit = segments.FindAll(segment =>
            segment.StartCharCode <= endCharCode &&
            segment.EndCharCode >= endCharCode
        );

        foreach (var split in overhangingSplit)
        {
            segments.Remove(split);

            if (split.EndCharCode > endCharCode)
            {
                segments.Add(new CmapFormat4Segment(
                    startCharCode: (ushort)(endCharCode + 1),
                    endCharCode: split.EndCharCode,
                    delta: split.Delta,
                    rangeOffset: split.RangeOffset == 0 ? (ushort)0 : (ushort)(split.RangeOffset + 2 * (endCharCode + 1 - split.StartCharCode))
                ));
            }
        }

        //need to offset glyphs by index!
        segments.Add(new CmapFormat4Segment(
            startCharCode: startCharCode,
            endCharCode: endCharCode,
            delta: (short)(glyphIndex - startCharCode),
            rangeOffset: 0
        ));
    }

    public override void Write(Stream stream)
    {
        using var writer = new FontWriter(stream);
        // The header fields are computed from the current segment count; segCountX2 is written as
        // twice that count.
        writer.Write(format);
        writer.Write(Length);
        writer.Write(language);
        writer.Write((ushort)(SegCount * 2));
        writer.Write(SearchRange);
        writer.Write(EntrySelector);
        writer.Write(RangeShift);

        //each segment is written so they are sorted from lowest char code to highest
        segments.Sort((CmapFormat4Segment segment1, CmapFormat4Segment segment2) =>
        {
            return segment1.StartCharCode.CompareTo(segment2.StartCharCode);
        });

        // The sort above reorders the segments list in place, so these four parallel arrays and
        // the offset conversion all follow the same ascending order.
        foreach (var segment in segments)
        {
            writer.Write(segment.EndCharCode);
        }
        writer.Write((short)0);// reservedPad
        foreach (var segment in segments)
        {
            writer.Write(segment.StartCharCode);
        }
        foreach (var segment in segments)
        {
            writer.Write(segment.Delta);
        }
        for (var i = 0; i < segments.Count; i++)
        {
            var segment = segments[i];
            // This is the inverse of the constructor's conversion, using the segment's index after
            // sorting. Stored 6 at index 1 of 4 gives 6-2+6 = 10.
            writer.Write(segment.RangeOffset == 0 ? (ushort)0 : (ushort)(segment.RangeOffset - 2 + 2 * (SegCount - i)));
        }
        // The glyph ids are written in their original order, so offsets computed on read still
        // point at the same entries.
        foreach (var glyphId in glyphIds)
        {
            writer.Write(glyphId);
        }
    }
}
