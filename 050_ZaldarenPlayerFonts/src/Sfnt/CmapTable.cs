/*
 * Parses a cmap table into its header and a list of subtables, each copied out of native memory as
 * raw bytes, and writes them back with recomputed subtable offsets. Before each read,
 * ReadSubtables checks every count, offset and length against the length of Bytes. A failed check
 * throws FontValidationException with the offending values in its Data. A subtable may instead
 * carry a parsed CmapFormat, which then supplies both its written length and its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.Sfnt;

/// <summary>
/// Write in CmapTable overwrites Header.Offset, so the offset read from the file is never written
/// back.
/// </summary>
internal sealed class CmapSubTable
{
    public CmapSubHeader Header;

    public int Format { get; set; }

    public CmapFormat? SubTableFormat { get; set; }

    public byte[] Bytes { get; set; }

    public int Length => SubTableFormat is null ? Bytes.Length : SubTableFormat.Length;

    public void Write(Stream stream)
    {
        if (SubTableFormat is not null)
        {
            SubTableFormat.Write(stream);
        }
        else
        {
            stream.Write(Bytes, 0, Bytes.Length);
        }
    }
}

internal sealed class CmapTable : SfntTable
{
    /// <summary>
    /// The format and length fields at the start of every subtable take 2 bytes each. They must be
    /// readable before the subtable's own length can be checked.
    /// </summary>
    private const int SubTablePreambleSize = 4;

    public readonly List<CmapSubTable> SubTables = new();

    public CmapHeader Header;

    /// <summary>
    /// Each sub-header adds 8 bytes, followed by the bodies of all the subtables.
    /// </summary>
    public override int Length =>
        Marshal.SizeOf(Header) +
        SubTables.Count * Marshal.SizeOf<CmapSubHeader>() +
        SubTables.Sum(subTable => subTable.Length);

    public CmapTable(SfntDirEntry entry) : base(entry) { }

    public void ReadSubtables(nint tablePtr, string? fontName = null)
    {
        var headerSize = Marshal.SizeOf<CmapHeader>();
        var subHeaderSize = Marshal.SizeOf<CmapSubHeader>();
        // Bounds are taken from Bytes, so Bytes must already hold the whole table that tablePtr
        // points at.
        var tableLength = Bytes.Length;
        if (tableLength < headerSize)
        {
            throw new FontValidationException("cmap table is too short to contain a header", fontName)
            {
                Data = { ["TableLength"] = tableLength },
            };
        }

        var currPtr = tablePtr;
        var header = Marshal.PtrToStructure<CmapHeader>(currPtr);
        var currSubTablePtr = currPtr + headerSize;
        Header = header;
        // Font fields are stored big-endian, so each value read through Marshal is byte-reversed
        // before use.
        var numSubTables = FontReader.ReverseBytes(header.NumberSubTables);
        // All sub-headers must fit after the header. For example, 3 subtables need headerSize+24
        // bytes, and anything longer than the table throws.
        if (numSubTables < 0 || headerSize + ((long)numSubTables * subHeaderSize) > tableLength)
        {
            throw new FontValidationException("cmap subtable count does not fit within the cmap table", fontName)
            {
                Data =
                {
                    ["NumSubTables"] = numSubTables,
                    ["TableLength"] = tableLength,
                },
            };
        }

        for (var i = 0; i < numSubTables; ++i)
        {
            var subHeader = Marshal.PtrToStructure<CmapSubHeader>(currSubTablePtr);
            var subTableOffset = FontReader.ReverseBytes(subHeader.Offset);
            // A subtable offset counts from the start of the cmap table, not from the sub-header.
            if (subTableOffset < 0 || (long)subTableOffset + SubTablePreambleSize > tableLength)
            {
                throw new FontValidationException("cmap subtable offset is outside the cmap table", fontName)
                {
                    Data =
                    {
                        ["SubTableIndex"] = i,
                        ["SubTableOffset"] = subTableOffset,
                        ["TableLength"] = tableLength,
                    },
                };
            }

            var subTable = new CmapSubTable { Header = subHeader };
            var subTablePtr = currPtr + subTableOffset;
            subTable.Format = FontReader.ReverseBytes(Marshal.PtrToStructure<ushort>(subTablePtr));
            // The length is read as the 16-bit field at byte 2 of the subtable, and the whole span
            // from offset to offset+length must lie inside the table.
            var subTableLength = FontReader.ReverseBytes(Marshal.PtrToStructure<ushort>(subTablePtr + 2));
            if (subTableLength < 0 || (long)subTableOffset + subTableLength > tableLength)
            {
                throw new FontValidationException("cmap subtable length extends beyond the cmap table", fontName)
                {
                    Data =
                    {
                        ["SubTableIndex"] = i,
                        ["SubTableOffset"] = subTableOffset,
                        ["SubTableLength"] = subTableLength,
                        ["TableLength"] = tableLength,
                    },
                };
            }

            // Exactly subTableLength bytes are copied, so the subtable's Length reports that value
            // until a SubTableFormat is attached.
            subTable.Bytes = new byte[subTableLength];
            Marshal.Copy(subTablePtr, subTable.Bytes, 0, subTable.Bytes.Length);
            SubTables.Add(subTable);
            currSubTablePtr += subHeaderSize;
        }
        header.NumberSubTables = (ushort)FontReader.ReverseBytes((ushort)SubTables.Count);
    }

    public override void Write(Stream stream)
    {
        // The count is refreshed from the list so that added or removed subtables are reflected in
        // the written header.
        Header.NumberSubTables = (ushort)FontReader.ReverseBytes((ushort)SubTables.Count);
        FontReader.WriteBytes(stream, Header);
        // The first body starts after the header and all sub-headers. For example, with a 4-byte
        // header, two subtables of 24 and 40 bytes get offsets 20 and 44.
        var subTableOffset = Marshal.SizeOf(Header) + (SubTables.Count * Marshal.SizeOf<CmapSubHeader>());
        foreach (var subTable in SubTables)
        {
            subTable.Header.Offset = (uint)FontReader.ReverseBytes((uint)subTableOffset);
            FontReader.WriteBytes(stream, subTable.Header);
            subTableOffset += subTable.Length;
        }
        // Bodies are written in the same order as their sub-headers, so each one lands at the
        // offset just recorded.
        foreach (var subTable in SubTables)
        {
            subTable.Write(stream);
        }
    }
}
