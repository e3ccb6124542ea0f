using System.Collections;
using System.Drawing;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// The first font definition (tag code 10): the font ID, a table of offsets and the glyph
	/// shapes. The codes of the glyphs come from a DefineFontInfo tag, so glyphs read here are
	/// keyed by their index.
	/// </summary>
	public class DefineFont : TagBase, ICharacter
	{
		/// <summary>
		/// The fill every glyph shape uses, as fill style 1.
		/// </summary>
		public static readonly FillStyle FontFace = new SolidFillStyle(Color.Black);

		private ushort _characterID;
		private readonly GlyphTable _glyphTable = new GlyphTable();

		public DefineFont() : base(TagCodes.DefineFont)
		{
			AutoCalcLength = true;
		}

		protected DefineFont(ushort code) : base(code)
		{
			AutoCalcLength = true;
		}

		public ushort CharacterID
		{
			get { return _characterID; }
			set { _characterID = value; }
		}

		public GlyphTable GlyphTable
		{
			get { return _glyphTable; }
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			FillStyleCollection fillStyles = new FillStyleCollection();
			fillStyles.Add(FontFace);
			stream.Context["fillStyles"] = fillStyles;
			stream.Context["lineStyles"] = new LineStyleCollection();

			stream.Write(_characterID);

			using (NativeMemoryStream ms = new NativeMemoryStream())
			{
				BitStreamWriter bsw = new BitStreamWriter(ms);
				stream.CopyContext(bsw);
				ArrayList offsetTable = new ArrayList();
				foreach (char c in _glyphTable.Keys)
				{
					offsetTable.Add(bsw.Stream.Position);
					bsw.Write(_glyphTable[c].Shape);
					bsw.Align();
				}
				byte[] shapeBuffer = ms.ToArray();
				// Offsets count from the start of the table, two bytes an entry.
				foreach (long l in offsetTable)
				{
					stream.Write((ushort)(l + offsetTable.Count * 2));
				}
				stream.Align();
				stream.Stream.Write(shapeBuffer, 0, shapeBuffer.Length);
			}
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			FillStyleCollection fillStyles = new FillStyleCollection();
			fillStyles.Add(FontFace);
			stream.Context["fillStyles"] = fillStyles;
			stream.Context["lineStyles"] = new LineStyleCollection();

			_characterID = stream.ReadCharacterID();
			// The first offset is the size of the table, so it gives the glyph count.
			ushort firstOffset = stream.ReadWord();
			int count = firstOffset / 2;
			for (int i = 1; i < count; i++)
			{
				stream.ReadWord();
			}
			for (int i = 0; i < count; i++)
			{
				Shape shape = new Shape();
				stream.Read(shape);
				stream.Align();
				_glyphTable[(char)i] = new Glyph { Shape = shape, charCode = (char)i };
			}
		}
	}
}
