using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using Zaldaren.Configuration;
using Zaldaren.Player.Fonts.Diagnostics;
using Zaldaren.Utility;

using ICSharpCode.SharpZipLib.Checksum;

namespace Zaldaren.Player.Fonts;

/// <summary>
///     Converts an SFNT (TTF / OTF) font payload into a WOFF file.
/// </summary>
/// <remarks>
///     The purpose of this class is to produce WOFF files whose bytes exactly match those of the original Microsoft
///     WOFF tooling (version 1.0.1, ZLIB-based compressors). It does so by replicating how <c>swfttowoff.exe</c>
///     processed each font payload prior to compressing the table data:
///     <list type="number">
///         <item>
///             <description>Drop tables the original tooling removed (<c>DSIG</c>, <c>meta</c>, <c>kern</c>
///                 when <c>GPOS</c> is present).</description>
///         </item>
///         <item>
///             <description>Recompute per-table checksums and the <c>head.checkSumAdjustment</c> value as they would
///                 appear in a byte-identical re-emitted SFNT.</description>
///         </item>
///         <item>
///             <description>Optionally validate the tables when the sub-font validation feature is enabled. This
///                 influences the generated error events but not any byte-level characteristics of the resulting WOFF.</description>
///         </item>
///     </list>
///     WOFF allows per-table ZLIB compression; each table keeps the smaller of the compressed or original payloads,
///     falling back to the raw bytes when compression is unhelpful;
///     hence the comparison with the original size when deciding whether to store
///     <see cref="WoffGenerator.TableEntry.CompressedData"/> or fall back to
///     <see cref="WoffGenerator.TableEntry.OriginalData"/>.
/// </remarks>
internal static class WoffGenerator {
    private readonly record struct TableEntry(
        uint Tag,
        uint OriginalLength,
        uint OriginalChecksum,
        byte[] OriginalData,
        byte[] CompressedData,
        uint CompressedLength,
        uint Offset
    );

    private const uint WoffSignature = 0x774F4646; // 'wOFF'

    private const uint CheckSumMagic = 0xB1B0AFBA;
    private const uint TableTagDsig = 0x44534947; // 'DSIG'
    private const uint TableTagGpos = 0x47504F53; // 'GPOS'
    private const uint TableTagKern = 0x6B65726E; // 'kern'
    private const uint TableTagMeta = 0x6D657461; // 'meta'
    private const uint TableTagName = 0x6E616D65; // 'name'
    private const uint TableTagHead = 0x68656164; // 'head'

    /// <summary>
    ///     Converts the contents of a subfont produced by the SFNT splitter into WOFF bytes
    ///     that match what <c>swfttowoff.exe</c> would have emitted for the same source font.
    /// </summary>
    /// <param name="subfontBytes">The raw bytes of the subfont (a TTF/OTF payload).</param>
    /// <returns>The WOFF bytes for this subfont.</returns>
    /// <exception cref="InvalidDataException">Thrown when <paramref name="subfontBytes"/> does not look like a valid SFNT.</exception>
    public static byte[] ConvertSubfontToWoff(ReadOnlySpan<byte> subfontBytes) {
        if (subfontBytes.Length < 12) {
            throw new InvalidDataException("SFNT is too small to contain a header.");
        }

        int offset = 0;
        uint flavor = subfontBytes.ReadUInt32BigEndian(ref offset);
        ushort tableCount = subfontBytes.ReadUInt16BigEndian(ref offset);

        // Skips searchRange, entrySelector and rangeShift, which are rebuilt later from the
        // filtered table count rather than read.
        offset += 6; // Skip rest of SFNT version header

        // Each directory record is 16 bytes after the 12-byte header; 10 tables need at least 172
        // bytes.
        if (subfontBytes.Length < 12 + (tableCount * 16)) {
            throw new InvalidDataException("SFNT table directory exceeds buffer length.");
        }

        var tables = ReadTableData(subfontBytes, tableCount, offset, out bool hasGlyphPositioningTable);

        // Filtering runs before the checksum step so the dropped tables take no part in the
        // adjustment or the sizes.
        var filteredTables = tables
            // As-in, filter out unwanted tables from SFNT, in the same way swfttowoff.exe did
            .Where(t => t.Tag
                            is not (
                                   // Drop table 'DSIG'
                                   TableTagDsig
                                   // Drop table 'meta'
                                   or TableTagMeta
                                   )
                        // Drop table 'kern' when table 'GPOS' is present
                        && (!hasGlyphPositioningTable || t.Tag != TableTagKern))
            .ToList();

        // Table records are written in tag order
        filteredTables.Sort((t1, t2) => t1.Tag.CompareTo(t2.Tag));

        // Recompute font checksums, to reflect any potential changes made to the original font by
        // the original swfttowoff
        RecomputeSfntChecksumsAndHeadAdjustment(flavor, filteredTables);

        // Prepare compressed buffers
        for (int i = 0; i < filteredTables.Count; i++) {
            var table = filteredTables[i];
            byte[] encoded = CompressLikeZlib(table.OriginalData);

            // Strictly smaller is required; equal length stores raw data, since WOFF treats equal
            // compressed and original lengths as uncompressed.
            filteredTables[i] = encoded.Length < table.OriginalLength
                ? table with {
                    CompressedData = encoded,
                    CompressedLength = (uint)encoded.Length,
                }
                : table with {
                    CompressedData = table.OriginalData,
                    CompressedLength = table.OriginalLength
                };
        }

        return GenerateWoffBytes(filteredTables, flavor);
    }

    /// <summary>
    ///     Parses the raw SFNT table directory and returns the original (uncompressed) per-table
    ///     bytes along with the metadata required for WOFF generation.
    /// </summary>
    /// <remarks>
    ///     The presence of a <c>GPOS</c> table is recorded so that
    ///     the rest of the pipeline can replicate the filtering behaviour of the legacy <c>swfttowoff.exe</c> tooling.
    ///     The function also enforces that every table record falls entirely within <paramref name="subfontBytes"/>.
    /// </remarks>
    /// <param name="subfontBytes">Raw SFNT payload emitted by the subfont splitter.</param>
    /// <param name="hasGlyphPositioningTable">Output flag indicates whether the font already exposes the
    ///     <c>GPOS</c> table; the legacy tooling dropped <c>kern</c> when <c>GPOS</c> is present.</param>
    /// <returns>An ordered <see cref="List{T}"/> with entries for every table in the directory.</returns>
    /// <exception cref="InvalidDataException">Thrown if a table range falls outside the supplied buffer.</exception>
    private static List<TableEntry> ReadTableData(
        ReadOnlySpan<byte> subfontBytes,
        int tableCount,
        int offset,
        out bool hasGlyphPositioningTable
    ) {
        hasGlyphPositioningTable = false;
        var tables = new List<TableEntry>(tableCount);

        for (int i = 0; i < tableCount; i++) {
            uint tag = subfontBytes.ReadUInt32BigEndian(ref offset);
            uint checksum = subfontBytes.ReadUInt32BigEndian(ref offset);
            uint tableOffset = subfontBytes.ReadUInt32BigEndian(ref offset);
            uint length = subfontBytes.ReadUInt32BigEndian(ref offset);

            if (tag == TableTagGpos) {
                hasGlyphPositioningTable = true;
            }

            // The two-part test avoids uint overflow that tableOffset + length could hit with
            // large values.
            if (tableOffset > subfontBytes.Length || length > subfontBytes.Length - tableOffset) {
                throw new InvalidDataException($"Table '{FontUtilities.ReadBigEndianTag(tag)}' range is out of bounds.");
            }

            // Copying gives each table its own buffer, so the head checksum patch never writes
            // into the caller's span.
            byte[] payload = subfontBytes.Slice((int)tableOffset, (int)length).ToArray();

            // Initialize placeholder compressed data + length
            tables.Add(new TableEntry(
                tag,
                length,
                checksum,
                payload,
                [],
                0,
                Offset: tableOffset
            ));
        }

        // Validation runs on the unfiltered tables, so dropped tables are checked too, and only
        // reports, never changing the returned list.
        if (Features.ValidateSubFonts.IsAvailable()) {
            ValidateSfntTables(tables);
        }

        return tables;
    }

    /// <summary>
    ///     Sanity-checks the SFNT table directory data to avoid emitting obviously broken WOFF files.
    /// </summary>
    /// <remarks>
    ///     Validation focuses on shape/structural issues such as duplicate tags, misaligned table
    ///     offsets, inconsistent lengths, and overlapping data, and reports everything to
    ///     <see cref="Instances.ErrorReporter"/> so callers can diagnose malformed inputs while still
    ///     producing a best-effort output when possible.
    /// </remarks>
    /// <param name="tables">Parsed and normalized SFNT table data to verify.</param>
    private static void ValidateSfntTables(List<TableEntry> tables) {
        // Lazy keeps name parsing off the path when no check fails, and parses at most once when
        // several fail.
        var getFontName = new Lazy<string>(() => TryGetFontNameFromNameTable(tables));

        if (tables.Count == 0) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT doesn't contain any tables",
                    getFontName.Value))
                .Forget();
        }

        string JoinTables(IEnumerable<string> tablesToJoin) => string.Join(", ", tablesToJoin);

        var duplicateTags = tables
            .GroupBy(t => t.Tag)
            .Where(g => g.Count() > 1)
            .Select(g => FontUtilities.ReadBigEndianTag(g.First().Tag))
            .ToList();

        if (duplicateTags.Count > 0) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT has duplicate table tags",
                    getFontName.Value
                ) {
                    Data = { ["Tables"] = JoinTables(duplicateTags) }
                })
                .Forget();
        }

        // Source offsets, not rewritten ones, are checked, since output offsets are always
        // aligned.
        var misalignedTables = tables
            .Where(t => (t.Offset & 3) != 0)
            .Select(t => FontUtilities.ReadBigEndianTag(t.Tag))
            .ToList();

        if (misalignedTables.Count > 0) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT contains at least one table that is not aligned to 4 bytes",
                    getFontName.Value
                ) {
                    Data = { ["Tables"] = JoinTables(misalignedTables) }
                })
                .Forget();
        }

        // Slices copy exactly the recorded length, so this check cannot fail on entries built by
        // ReadTableData.
        var lengthMismatchTables = tables
            .Where(t => t.OriginalData.Length != t.OriginalLength)
            .Select(t => FontUtilities.ReadBigEndianTag(t.Tag))
            .ToList();

        if (lengthMismatchTables.Count > 0) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT contains at least one table with a length mismatch",
                    getFontName.Value
                ) {
                    Data = { ["Tables"] = JoinTables(lengthMismatchTables) }
                })
                .Forget();
        }

        var headTable = tables.FirstOrDefault(t => t.Tag == TableTagHead);

        // FirstOrDefault on a struct yields a default entry with null data when head is absent, so
        // this catches both a missing and an empty table.
        if (headTable.OriginalData is null || headTable.OriginalLength == 0) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT missing `head` table",
                    getFontName.Value))
                .Forget();
        }

        // A missing head also has length 0, so both reports fire for it.
        if (headTable.OriginalLength < 54) {
            Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                    "SFNT `head` table too short to contain valid data",
                    getFontName.Value))
                .Forget();
        }

        // AsSpan on a null array gives an empty span, so the magic check below is skipped instead
        // of throwing.
        var headSpan = headTable.OriginalData.AsSpan();

        if (headSpan.Length >= 16) {
            uint magicNumber = headSpan.ReadUInt32BigEndian(12);

            if (magicNumber != 0x5F0F3CF5) {
                Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                        "SFNT `head.magicNumber` is not valid",
                        getFontName.Value))
                    .Forget();
            }
        }

        // End is computed in uint and can wrap only if the bounds check passed, which keeps it
        // within the buffer.
        var sortedRanges = tables
            .Select(t => (Start: t.Offset, End: t.Offset + t.OriginalLength, Tag: t.Tag))
            .OrderBy(r => r.Start)
            .ToList();

        for (int i = 1; i < sortedRanges.Count; i++) {
            if (sortedRanges[i].Start < sortedRanges[i - 1].End) {
                Instances.ErrorReporter.SendSilentlyAsync(new FontValidationException(
                        "SFNT table data ranges overlap",
                        getFontName.Value
                    ) {
                        Data = { ["Table"] = FontUtilities.ReadBigEndianTag(sortedRanges[i].Tag) }
                    })
                    .Forget();
                // Only the first overlap is reported, to send one event per font.
                break;
            }
        }
    }

    /// <summary>
    ///     Attempts to extract the primary font face name from an SFNT <c>name</c> table to
    ///     improve error messages when font validation fails.
    /// </summary>
    /// <param name="tables">Collection of parsed SFNT table metadata, expected to contain a <c>name</c> entry when available.</param>
    /// <returns>
    ///     The face name read by <see cref="FontUtilities.TryGetFontNameFromNameTableBytes"/> from the <c>name</c> table bytes.
    /// </returns>
    private static string TryGetFontNameFromNameTable(IList<TableEntry> tables) {
        var nameTable = tables.FirstOrDefault(t => t.Tag == TableTagName);
        return FontUtilities.TryGetFontNameFromNameTableBytes(nameTable.OriginalData);
    }

    /// <summary>
    ///     Writes the final WOFF header and directory by stitching together pre-compressed tables,
    ///     computing offsets that match Microsoft's tool.
    /// </summary>
    /// <remarks>
    ///     mirrors the WOFF header layout from the WOFF spec, and every multibyte field is emitted
    ///     using big-endian encoding as required. Padding between sections follows the 4-byte alignment rule to keep
    ///     offsets identical to those produced by <c>swfttowoff.exe</c> in the original Microsoft tools.
    ///     The <see href="https://www.w3.org/TR/WOFF/#65-fields">spec</see> requires sorted table records by tag order,
    ///     which is why the input list is already sorted prior to calling this method.
    /// </remarks>
    private static byte[] GenerateWoffBytes(List<TableEntry> filteredTables, uint flavor) {
        uint tableDirectorySize = (uint)(filteredTables.Count * 20);
        // Each table slot is rounded up to 4 bytes; a 13-byte table takes 16.
        uint tableDataSize = (uint)filteredTables.Aggregate((uint)0, (current, table) => current + table.CompressedLength.Align4());
        uint length = 44 // WoffHeader size (excluding per table metadata)
                      + tableDirectorySize
                      // Data may not be 4-byte aligned
                      + tableDataSize;

        // Length is only a capacity hint, so it is capped to fit an int.
        using var stream = new MemoryStream((int)Math.Min(int.MaxValue, length));
        using var writer = new BinaryWriter(stream, Encoding.UTF8, true);

        // WOFF header
        writer.WriteUInt32BigEndian(WoffSignature);
        writer.WriteUInt32BigEndian(flavor); // Preserve the SFNT flavor tag from the source font
        long writeLengthPosition = writer.BaseStream.Position;
        writer.WriteUInt32BigEndian(0); // Reserve Length (filled in later once table offsets are finalized)
        writer.WriteUInt16BigEndian((ushort)filteredTables.Count);
        writer.WriteUInt16BigEndian(0);
        writer.WriteUInt32BigEndian(CalculateSfntDataSize(filteredTables));
        writer.WriteUInt16BigEndian(1); // Major version
        writer.WriteUInt16BigEndian(0); // Minor version
        writer.WriteUInt32BigEndian(0); // MetaOffset and Length = 0
        writer.WriteUInt32BigEndian(0);
        writer.WriteUInt32BigEndian(0); // PrivOffset and Length = 0
        writer.WriteUInt32BigEndian(0);
        writer.WriteUInt32BigEndian(0); // Reserved

        // The first table starts after the 44-byte header and the 20-byte directory records; 3
        // tables give 104.
        uint currentDataOffset = 44 + tableDirectorySize;

        // Table directory
        foreach (var table in filteredTables) {
            writer.Write(FontUtilities.ExtractBigEndianTagBytes(table.Tag));
            writer.WriteUInt32BigEndian(currentDataOffset);
            writer.WriteUInt32BigEndian(table.CompressedLength);
            writer.WriteUInt32BigEndian(table.OriginalLength);
            writer.WriteUInt32BigEndian(table.OriginalChecksum);

            currentDataOffset += table.CompressedLength.Align4();
        }

        // Table data
        foreach (var table in filteredTables) {
            // Checked conversion throws rather than passing a negative count for lengths above
            // int.MaxValue.
            writer.Write(table.CompressedData, 0, checked((int)table.CompressedLength));
            FontUtilities.PadToFourBytes(writer, table.CompressedLength);
        }

        // Finalize overwriting header.length to the actual Stream length
        writer.BaseStream.Seek(writeLengthPosition, SeekOrigin.Begin);
        // The real stream length includes padding, so it replaces the reserved zero written
        // earlier.
        uint streamLength = checked((uint)writer.BaseStream.Length);
        writer.WriteUInt32BigEndian(streamLength);
        writer.Flush();

        return stream.ToArray();
    }

    /// <summary>
    ///     Replaces the SFNT <c>checkSumAdjustment</c> field and per-table checksums with values that
    ///     satisfy the algorithm applied by the Microsoft tools, so an exact WOFF byte match is achieved.
    /// </summary>
    /// <remarks>
    ///     follows the formulas described in the OpenType specification
    ///     <see href="https://learn.microsoft.com/en-us/typography/opentype/spec/otff#calculating-checksums">here</see>
    ///     and
    ///     <see href="https://learn.microsoft.com/en-us/typography/opentype/spec/otff#calculating-the-checksumadjustment-value">here</see>
    ///     to compute each table checksum, rebuild the SFNT header's search hints, and then adjust
    ///     the magic constant ensures that the sum of all table checksums, and the <c>head</c> adjustment
    ///     equals <c>0xB1B0AFBA</c>, which is why the implementation writes zero to the adjustment first
    ///     and patches the value at the end.
    /// </remarks>
    /// <param name="flavor">Font file version tag (e.g. <c>0x00010000</c> for TTF).</param>
    /// <param name="tables">Collection of tables that will be serialized into the WOFF container.</param>
    private static void RecomputeSfntChecksumsAndHeadAdjustment(
        uint flavor,
        List<TableEntry> tables
    ) {
        // Only the first head entry is patched; any later duplicate head entry keeps its bytes.
        int headIndex = tables.FindIndex(t => t.Tag == TableTagHead);
        if (headIndex < 0) {
            throw new InvalidDataException("SFNT/WOFF must contain a 'head' table.");
        }

        var head = tables[headIndex];
        byte[] buffer = head.OriginalData;

        // The adjustment field occupies bytes 8 to 11, so 12 bytes is the minimum that can be
        // written.
        if (buffer.Length < 12) {
            throw new InvalidDataException("'head' table is too short.");
        }

        // Zero out checkSumAdjustment (head.checksumAdjustment at offset 8)
        buffer.AsSpan().WriteUInt32BigEndian(0, 8);

        ulong accumulatedChecksum = 0; // Used during the header calc step

        // Recompute each table checksum.
        for (int i = 0; i < tables.Count; i++) {
            var e = tables[i];
            e = e with {
                OriginalChecksum = FontUtilities.ComputeBigEndian32Sum(e.OriginalData)
            };

            tables[i] = e;
            accumulatedChecksum += e.OriginalChecksum;
        }

        // Compute the SFNT header "search params".
        ComputeSearchParams((ushort)tables.Count, out ushort searchRange, out ushort entrySelector, out ushort rangeShift);

        ulong fontSum = 0;
        // Table data starts right after the 12-byte header and 16-byte records; with 10 tables the
        // first table offset is 172, and each later offset adds the previous length rounded up to
        // 4.
        uint runningOffset = (uint)(12 + (16 * tables.Count));

        // Sum header fields in the order that matches the original implementation.
        fontSum += flavor;
        fontSum += PackU16U16((ushort)tables.Count, searchRange);
        fontSum += PackU16U16(entrySelector, rangeShift);

        // Each 16-byte directory record adds tag, checksum, length and offset; the offsets are
        // those of a re-emitted SFNT in tag order, not the source offsets.
        foreach (var e in tables) {
            fontSum += e.Tag;
            fontSum += e.OriginalChecksum;
            fontSum += e.OriginalLength;
            fontSum += runningOffset;
            runningOffset += e.OriginalLength.Align4();
        }

        // Table data sums are added last; with ulong accumulation the order does not change the
        // low 32 bits, so only the included terms matter.
        fontSum += accumulatedChecksum;

        // The adjustment makes the sum of the header, table directory and table data equal the magic constant.
        uint adjustment = (uint)(CheckSumMagic - fontSum);

        // Write final adjustment back into head table buffer
        buffer.AsSpan().WriteUInt32BigEndian(adjustment, 8);
    }

    /// <summary>
    ///     Computes the SFNT header <c>searchRange</c>, <c>entrySelector</c>, and <c>rangeShift</c> fields.
    /// </summary>
    /// <remarks>
    ///     The values must match those of the legacy tools so the checksum adjustment, and therefore the WOFF output,
    ///     stays byte-identical, which is important for the binary compare tests.
    /// </remarks>
    /// <param name="numTables">Number of WOFF tables that will be written.</param>
    /// <param name="searchRange">Receives the <c>searchRange</c> value for the header.</param>
    /// <param name="entrySelector">Receives the <c>entrySelector</c> value for the header.</param>
    /// <param name="rangeShift">Receives the <c>rangeShift</c> value for the header.</param>
    private static void ComputeSearchParams(
        ushort numTables,
        out ushort searchRange,
        out ushort entrySelector,
        out ushort rangeShift
    ) {
        int power2 = 1;
        int log2 = 0;
        // Finds the largest power of two not above numTables; for 10 tables power2 is 8 and log2
        // is 3, giving searchRange 128, entrySelector 3 and rangeShift 32. For 0 tables the loop
        // never runs and rangeShift wraps to 65520.
        while ((power2 << 1) <= numTables) {
            power2 <<= 1;
            log2++;
        }

        entrySelector = (ushort)log2;
        searchRange = (ushort)(power2 * 16);
        rangeShift = (ushort)((numTables * 16) - searchRange);
    }

    /// <summary>
    ///     Produces pure ZLIB output (two-byte header + DEFLATE stream + Adler32 trailer) so compatibility with the
    ///     legacy ZLIB-based output can be preserved.
    /// </summary>
    /// <remarks>
    ///     The payload begins with the bytes <c>0x78 0x9C</c>, the ZLIB header for the default compression level.
    ///     The final four bytes encode the Adler32 checksum in big-endian order, as mandated by RFC 1950.
    /// </remarks>
    /// <param name="data">Uncompressed table payload that needs to be handled before packaging.</param>
    /// <returns>
    ///     A byte array containing the ZLIB-compatible representation of <paramref name="data"/>, ready to embed
    ///     in the WOFF table directory along with the compressed length metadata.
    /// </returns>
    private static byte[] CompressLikeZlib(byte[] data) {
        // Capacity guesses a little over the input size plus room for header and trailer, so
        // incompressible data rarely needs growth.
        using var output = new MemoryStream(data.Length + (data.Length / 10) + 32);

        // Header (default compression level)
        output.WriteByte(0x78);
        output.WriteByte(0x9C);

        // Raw DEFLATE stream
        using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, leaveOpen: true)) {
            deflate.Write(data, 0, data.Length);
        }

        // Adler32 covers the uncompressed input, as ZLIB requires.
        var adler = new Adler32();
        adler.Update(data);

        uint chk = (uint)adler.Value;

        // Big-endian Adler32 trailer
        output.WriteByte((byte)(chk >> 24));
        output.WriteByte((byte)(chk >> 16));
        output.WriteByte((byte)(chk >> 8));
        output.WriteByte((byte)chk);

        return output.ToArray();
    }

    /// <summary>
    ///     Packs two <c>ushort</c> values into a single <c>uint</c> using big-endian ordering.
    /// </summary>
    /// <param name="high">Value stored in the high 16 bits of the result.</param>
    /// <param name="low">Value stored in the low 16 bits of the result.</param>
    /// <returns>The packed representation of the supplied values.</returns>
    private static uint PackU16U16(ushort high, ushort low)
        => ((uint)high << 16) | low;

    /// <summary>
    ///     Calculates the SFNT data size that must be recorded in the WOFF header.
    /// </summary>
    /// <remarks>
    ///     includes the original SFNT file header and every table directory entry before data;
    ///     accumulates the aligned byte lengths of each table so the resulting size can be cross-checked
    ///     by clients that consume the produced WOFF. Alignment (<see cref="FontUtilities.Align4"/>) ensures the value remains in lockstep with the byte cadence observed
    ///     in the Microsoft output.
    /// </remarks>
    /// <param name="tables">Collection of SFNT tables that will be written into the WOFF container.</param>
    /// <returns>Total number of bytes that make up the SFNT data portion of the WOFF.</returns>
    private static uint CalculateSfntDataSize(List<TableEntry> tables) {
        // Uses original lengths, not compressed ones, because this is the size of the decoded
        // SFNT; 2 tables of 5 and 8 bytes give 44 + 8 + 8 = 60.
        uint result = (uint)(12 + (tables.Count * 16)); // SFNT file header + table directory entries
        return tables.Aggregate(result, (current, table) => current + (table.OriginalLength.Align4()));
    }
}
