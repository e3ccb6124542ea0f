using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Zaldaren.Configuration;
using Zaldaren.Utility;

namespace Zaldaren.Player.Fonts;

internal static class FontUtilities
{
    private static bool encodingProviderRegistered = false;


    public static byte[] ExtractBigEndianTagBytes(uint tag)
    {
        return new[]
        {
            (byte)(tag >> 24),
            (byte)(tag >> 16),
            (byte)(tag >> 8),
            (byte)tag
        };
    }

    public static string ReadBigEndianTag(uint tag)
    {
        return Encoding.ASCII.GetString(ExtractBigEndianTagBytes(tag));
    }

    // Pads an unsigned integer to be a multiple of 4. Used when computing a sum of tables
    // in a UInt32 type. Math.Ceiling will not accept an integer input; it converts implicitly
    // to a floating point type (double). The floating point result can then lead to errors
    // of more than 1.0 once accumulated. 
    //
    // Add 3 then mask off the lowest 2 bits to align to 4 byte boundaries.
    //
    public static uint Align4(this uint value)
    {
        return value + 3u & ~3u;
    }

    public static void PadToFourBytes(BinaryWriter bw)
    {
        var padding = (uint)bw.BaseStream.Position;
        var needsPadding = Align4(padding) - padding;
        if (needsPadding == 0)
        {
            return;
        }

        // Add fill bytes to get to the next 4-byte boundary.
        bw.Write(new byte[needsPadding]);
    }

    public static void PadToFourBytes(BinaryWriter binaryWriter, uint length)
    {
        var needsPadding = Align4(length) - length;
        if (needsPadding == 0)
        {
            return;
        }

        // Add fill bytes to get to the next 4-byte boundary.
        binaryWriter.Write(new byte[needsPadding]);
    }

    public static uint ComputeBigEndian32Sum(ReadOnlySpan<byte> data)
    {
        var chunked = data.Length & ~3;
        var sum = 0u;
        var a = 0;

        while (a < chunked)
        {
            sum += data.ReadUInt32BigEndian(ref a);
        }

        // Handle tails (this also is the end of the function)
        var remaining = data.Length - chunked;
        if (remaining == 0)
        {
            return sum;
        }

        var b = 0u;
        if (remaining == 3)
        {
            b |= (uint)data[a + 2] << 8;
        }

        if (remaining >= 2)
        {
            b |= (uint)data[a + 1] << 16;
        }

        b |= (uint)data[a] << 24;

        return sum + b;
    }

    /// <summary>
    ///     Reads the English font family or full font name from the bytes of a font's name table.
    /// </summary>
    public static string? TryGetFontNameFromNameTableBytes(ReadOnlySpan<byte> nameTableData)
    {
        try
        {
            if (!encodingProviderRegistered)
            {
                #if NETCOREAPP
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                #endif
                encodingProviderRegistered = true;
            }

            // NameTable Header:
            //   ushort format;      // Format selector (=0).
            //   ushort count;       // Number of name records.
            //   ushort stringOffset; // Offset to start of string storage
            if (nameTableData.Length < 6)
            {
                return null;
            }

            var offset = 2;
            var count = nameTableData.ReadUInt16BigEndian(ref offset);
            var stringOffset = nameTableData.ReadUInt16BigEndian(ref offset);

            if (nameTableData.Length < 6 + (count * 12))
            {
                return null;
            }

            var recordStart = 6; // skip header

            for (var i = 0; i < count; i++)
            {
                var recordOffset = recordStart + (i * 12);

                // Parse NameRecord manually
                var offsetInRecord = recordOffset;
                var platformID = nameTableData.ReadUInt16BigEndian(ref offsetInRecord);
                offsetInRecord += 2; // skip EncodingID
                var languageID = nameTableData.ReadUInt16BigEndian(ref offsetInRecord);
                var nameID = nameTableData.ReadUInt16BigEndian(ref offsetInRecord);
                var length = nameTableData.ReadUInt16BigEndian(ref offsetInRecord);
                var offsetToString = nameTableData.ReadUInt16BigEndian(ref offsetInRecord);

                //     Name IDs for the specified languages:
                //     0 = Set to Copyright notice.
                //     1 = Set to Font Family name.
                //     4 = Set to Full font name.
                bool isFontNameId;
                if (nameID == 1 || nameID == 4)
                {
                    isFontNameId = true;
                }
                else
                {
                    isFontNameId = false;
                }

                // Platform IDs:
                // 0 = Unicode
                // 1 = Macintosh
                // 2 = Reserved; Do not use.
                // 3 = Microsoft
                if (!isFontNameId ||
                    !(platformID == 0 && (languageID == 0 || languageID == 1033) ||
                      platformID == 3 && languageID == 1033 ||
                      platformID == 1 && languageID == 0) ||
                    (platformID == 0 || platformID == 3) && length % 2 != 0)
                {
                    continue;
                }

                {
                    // Found "Font Family" name
                    var nameStart = stringOffset + offsetToString;
                    if (nameStart + length > nameTableData.Length)
                    {
                        continue;
                    }

                    var nameSpan = nameTableData.Slice(nameStart, length);
                    var usesUnicode = platformID is 0 or 3;
                    return usesUnicode
                        ? Encoding.BigEndianUnicode.GetString(nameSpan)
                        : Encoding.GetEncoding("macintosh").GetString(nameSpan);
                }
            }
        }
        catch (Exception ex)
        {
            Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
        }

        return null;
    }
}
