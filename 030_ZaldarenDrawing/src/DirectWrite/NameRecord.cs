using System.Text;

using SharpDX;

namespace Zaldaren.Drawing.DirectWrite;

/// <summary>
/// One record of an OpenType 'name' table: which platform, encoding and language the string is
/// in, which name it is, and where the string lies (its length and its offset from the table's
/// string storage). Values are read big-endian.
/// </summary>
public class NameRecord
{
    // see https://docs.microsoft.com/en-gb/typography/opentype/otspec160/name
    const ushort MacintoshPlatformId = 1;

    public ushort PlatformId { get; set; }

    public ushort EncodingId { get; set; }

    public ushort LanguageId { get; set; }

    public ushort NameId { get; set; }

    public ushort Length { get; set; }

    public ushort Offset { get; set; }

    /// <summary>
    /// Reads the string of this record from a stream that holds the name table from position 0;
    /// stringOffset is where the table's string storage starts. Macintosh strings are one byte a
    /// character, the others UTF-16 big-endian.
    /// </summary>
    public string ReadString(DataStream ds, ushort stringOffset)
    {
        var bytes = new byte[Length];
        ds.Position = stringOffset + Offset;
        ds.Read(bytes, 0, Length);
        return PlatformId == MacintoshPlatformId
            ? Encoding.GetEncoding(28591).GetString(bytes)
            : Encoding.BigEndianUnicode.GetString(bytes);
    }
}
