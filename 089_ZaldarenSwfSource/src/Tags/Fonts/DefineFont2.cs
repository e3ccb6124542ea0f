using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Fonts;
/// <summary>
/// The second font definition (tag code 48): style flags, name, glyph shapes with their codes,
/// and the optional layout block of advances, bounds and kerning.
/// </summary>
public class DefineFont2 : DefineFont {
    public DefineFont2() : base(TagCodes.DefineFont2) {
    }

    protected DefineFont2(ushort code) : base(code) {
    }

    public LanguageCode LanguageCode { get; set; }

    public bool SmallText { get; set; }
    public FontEncoding Encoding { get; set; }

    public bool Italic { get; set; }

    public bool Bold { get; set; }

    public bool UseLayout { get; set; }

    public string Name { get; set; }

    public short Ascent { get; set; }

    public short Descent { get; set; }

    public short Leading { get; set; }

    public Collection<Kerning> Kerning { get; } = [];

    /// <summary>
    /// Writes the record in a fixed order: flags, name, glyph count, offset table, shapes, codes,
    /// then the optional layout block. ReadContent depends on this same order.
    /// </summary>
    protected override void WriteContent(BitStreamWriter stream) {
        // Glyph shapes refer to fill style 1, so the writer context gets a one-entry fill list and
        // an empty line list before any shape is written.
        FillStyleCollection fillStyles = new FillStyleCollection();
        fillStyles.Add(DefineFont.FontFace);

        stream.Context["fillStyles"] = fillStyles;
        stream.Context["lineStyles"] = new LineStyleCollection();

        stream.Write(CharacterID);
        stream.Write(UseLayout);
        // The flag bits come out in this order: layout, ShiftJIS, small text, ANSI, wide offsets,
        // wide codes, italic, bold. The wide-offsets bit is set for Unicode fonts.
        stream.Write(Encoding == FontEncoding.ShiftJIS);
        stream.Write(SmallText);
        stream.Write(Encoding == FontEncoding.Ansi);
        stream.Write(Encoding == FontEncoding.Unicode);
        stream.Write(Encoding == FontEncoding.Unicode);
        stream.Write(Italic);
        stream.Write(Bold);
        stream.Write((byte)LanguageCode);

        // The name length must fit in one byte, so a UTF-8 name longer than 255 bytes gets a wrong
        // length here.
        stream.Write((byte)System.Text.Encoding.UTF8.GetByteCount(Name));

        foreach (byte b in System.Text.Encoding.UTF8.GetBytes(Name))
            stream.Write(b);

        stream.Write((ushort)GlyphTable.Count);

        using NativeMemoryStream ms = new NativeMemoryStream();
        BitStreamWriter bsw = new BitStreamWriter(ms);
        stream.CopyContext(bsw);

        ArrayList offsetTable = new ArrayList();

        foreach (char c in GlyphTable.Keys) {
            offsetTable.Add(bsw.Stream.Position);
            bsw.Write(GlyphTable[c].Shape);
            bsw.Align();
        }

        byte[] shapeBuffer = ms.ToArray();
        // The end offset is appended, so the table holds count + 1 entries.
        offsetTable.Add((long)shapeBuffer.Length);

        // Offsets count from the start of the table. Example: 3 glyphs give 4 entries, so with
        // 4-byte entries each shape offset is raised by 16.
        foreach (long l in offsetTable) {
            if (Encoding == FontEncoding.Unicode)
                stream.Write((uint)(l + offsetTable.Count * 4));
            else
                stream.Write((ushort)(l + offsetTable.Count * 2));
        }

        stream.Align();
        stream.Stream.Write(shapeBuffer, 0, shapeBuffer.Length);

        // Codes are written in the same sorted key order as the shapes, so the index of a code
        // matches the index of its shape.
        foreach (char c in GlyphTable.Keys) {
            if (FontEncoding.Unicode == Encoding)
                stream.Write((ushort)c);
            else
                stream.Write((byte)c);
        }

        if (!UseLayout)
            return;

        stream.Write((ushort)Ascent);
        stream.Write((ushort)Descent);
        stream.Write((ushort)Leading);

        foreach (char c in GlyphTable.Keys)
            stream.Write((ushort)GlyphTable[c].Advance);

        // Each glyph bound is a bit-packed rectangle, padded to a byte boundary.
        foreach (char c in GlyphTable.Keys) {
            SwfUtility.Write(stream, GlyphTable[c].Shape.GetBounds());
            stream.Align();
        }

        stream.Write((ushort)Kerning.Count);

        foreach (Kerning kerning in Kerning) {
            if (Encoding == FontEncoding.Unicode) {
                stream.Write((ushort)kerning.First);
                stream.Write((ushort)kerning.Second);
            } else {
                stream.Write((byte)kerning.First);
                stream.Write((byte)kerning.Second);
            }

            stream.Write((ushort)kerning.Adjust);
        }
    }

    /// <summary>
    /// Reads the layout that WriteContent writes. The kerning table is not parsed: only its count
    /// is read.
    /// </summary>
    protected override void ReadContent(BitStreamReader stream) {
        FillStyleCollection fillStyles = new FillStyleCollection();
        fillStyles.Add(DefineFont.FontFace);

        stream.Context["fillStyles"] = fillStyles;
        stream.Context["lineStyles"] = new LineStyleCollection();

        CharacterID = stream.ReadCharacterID();
        UseLayout = stream.ReadBit();
        if (stream.ReadBit())
            Encoding = FontEncoding.ShiftJIS;
        SmallText = stream.ReadBit();
        if (stream.ReadBit())
            Encoding = FontEncoding.Ansi;
        // This is the wide-offsets bit. It decides whether each offset takes 4 bytes or 2.
        bool ansiNot = stream.ReadBit();
        if (stream.ReadBit())
            Encoding = FontEncoding.Unicode;
        Italic = stream.ReadBit();
        Bold = stream.ReadBit();
        LanguageCode = (LanguageCode)stream.ReadByte();
        int len = stream.ReadByte();
        // The name length is a byte count read from the stream.
        Name = stream.ReadString(false, len);

        ushort total = stream.ReadWord();

        ArrayList offsetTable = new ArrayList();
        // The table holds total + 1 entries. The offsets are read only to step over them, and
        // shapes are read one after another.
        for (int i = 0; i < (total + 1); i++)
            offsetTable.Add(ansiNot ? (long)stream.ReadDWord() : stream.ReadWord());

        var shapes = new ArrayList();

        for (int i = 0; i < total; i++) {
            Shape shape = new Shape();
            stream.Read(shape);
            shapes.Add(shape);
            stream.Align();
        }

        var charCodes = new ArrayList();

        for (int i = 0; i < total; i++) {
            char ch = (char)((FontEncoding.Unicode == Encoding) ? stream.ReadWord() : stream.ReadByte());
            // If a character code appears twice, the later shape replaces the earlier glyph.
            GlyphTable[ch] = new Glyph { Shape = (Shape)shapes[i] };
            charCodes.Add(ch);
        }

        if (!UseLayout)
            return;

        Ascent = (short)stream.ReadWord();
        Descent = (short)stream.ReadWord();
        Leading = (short)stream.ReadWord();

        // Advances follow the same order as charCodes, which is the order in the file.
        for (int i = 0; i < total; i++)
            GlyphTable[(char)charCodes[i]].Advance = (short)stream.ReadWord();

        for (int i = 0; i < total; i++) {
            // Bounds are read only to advance the stream, and are then dropped.
            SwfUtility.ReadRect(stream);
            stream.Align();
        }

        stream.ReadWord();
    }
}
