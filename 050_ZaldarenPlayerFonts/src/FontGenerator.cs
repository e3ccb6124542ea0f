namespace Zaldaren.Player.Fonts;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.Utility;

/// <summary>
/// Editable OpenType font data (offsets, glyph tags, glyph data) used to regenerate fonts.
/// </summary>
internal class FontGenerator
{
	// table constants
	private const string CmapTagName = "cmap";
	
	private const string HeadTagName = "head";
	
	private const string NameTagName = "name";
	private readonly uint sfntVersion;

	private readonly List<TableEntry> tables;

	public FontGenerator(ReadOnlySpan<byte> fontBytes)
	{
		sfntVersion = fontBytes.ReadUInt32BigEndian(0);

		tables = ReadTables(fontBytes);
	}

	/// <summary>
	/// Updates (or inserts) the 'cmap' table with mappings from Unicode code point to glyph index.
	/// </summary>
	/// <param name="codepointToGlyphIndexMap">Dictionary with Unicode code point as Key and glyph index as Value.</param>
	public void UpdateCmapTable(IReadOnlyDictionary<uint, ushort> codepointToGlyphIndexMap)
	{
		var existingCmapIndex = tables.FindIndex(te => te.Tag.Equals(CmapTagName, StringComparison.Ordinal));
		// Reusing the index keeps a replaced cmap in its old position, since ReadTables sets Order
		// to the directory index.
		var newOrder = existingCmapIndex >= 0
			? existingCmapIndex
			: tables.Count == 0
				? 0
				: tables.Max(te => te.Order) + 1;
		var newCmap = new TableEntry
		{
			Tag = CmapTagName,
			Bytes = BuildCmapWithMappings(codepointToGlyphIndexMap).ToArray(),
			Order = newOrder
		};

		if (existingCmapIndex >= 0)
		{
			tables[existingCmapIndex] = newCmap;
		}
		else
		{
			tables.Add(newCmap);
		}
	}

	/// <summary>
	/// Writes an OpenType font (TTF/OTF) from the current tables.
	/// </summary>
	/// <returns>The bytes of the written font.</returns>
	public ReadOnlySpan<byte> SaveSubfont()
	{
		// An empty font cannot be written because the header needs at least one table and a head
		// table.
		if (!tables.Any())
		{
			throw new Diagnostics.FontGenerationException("No tables to write", null);
		}

		// Tables are written sorted by tag, as the table directory requires.
		var orderedTables = tables.OrderBy(te => te.Tag, StringComparer.Ordinal).ToList();

		var numTables = orderedTables.Count;
		var maxPowerOneLessThanNumTables = MathEx.ComputeBase2Log(numTables); // entrySelector
		// searchRange is 16 times the largest power of two not above numTables; with 11 tables
		// entrySelector is 3, searchRange is 8*16=128 and rangeShift is 11*16-128=48.
		var searchRange = (ushort)((ushort)(1 << maxPowerOneLessThanNumTables) * 16);
		var rangeShift = (ushort)(orderedTables.Count * 16 - searchRange);
		
		var tableRecords = new List<TableRecord>(numTables);

		using var stream = new MemoryStream();
		using (var writer = new BinaryWriter(stream, Encoding.ASCII, true))
		{
			// begin writing the file
			// write the header
			writer.WriteUInt32BigEndian(this.sfntVersion);
			writer.WriteUInt16BigEndian((ushort)numTables);
			writer.WriteUInt16BigEndian(searchRange);
			writer.WriteUInt16BigEndian(maxPowerOneLessThanNumTables);
			writer.WriteUInt16BigEndian(rangeShift);

			// write an empty table directory to be filled later
			var emptyDirectory = new byte[16 * numTables];
			// Placeholder of 16 bytes per table keeps table data starting after the directory; it
			// is overwritten once checksums are known.
			writer.Write(emptyDirectory);

			// write all the tables
			for (var index = 0; index < numTables; index++)
			{
				var table = orderedTables[index];
				
				// Write at a 4-byte alignment
				FontUtilities.PadToFourBytes(writer);

				// Offset is taken after padding, so every table starts on a 4-byte boundary.
				var offset = (uint)stream.Position;

				// write the actual table
				writer.Write(table.Bytes);

				// Pad the table to a 4-byte alignment
				FontUtilities.PadToFourBytes(writer, (uint)table.Bytes.Length);
				
				// Checksum stays 0 here because it can only be computed over the finished padded
				// bytes.
				tableRecords.Add(new TableRecord(table.Tag, 0, offset, (uint)table.Bytes.Length));
			}
		}

		// get the bytes
		var outputBytes = (Span<byte>)stream.ToArray();

		// go back and calculate all the checksums

		// Locate head table record.
		var headRecordIndex = tableRecords.FindIndex(tr => tr.Tag.Equals(HeadTagName, StringComparison.Ordinal));
		// Without a head table there is nowhere to store checkSumAdjustment, so the font is
		// rejected.
		if (headRecordIndex < 0)
		{
			var ex = new Diagnostics.FontGenerationException("Font missing table", TryGetFontNameFromNameTable(tables));
			ex.Data["TableName"] = HeadTagName;
			ex.Data["PresentTables"] = string.Join(",", tableRecords.Select(tr => tr.Tag));
			throw ex;
		}

		var headRecord = tableRecords[headRecordIndex];
		var tableTag = headRecord.Tag;
		var headTableOffset = headRecord.Offset;
		var headTableLength = headRecord.Length;

		// Temporarily zero out checkSumAdjustment field (4 bytes starting 8 bytes into head)
		outputBytes.WriteUInt32BigEndian(0, (int)headTableOffset + 8); // write 0

		// Compute checksums for all tables.
		for (var index = 0; index < tableRecords.Count; index++)
		{
			var tableRecord = tableRecords[index];
			tableRecord = tableRecord with { Checksum = FontUtilities.ComputeBigEndian32Sum(outputBytes.Slice((int)tableRecord.Offset, (int)tableRecord.Length)) };
			tableRecords[index] = tableRecord;
		}

		// Compute the head table's checksum
		var headChecksum = FontUtilities.ComputeBigEndian32Sum(outputBytes.Slice((int)headTableOffset, (int)headTableLength));
		// The head checksum is computed while checkSumAdjustment is still zero, as the directory
		// entry requires.
		tableRecords[headRecordIndex] = new TableRecord(tableTag, headChecksum, headTableOffset, headTableLength);

		// Loop writing the table directory again with the checksums.
		for (var index = 0; index < tableRecords.Count; index++)
		{
			var tableRecord = tableRecords[index];
			// Directory entries are written in output order, matching the offsets recorded while
			// writing tables.
			var dirwriteOffset = 12 + (index * 16); // 12 = initial bytes, 16 = table dir entry size
			WriteTag(outputBytes.Slice(dirwriteOffset), tableRecord.Tag);
			dirwriteOffset += 4;
			outputBytes.WriteUInt32BigEndian(tableRecord.Checksum, ref dirwriteOffset);
			outputBytes.WriteUInt32BigEndian(tableRecord.Offset, ref dirwriteOffset);
			outputBytes.WriteUInt32BigEndian(tableRecord.Length, ref dirwriteOffset);
		}

		// Now that the directory is written, compute the (global checksum of the whole font) and check sum adjustment.
		var checkSumAdjustment = 0xB1B0AFBA - FontUtilities.ComputeBigEndian32Sum(outputBytes);

		// Check sum adjustment field = 0xB1B0AFBA -  Global checksum of the whole font.
		// Update the actual file with the check sum adjustment.
		outputBytes.WriteUInt32BigEndian(checkSumAdjustment, (int)headTableOffset + 8);

		return outputBytes;
	}

	private static List<TableEntry> ReadTables(ReadOnlySpan<byte> fontBytes)
	{
		var numTables = fontBytes.ReadUInt16BigEndian(4);

		var result = new List<TableEntry>();
		
		for (var i = 0; i < numTables; i++)
		{
			const int TableDataLength = 16; // in bytes
			const int Header = 12; // The table directory is located after 12 bytes
			
			var readOffset = Header + (i * TableDataLength);
			var tableData = fontBytes.Slice(readOffset, TableDataLength);

			var offset = tableData.ReadUInt32BigEndian(8); // Table directory specifies a 4-byte offset at offset 8
			var length = tableData.ReadUInt32BigEndian(12); // Table directory specifies a 4-byte length at offset 12

			var tag = FontUtilities.ReadBigEndianTag(tableData.ReadUInt32BigEndian(0)); // Table directory specifies a 4-byte tag at offset 0

			// Check for overflow (offset + length > int.MaxValue or offset/length exceed file length)
			if (offset > (uint)fontBytes.Length || length > (uint)fontBytes.Length || offset + length > (uint)fontBytes.Length)
			{
				var ex = new Diagnostics.FontGenerationException("Table has out-of-range offset/length", TryGetFontNameFromNameTable(result));
				ex.Data["Tag"] = tag;
				ex.Data["Offset"] = offset;
				ex.Data["Length"] = length;
				ex.Data["FontLength"] = fontBytes.Length;
				throw ex;
			}

			// Table bytes are copied so that later repairs and replacement never touch the
			// caller's buffer.
			var tableBytes = fontBytes.Slice((int)offset, (int)length).ToArray();
			
			// OS/2 repair
			if (tag == "OS/2")
			{
				RepairOs2Table(tableBytes);
			}

			// save the table entry
			result.Add(new TableEntry(tag, tableBytes, i));
		}

		return result;
	}

	/// <summary>
	/// Repairs common corruption patterns in OS/2 tables that older Windows GDI versions reject.
	/// </summary>
	/// <param name="tableData">The OS/2 table bytes to repair (mutated in-place).</param>
	private static void RepairOs2Table(Span<byte> tableData)
	{
		const int FsSelectionOffset = 62;
		const int FirstCharIndexOffset = 64;
		const int LastCharIndexOffset = 66;

		// 68 bytes covers every field read below, up to usLastCharIndex ending at byte 68.
		if (tableData.Length < 68)
		{
			return; // Too small to be a valid OS/2 table
		}

		// Versions before 4 must not set bits 8 and 9 in fsSelection
		var version = tableData.ReadUInt16BigEndian(0);
		// Bits 8 and 9 of fsSelection were only defined from version 4, so they are cleared on
		// older tables.
		if (version < 4)
		{
			var fsSelection = tableData.ReadUInt16BigEndian(FsSelectionOffset);
			if ((fsSelection & 0x0300) != 0)
			{
				// 0xFCFF clears exactly bits 8 and 9 and keeps all other flags.
				fsSelection &= 0xFCFF;
				tableData.WriteUInt16BigEndian(fsSelection, FsSelectionOffset);
			}
		}

		// usLastCharIndex must not be less than usFirstCharIndex
		var firstCharIndex = tableData.ReadUInt16BigEndian(FirstCharIndexOffset);
		var lastCharIndex = tableData.ReadUInt16BigEndian(LastCharIndexOffset);
		// An inverted range is collapsed to a single character rather than swapped.
		if (lastCharIndex < firstCharIndex)
		{
			tableData.WriteUInt16BigEndian(firstCharIndex, LastCharIndexOffset);
		}
	}

	/// <summary>
	/// Builds a cmap table (Format 4 + Format 12) from a dictionary mapping Unicode code points to glyph indices.
	/// </summary>
	/// <param name="codepointToGlyphIndexMap">Dictionary mapping Unicode code point to glyph index.</param>
	/// <returns>Span containing the cmap table.</returns>
	private static ReadOnlySpan<byte> BuildCmapWithMappings(IReadOnlyDictionary<uint, ushort> codepointToGlyphIndexMap)
	{
		// Format 4 holds only BMP code points, so higher ones are left to the format 12 subtable,
		// which receives every mapping.
		var bmpEntries = codepointToGlyphIndexMap
			.Where(kvp => kvp.Key <= 0xFFFF)
			.OrderBy(kvp => kvp.Key)
			.ToList();

		var format12Entries = codepointToGlyphIndexMap
			.OrderBy(kvp => kvp.Key)
			.ToList();

		var format4 = BuildFormat4Multi(bmpEntries);
		var format12 = BuildFormat12MultiRecord(format12Entries);

		// Four bytes of version and count plus two 8-byte encoding records.
		const int CmapHeaderSize = 20;
		var cmap = new Span<byte>(new byte[CmapHeaderSize + format4.Length + format12.Length]);
		var cmapOffset = 0;

		// Version
		cmap.WriteUInt16BigEndian(0, ref cmapOffset);

		// Number of Subtables
		cmap.WriteUInt16BigEndian(2, ref cmapOffset);

		var subTableContentOffset = CmapHeaderSize;

		// Subtable 0 Record - Platform 3 (Microsoft), Encoding 1 (Unicode BMP), Offset
		cmap.WriteUInt16BigEndian(3, ref cmapOffset);
		cmap.WriteUInt16BigEndian(1, ref cmapOffset);
		cmap.WriteUInt32BigEndian((uint)subTableContentOffset, ref cmapOffset);
		format4.CopyTo(cmap.Slice(subTableContentOffset, format4.Length));
		subTableContentOffset += format4.Length;

		// Subtable 1 Record - Platform 3 (Microsoft), Encoding 10 (Unicode Full), Offset
		cmap.WriteUInt16BigEndian(3, ref cmapOffset);
		cmap.WriteUInt16BigEndian(10, ref cmapOffset);
		cmap.WriteUInt32BigEndian((uint)subTableContentOffset, ref cmapOffset);
		format12.CopyTo(cmap.Slice(subTableContentOffset, format12.Length));

		return cmap;
	}

	/// <summary>
	/// Builds a Format 4 cmap subtable from BMP code point to glyph index mappings, one segment per mapping plus a terminal segment.
	/// https://learn.microsoft.com/en-us/typography/opentype/spec/cmap#format-4-segment-mapping-to-delta-values
	/// https://learn.microsoft.com/en-us/typography/opentype/spec/cmap#segment-mapping-to-delta-values
	/// https://github.com/fonttools/fonttools/blob/51cdf4e40a904da389d4e3f52dcf06953d2a6bfe/Lib/fontTools/ttLib/tables/_c_m_a_p.py#L876
	/// </summary>
	private static ReadOnlySpan<byte> BuildFormat4Multi(List<KeyValuePair<uint, ushort>> entries)
	{
		const uint ushortMaxValue = ushort.MaxValue;
		const int sizeOfUShort = sizeof(ushort);

		// Each mapping gets its own single-code-point segment, plus the required final segment
		// ending at 0xFFFF; 3 mappings give 4 segments and segCountX2 of 8.
		var segmentCount = entries.Count + 1; // terminal segment

		var segCountX2 = (ushort)(segmentCount * 2);

		var maxPowerOneLessThanSegmentCount = MathEx.ComputeBase2Log(segmentCount);
		// Here searchRange is 2 times the largest power of two not above segmentCount; for 4
		// segments entrySelector is 2, searchRange 8, rangeShift 0.
		var searchRange = (ushort)((ushort)(1 << maxPowerOneLessThanSegmentCount) * sizeOfUShort);

		var rangeShift = (ushort)(segCountX2 - searchRange);

		const int FormatLengthLanguage = 14;
		// Header of 14 bytes, four ushort arrays of segmentCount entries, and one reservedPad
		// ushort; with 4 segments that is 14+32+2=48 bytes. The length field is a ushort, so very
		// large maps overflow it.
		var subTableLength = FormatLengthLanguage + (4 * segmentCount * sizeOfUShort) + (1 * sizeOfUShort);
		if (subTableLength > ushort.MaxValue)
		{
			throw new Diagnostics.FontGenerationException("Format 4 cmap subtable too large", null);
		}
		var subTable = new Span<byte>(new byte[subTableLength]);
		var subTableOffset = 0;

		subTable.WriteUInt16BigEndian(4, ref subTableOffset); // format
		subTable.WriteUInt16BigEndian((ushort)subTableLength, ref subTableOffset); // length
		subTable.WriteUInt16BigEndian(0, ref subTableOffset); // language
		
		subTable.WriteUInt16BigEndian(segCountX2, ref subTableOffset);
		subTable.WriteUInt16BigEndian(searchRange, ref subTableOffset);
		subTable.WriteUInt16BigEndian(maxPowerOneLessThanSegmentCount, ref subTableOffset);
		subTable.WriteUInt16BigEndian(rangeShift, ref subTableOffset);

		// endCode
		foreach (var kvp in entries)
		{
			subTable.WriteUInt16BigEndian((ushort)kvp.Key, ref subTableOffset);
		}
		subTable.WriteUInt16BigEndian(65535, ref subTableOffset);

		// reservedPad
		subTable.WriteUInt16BigEndian(0, ref subTableOffset);

		// startCode
		foreach (var kvp in entries)
		{
			subTable.WriteUInt16BigEndian((ushort)kvp.Key, ref subTableOffset);
		}
		subTable.WriteUInt16BigEndian(65535, ref subTableOffset);

		// idDelta
		foreach (var kvp in entries)
		{
			// idDelta is added to the code point modulo 65536 to give the glyph, so it is computed
			// with wraparound; code point 0x0041 mapped to glyph 3 gives 3-65 masked to 0xFFC2,
			// stored as -62.
			var idDelta = unchecked((short)((kvp.Value - (ushort)kvp.Key) & ushortMaxValue));
			subTable.WriteInt16BigEndian(idDelta, ref subTableOffset);
		}
		// The terminal 0xFFFF segment needs a delta of 1 so that 0xFFFF+1 wraps to glyph 0, the
		// missing glyph.
		subTable.WriteInt16BigEndian(1, ref subTableOffset);

		// idRangeOffsets - glyphIdArray not used so left as 0
		for (var index = 0; index < segmentCount; index++)
		{
			subTable.WriteUInt16BigEndian(0, ref subTableOffset);
		}

		// glyphIdArray left empty

		return subTable;
	}

	private static ReadOnlySpan<byte> BuildFormat12MultiRecord(List<KeyValuePair<uint, ushort>> entries)
	{
		const int FormatLengthLanguageNumGroups = 16;
		const int sequentialMapGroupSize = sizeof(uint) * 3;

		var subTableLength = FormatLengthLanguageNumGroups + (entries.Count * sequentialMapGroupSize);
		var subTable = new Span<byte>(new byte[subTableLength]);
		var subTableOffset = 0;
		
		subTable.WriteUInt16BigEndian(12, ref subTableOffset); // format
		subTable.WriteUInt16BigEndian(0, ref subTableOffset); // reserved
		subTable.WriteUInt32BigEndian((uint)subTableLength, ref subTableOffset);
		subTable.WriteUInt32BigEndian(0, ref subTableOffset); // language
		subTable.WriteUInt32BigEndian((uint)entries.Count, ref subTableOffset);

		foreach (var keyValuePair in entries)
		{
			subTable.WriteUInt32BigEndian(keyValuePair.Key, ref subTableOffset);
			// Start and end code are the same, so each group maps a single code point.
			subTable.WriteUInt32BigEndian(keyValuePair.Key, ref subTableOffset);
			subTable.WriteUInt32BigEndian(keyValuePair.Value, ref subTableOffset);
		}
		
		return subTable;
	}

	private static void WriteTag(Span<byte> buffer, string tag)
	{
		if (buffer.Length < 4)
		{
			throw new ArgumentOutOfRangeException(nameof(buffer), "Span must be at least 4 bytes");
		}
		if (tag == null || tag.Length != 4)
		{
			throw new ArgumentException("Tag must be 4 characters", nameof(tag));
		}
		
		// Each tag character is truncated to one byte, so tags are expected to be ASCII.
		buffer[0] = (byte)tag[0];
		buffer[1] = (byte)tag[1];
		buffer[2] = (byte)tag[2];
		buffer[3] = (byte)tag[3];
	}

	private static string TryGetFontNameFromNameTable(IList<TableEntry> tables)
	{
		var name = tables.FirstOrDefault(t => t.Tag == NameTagName);

		// When no name table exists, FirstOrDefault yields a default entry whose Bytes is null.
		return FontUtilities.TryGetFontNameFromNameTableBytes(name.Bytes);
	}

	/// <summary>
	/// Stores a table's tag, bytes and order.
	/// </summary>
	private readonly record struct TableEntry(string Tag, byte[] Bytes, int Order);

	/// <summary>
	/// Table directory entry.
	/// </summary>
	/// <param name="Tag">Four-byte identifier.</param>
	/// <param name="Checksum">CheckSum for this table.</param>
	/// <param name="Offset">Offset from beginning of TrueType font file.</param>
	/// <param name="Length">Length of this table.</param>
	private readonly record struct TableRecord(string Tag, uint Checksum, uint Offset, uint Length);
}
