/*
 * Parses a font naming table from a SharpDX DataStream positioned at its start. It reads
 * big-endian 16-bit fields into name records and returns the preferred family and subfamily
 * strings, with an empty string for each one that is absent.
 */
using System.Collections.Generic;
using System.Linq;

using SharpDX;

namespace Zaldaren.Drawing.DirectWrite;

public static class DataStreamExtensions
{
    // see https://docs.microsoft.com/en-gb/typography/opentype/otspec160/name
    const int PreferredFamilyRecordNameId = 16;
    const int PreferredSubfamilyRecordNameId = 17;

    /// <summary>
    /// Combines two bytes high byte first, so bytes 0x01, 0x02 give 0x0102 (258); the stream
    /// advances by two.
    /// </summary>
    public static ushort ReadUShort(this DataStream ds)
    {
        var b = new byte[2];
        ds.Read(b, 0, 2);
        // ReSharper disable once ShiftExpressionZeroLeftOperand, ShiftExpressionRealShiftCountIsZero
        return (ushort)((b[1] << 0) | (b[0] << 8));
    }

    /// <summary>
    /// Reads six consecutive ushorts, twelve bytes in all; the assignment order must match the
    /// record layout.
    /// </summary>
    public static NameRecord ReadNameRecord(this DataStream ds)
    {
        // see https://docs.microsoft.com/en-gb/typography/opentype/otspec160/name
        return new NameRecord
        {
            PlatformId = ds.ReadUShort(),
            EncodingId = ds.ReadUShort(),
            LanguageId = ds.ReadUShort(),
            NameId = ds.ReadUShort(),
            Length = ds.ReadUShort(),
            Offset = ds.ReadUShort()
        };
    }

    public static OtfFamilyName ReadFamilyNameTable(this DataStream ds)
    {
        // The three header fields precede the records: count sets the loop length and stringOffset
        // is passed on for decoding strings.
        var format = ds.ReadUShort();
        var count = ds.ReadUShort();
        var stringOffset = ds.ReadUShort();
        var nameRecords = new List<NameRecord>();
        for (var i = 0; i < count; i++)
        {
            var nameRecord = ds.ReadNameRecord();
            nameRecords.Add(nameRecord);
        }
        // Only the first record with each name ID is used, whatever its platform or language; zero
        // records leave both names empty.
        var preferredFamilyRecord = nameRecords.FirstOrDefault(x => x.NameId == PreferredFamilyRecordNameId);
        var preferredSubfamilyRecord = nameRecords.FirstOrDefault(x => x.NameId == PreferredSubfamilyRecordNameId);
        var result = new OtfFamilyName
        {
            PreferredFamily = preferredFamilyRecord == null ? string.Empty : preferredFamilyRecord.ReadString(ds, stringOffset),
            PreferredSubfamily = preferredSubfamilyRecord == null ? string.Empty : preferredSubfamilyRecord.ReadString(ds, stringOffset),
        };
        return result;
    }
}
