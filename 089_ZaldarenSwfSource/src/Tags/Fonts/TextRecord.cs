using System.Drawing;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// A text record of a DefineText tag: an optional font, colour and offsets, then the glyph
	/// entries. The glyph and advance widths come from the tag, through the stream context.
	/// </summary>
	public sealed class TextRecord : IBitStreamWriteable, IBitStreamReadable
	{
		public bool HasFont { get; set; }
		public ushort FontID { get; set; }
		public ushort TextHeight { get; set; }
		public bool HasColor { get; set; }
		public Color TextColor { get; set; }
		public bool HasXOffset { get; set; }
		public short XOffset { get; set; }
		public bool HasYOffset { get; set; }
		public short YOffset { get; set; }
		public GlyphEntryCollection GlyphEntries { get; } = new GlyphEntryCollection();

		public void Write(BitStreamWriter writer)
		{
			bool withAlpha = writer.Context["tag"] is DefineText2;
			uint glyphBits = (uint)writer.Context["glyphBits"];
			uint advanceBits = (uint)writer.Context["advanceBits"];

			writer.Write(true);
			writer.WriteBits(0, 3);
			writer.Write(HasFont);
			writer.Write(HasColor);
			writer.Write(HasYOffset);
			writer.Write(HasXOffset);
			if (HasFont)
				writer.Write(FontID);
			if (HasColor)
				SwfUtility.Write(writer, TextColor, withAlpha);
			if (HasXOffset)
				writer.Write((ushort)XOffset);
			if (HasYOffset)
				writer.Write((ushort)YOffset);
			if (HasFont)
				writer.Write(TextHeight);
			writer.Write((byte)GlyphEntries.Count);
			foreach (GlyphEntry entry in GlyphEntries)
			{
				writer.WriteBits((uint)entry.Code, glyphBits);
				writer.WriteBits(BitOps.PackBits((int)entry.Advance), advanceBits);
			}
			writer.Align();
		}

		public void Read(BitStreamReader reader)
		{
			bool withAlpha = reader.Context["tag"] is DefineText2;
			uint glyphBits = (uint)reader.Context["glyphBits"];
			uint advanceBits = (uint)reader.Context["advanceBits"];

			reader.ReadBit();
			reader.ReadBits(3);
			HasFont = reader.ReadBit();
			HasColor = reader.ReadBit();
			HasYOffset = reader.ReadBit();
			HasXOffset = reader.ReadBit();
			if (HasFont)
				FontID = reader.ReadCharacterID();
			if (HasColor)
				TextColor = SwfUtility.ReadColor(reader, withAlpha);
			if (HasXOffset)
				XOffset = (short)reader.ReadWord();
			if (HasYOffset)
				YOffset = (short)reader.ReadWord();
			if (HasFont)
				TextHeight = reader.ReadWord();
			int count = reader.ReadByte();
			for (int i = 0; i < count; i++)
			{
				GlyphEntry entry = new GlyphEntry();
				entry.Code = (char)reader.ReadBits(glyphBits);
				entry.Advance = (short)BitOps.UnpackBits(reader.ReadBits(advanceBits), advanceBits);
				GlyphEntries.Add(entry);
			}
			reader.Align();
		}
	}
}
