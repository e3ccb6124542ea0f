using System;
using System.IO;

namespace Zaldaren.Player.Fonts.Sfnt;

/// <summary>
/// SFNT Font File header.
/// </summary>
/// <see href="https://docs.microsoft.com/en-us/typography/opentype/spec/otff#organization-of-an-opentype-font">
/// Organization of an OpenType font
/// </see>
/// <remarks>
/// Only scalar SFNT versions (<c>0x00010000</c> for TrueType glyf flavor and <c>OTTO</c> for
/// CFF/CFF2 glyf flavor) are supported.
/// </remarks>
internal sealed class SfntHeader
{
    /// <summary>
    /// Scalar type that represents <c>Fixed</c> scalar type as defined in
    /// https://learn.microsoft.com/en-us/typography/opentype/spec/otff#data-types.
    /// Use <c>0x00010000</c> for TrueType glyf flavor and <c>OTTO</c> for CFF/CFF2 glyf flavor.
    /// </summary>
    private readonly uint version;

    /// <summary>
    /// Number of tables.
    /// </summary>
    public ushort NumTables { get; set; }

    /// <summary>
    /// Search range.
    /// </summary>
    public ushort SearchRange
    {
        get
        {
            return (ushort)(16 * Math.Pow(2, Math.Floor(Math.Log(NumTables, 2))));
        }
    }

    /// <summary>
    /// Entry selector.
    /// </summary>
    public ushort EntrySelector
    {
        get
        {
            return (ushort)Math.Log(SearchRange / 16, 2);
        }
    }

    /// <summary>
    /// Range shift.
    /// </summary>
    public ushort RangeShift
    {
        get
        {
            return (ushort)(NumTables * 16 - SearchRange);
        }
    }

    /// <summary>
    /// Writes the table to a stream.
    /// </summary>
    /// <param name="stream"></param>
    /// <exception cref="IOException"></exception>
    public void Write(Stream stream)
    {
        using var writer = new FontWriter(stream);
        writer.Write(version);
        writer.Write(NumTables);
        writer.Write(SearchRange);
        writer.Write(EntrySelector);
        writer.Write(RangeShift);
    }

    /// <summary>
    /// Initializes a new instance of <see cref="SfntHeader"/> from a pointer.
    /// </summary>
    /// <param name="p"></param>
    public SfntHeader(IntPtr p)
    {
        version = FontReader.ReadUInt(ref p);
        NumTables = FontReader.ReadUShort(ref p);
        _ = FontReader.ReadUShort(ref p);
        _ = FontReader.ReadUShort(ref p);
        _ = FontReader.ReadUShort(ref p);
    }
}
