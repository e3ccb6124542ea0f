/*
 * Parses an SFNT (TrueType/OpenType) font image into a header and a list of raw table copies.
 * Callers can then replace the cmap with a single Windows Unicode format 4 subtable and serialize
 * the result back into SFNT bytes. The constructor does all parsing while the input array is
 * pinned, checking that the header, the directory and every table lie inside the data, then
 * applies per-tag fix-ups to the copied kern and OS/2 bytes. Save drops GDEF, GSUB and GPOS from
 * the shared table list, rewrites the directory with 4-byte aligned offsets and writes each table
 * at its offset. The static helpers convert between file big-endian order and host order while
 * walking native pointers.
 */
using System;
using System.Collections.Generic;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Zaldaren.IO;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.Player.Fonts.Diagnostics;
using Zaldaren.Player.Fonts.Sfnt;

namespace Zaldaren.Player.Fonts;

internal sealed class FontReader
{
    /// <summary>
    /// Size of the fixed SFNT header that precedes the table directory; also the smallest input
    /// length accepted.
    /// </summary>
    private const int SfntHeaderSize = 12;

    private readonly List<SfntTable> tables = [];
    private readonly SfntHeader sfntHeader;
    /// <summary>
    /// Maps a ligature glyph id to the glyph ids it is formed from; stays empty unless the
    /// constructor is asked to read ligatures and a GSUB table parses.
    /// </summary>
    private readonly Dictionary<ushort, IList<ushort>> ligatureDefinitions = [];

    /// <summary>
    /// Fix-ups keyed by four-character table tag, run on each table right after it is copied; each
    /// edits only that table's own byte array.
    /// </summary>
    private readonly Dictionary<string, Action<SfntTable>> tableCorrections = new()
    {
        ["kern"] = FixSubtableCount,
        ["OS/2"] = FixOS2Table
    };

    public FontReader(string fontName, byte[] bytes, bool readLigatures = false)
    {
        if (bytes == null || bytes.Length < SfntHeaderSize)
        {
            var exception = new FontValidationException(
                "SFNT data is too short to contain a header",
                fontName);
            exception.Data["DataLength"] = bytes != null ? bytes.Length : 0;
            throw exception;
        }

        var pinnedBytes = GCHandle.Alloc(bytes, GCHandleType.Pinned); // pins the bytes to memory until the handle is freed
        try
        {
            sfntHeader = new SfntHeader(pinnedBytes.AddrOfPinnedObject());
            // Directory entries start right after the header; this pointer advances by one entry
            // on each loop pass.
            var table = pinnedBytes.AddrOfPinnedObject() + SfntHeaderSize;

            var numTables = sfntHeader.NumTables;
            var sfntDirectoryEntrySize = Marshal.SizeOf<SfntDirEntry>();
            // Widened to long so the product cannot overflow int; even the largest count, 65535,
            // times the entry size compares correctly against the data length.
            if (SfntHeaderSize + (long)numTables * sfntDirectoryEntrySize > bytes.Length)
            {
                var exception = new FontValidationException(
                    "SFNT table directory extends beyond the font data",
                    fontName);
                exception.Data["NumTables"] = numTables;
                exception.Data["DataLength"] = bytes.Length;
                throw exception;
            }

            for (var i = 0; i < numTables; i++)
            {
                var sfntTable = Marshal.PtrToStructure<SfntDirEntry>(table);
                // The tag field holds the four file bytes unswapped, so on a little-endian host
                // the host-order bytes of the uint give the tag characters in file order.
                var tag = Encoding.ASCII.GetString(BitConverter.GetBytes(sfntTable.Tag));
                var tableOffset = ReverseBytes(sfntTable.Offset);
                var tableLength = ReverseBytes(sfntTable.Length);
                // ReverseBytes returns int, so an offset or length of 0x80000000 or more comes
                // back negative and is rejected here; the long sum keeps offset plus length from
                // overflowing.
                if (tableOffset < 0 || tableLength < 0 || (long)tableOffset + tableLength > bytes.Length)
                {
                    var exception = new FontValidationException(
                        "SFNT table extends beyond the font data",
                        fontName)
                    {
                        Data =
                        {
                            ["Tag"] = tag,
                            ["TableOffset"] = tableOffset,
                            ["TableLength"] = tableLength,
                            ["DataLength"] = bytes.Length
                        }
                    };
                    throw exception;
                }

                var adds = tag switch
                {
                    "cmap" => new CmapTable(sfntTable),
                    "GSUB" => new GsubTable(sfntTable),
                    _ => new SfntTable(sfntTable)
                };

                var pointer = pinnedBytes.AddrOfPinnedObject() + tableOffset;
                // Copies as many bytes as the table object's array holds, starting at the table's
                // offset; later fix-ups and Save work on this copy, not on the pinned input.
                Marshal.Copy(pointer, adds.Bytes, 0, adds.Bytes.Length);

                // only add if the table has content...
                if (adds.Bytes.Length != 0)
                {
                    // cmap reading and tag corrections below still run for a zero-length table;
                    // only its place in the saved list is skipped.
                    tables.Add(adds);
                }

                // process cmap table and read subtables
                if (adds is CmapTable cmapTable)
                {
                    cmapTable.ReadSubtables(pointer, fontName);
                }

                // process GSUB tables
                if (readLigatures)
                {
                    if (adds is GsubTable gsubTable)
                    {
                        try
                        {
                            // A failed parse keeps the earlier definitions, and the constructor
                            // goes on reading the remaining tables.
                            ligatureDefinitions = gsubTable.ReadSubtables(pointer);
                        }
                        catch
                        {
                            // Ignore parse errors.
                            Instances.ErrorReporter.SendSilentlyAsync(new Exception("Failed to read ligatures for " + fontName + "!")).Forget();
                        }
                    }
                }

                // if additional corrections are required for this table, apply them...
                if (tableCorrections.ContainsKey(adds.Tag))
                {
                    tableCorrections[adds.Tag](adds);
                }

                table += Marshal.SizeOf(sfntTable);
            }
        }
        finally
        {
            // free the pinned bytes
            pinnedBytes.Free();
        }
    }

    public static int ReverseBytes(uint value)
    {
        // Swaps a big-endian uint to host order and reinterprets it as int, so 0xFFFFFFFF gives -1
        // instead of throwing.
        return unchecked((int)BinaryPrimitives.ReverseEndianness(value));
    }

    public static int ReverseBytes(ushort value)
    {
        return BinaryPrimitives.ReverseEndianness(value);
    }

    /// <summary>
    /// Reads a big-endian uint at p and advances p by 4, so consecutive calls walk a record field
    /// by field.
    /// </summary>
    public static uint ReadUInt(ref IntPtr p)
    {
        var value = Marshal.ReadInt32(p);
        p += 4;
        return (uint)ReverseBytes((uint)value);
    }

    /// <summary>
    /// Reads a big-endian ushort without moving the pointer; ReadUShort builds on it and then steps
    /// by 2.
    /// </summary>
    public static ushort PeekUShort(IntPtr p)
    {
        return (ushort)ReverseBytes((ushort)Marshal.ReadInt16(p));
    }

    public static ushort ReadUShort(ref IntPtr p)
    {
        var value = PeekUShort(p);
        p += 2;
        return value;
    }

    public static ushort[] ReadUShort(ref IntPtr p, int count)
    {
        var values = new ushort[count];
        for (var i = 0; i < count; i++)
        {
            values[i] = ReadUShort(ref p);
        }

        return values;
    }

    public static short ReadShort(ref IntPtr p)
    {
        var value = Marshal.ReadInt16(p);
        p += 2;
        return (short)ReverseBytes((ushort)value);
    }

    public static short[] ReadShort(ref IntPtr p, int count)
    {
        var values = new short[count];
        for (var i = 0; i < count; i++)
        {
            values[i] = ReadShort(ref p);
        }

        return values;
    }

    /// <summary>
    /// Marshals a struct into a native buffer of its marshalled size and copies those bytes to the
    /// stream unchanged, so big-endian fields must already be swapped, as Save does for directory
    /// entries.
    /// </summary>
    public static void WriteBytes<T>(Stream stream, T aux)
    {
        var size = Marshal.SizeOf<T>(aux);
        var bytes = new byte[size];
        using (var buffer = new MemoryAllocation(size))
        {
            // Write the information to the buffer
            Marshal.StructureToPtr(aux, buffer, true);

            // Copy the result into our array
            Marshal.Copy(buffer, bytes, 0, size);
        }

        // Write the result to the stream
        stream.Write(bytes, 0, size);
    }


    /// <summary>
    /// Edits the copied OS/2 bytes in place; tables shorter than 68 bytes lack the fields at
    /// offsets 62 to 67 and are left untouched.
    /// </summary>
    private static void FixOS2Table(SfntTable table)
    {
        if (table.Bytes.Length < 68)
        {
            return;
        }

        // Table version number (0x0000 for version 0, 0x0001 for version 1, etc.).
        if (BinaryPrimitives.ReadUInt16BigEndian(table.Bytes) < 4)
        {
            // fsSelection field added in v3. Table may have OpenType Font Variations info
            var fsSelection = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan(62));

            // clear bits 9-10 as bit 9 set with no variations makes the font Un-installable.
            // bit 10 otherwise is not used so clear it.
            if ((fsSelection & 0x300) != 0)
            {
                // Clears the bits in mask 0x300, so 0x0340 becomes 0x0040; all other bits are
                // kept.
                fsSelection &= 0xFCFF;

                // write back to bytes for TrueType to read.
                BinaryPrimitives.WriteUInt16BigEndian(table.Bytes.AsSpan(62), fsSelection);
            }
        }

        // First and last character index fields, read big-endian at offsets 64 and 66.
        var usFirstCharIndex = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan(64));
        var usLastCharIndex = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan(66));

        // Ensure usLastCharIndex is not less than usFirstCharIndex
        if (usLastCharIndex < usFirstCharIndex)
        {
            // Raises the last index to the first, e.g. first 0x20 and last 0x10 gives last 0x20;
            // only offset 66 is rewritten.
            usLastCharIndex = usFirstCharIndex;
            BinaryPrimitives.WriteUInt16BigEndian(table.Bytes.AsSpan(66), usLastCharIndex);
        }
    }

    /// <summary>
    /// For a version 0 kern table, rewrites the subtable count at offset 2 to the number of
    /// subtables that can actually be walked, never more than the stored count.
    /// </summary>
    private static void FixSubtableCount(SfntTable table)
    {
        if (table.Bytes.Length < 4)
        {
            return;
        }

        var version = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan());
        if (version == 0)
        {
            var original = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan(2));
            var pos = 4;

            var count = 0;
            // Each subtable starts with a version and a byte length; the walk steps by that length
            // and stops at the data end, at the stored count, at a header that does not fit, or
            // after counting a zero-length subtable.
            while (pos < table.Length && count < original)
            {
                if (pos + 4 > table.Bytes.Length)
                {
                    break;
                }

                count++;
                var lenth = BinaryPrimitives.ReadUInt16BigEndian(table.Bytes.AsSpan(pos + 2));
                if (lenth == 0)
                {
                    break;
                }

                pos += lenth;
            }
            // Example: stored count 3, but the second subtable's length moves pos to the end of
            // the data, so 2 is written. The BitConverter bytes are reversed so the count is
            // stored big-endian on a little-endian host.
            Array.Copy(Enumerable.Reverse(BitConverter.GetBytes((ushort)Math.Min(count, original))).ToArray(), 0, table.Bytes, 2, 2);
        }
    }

    /// <summary>
    /// Looks for a subtable with platform 3 and encoding 1, the Windows Unicode BMP cmap; header
    /// fields stay in file byte order, so the constants are byte-swapped before comparing.
    /// </summary>
    public bool HasUnicodeCmap()
    {
        var cmap = tables.Find(t => t.Tag == "cmap") as CmapTable;
        var unicodeCmap = cmap?.SubTables?.Find(t => t.Header.PlatformId == (ushort)ReverseBytes((ushort)3) && t.Header.PlatformSpecificId == (ushort)ReverseBytes((ushort)1));
        return unicodeCmap != null;
    }

    /// <summary>
    /// Replaces every existing cmap subtable with one Windows Unicode (3,1) format 4 subtable built
    /// from the code-to-glyph map; without a cmap table nothing happens. Call before Save for the
    /// change to be written.
    /// </summary>
    public void UpdateCmap(IDictionary<ushort, ushort> cmap)
    {
        if (tables.Find(t => t.Tag == "cmap") is CmapTable table)
        {
            table.SubTables.Clear();

            var newCmap = new CmapSubTable
            {
                Header = new CmapSubHeader
                {
                    PlatformId = (ushort)ReverseBytes((ushort)3),
                    PlatformSpecificId = (ushort)ReverseBytes((ushort)1),
                }
            };

            var cmapFormat4 = new CmapFormat4();
            foreach (var entry in cmap)
            {
                // Each entry becomes a one-code segment with the code as both bounds, e.g. key
                // 0x41 with value 36 gives segment 0x41..0x41 mapped to glyph 36.
                cmapFormat4.AddSegment(entry.Key, entry.Key, entry.Value);
            }

            // End
            cmapFormat4.AddSegment(0xffff, 0xffff, 0);

            newCmap.SubTableFormat = cmapFormat4;
            table.SubTables.Add(newCmap);
        }
    }

    /// <summary>
    /// Returns the input glyph ids followed by the id of every ligature whose component ids all
    /// appear in the input; for definition 50 → [10, 11] and input [10, 11, 12] the result is [10,
    /// 11, 12, 50].
    /// </summary>
    public IList<ushort> GetLigatureGlyphs(IList<ushort> glyphIndices)
    {
        var ligatures = glyphIndices.ToList();
        foreach (var entry in ligatureDefinitions)
        {
            // if all of the glyph indices of this ligature's definition are found, make it a new glyph index.
            if (entry.Value.All(glyphIndices.Contains))
            {
                // Membership is checked against the input, not the growing result, so a ligature
                // built from another ligature is not added, and an id already in the input can
                // appear twice.
                ligatures.Add(entry.Key);
            }
        }

        return ligatures;
    }

    private void RemoveGlyphSupportTables()
    {
        tables.RemoveAll(table => table.Tag == "GDEF" || table.Tag == "GSUB" || table.Tag == "GPOS");
    }

    /// <summary>
    /// Serializes the current header and tables into a new SFNT image; GDEF, GSUB and GPOS are
    /// removed from this reader's list for good, so later calls see the reduced set.
    /// </summary>
    public byte[] Save()
    {
        // for simplicity sake, just remove glyph support tables...
        RemoveGlyphSupportTables();

        using (var mem = new NativeMemoryStream())
        {
            // write sfnt to memory writer ------------------------------------
            sfntHeader.NumTables = (ushort)tables.Count;
            sfntHeader.Write(mem);

            // initial data offset into memory stream is all tables plus directory + preceding bytes.
            //
            var offset = (int)mem.Length + (tables.Count * Marshal.SizeOf<SfntDirEntry>());
            foreach (var table in tables)
            {
                // Directory offset and length are stored big-endian, so they are swapped before
                // the entry is marshalled.
                table.Entry.Offset = unchecked((uint)ReverseBytes(unchecked((uint)offset)));
                table.Entry.Length = unchecked((uint)ReverseBytes(unchecked((uint)table.Length)));

                // write entry
                WriteBytes(mem, table.Entry);

                // set 4 byte offset
                offset += table.Length + 3 & ~3; // rounds up to next 4-byte boundary + padding
            }

            // write each table to offsets
            foreach (var table in tables)
            {
                // Seeks to the offset read back from the swapped entry, so each table lands at the
                // aligned position recorded in the directory.
                mem.Position = ReverseBytes(table.Entry.Offset);
                table.Write(mem);
                if (table is CmapTable cmapTable)
                {
                    using (var cmapStream = new NativeMemoryStream())
                    {
                        cmapTable.Write(cmapStream);
                    }
                }
            }

            // copy pinned memory to common memory
            return mem.ToArray();
        }
    }
}
