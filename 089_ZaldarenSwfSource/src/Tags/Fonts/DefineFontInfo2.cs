/*
 * Handles tag code 62, the font-info variant that adds a language code byte after the flags.
 * Writing reuses the inherited Font, Name and style properties. It writes the name as UTF-8,
 * always sets the Unicode bit and writes two-byte glyph codes, whatever Encoding holds. Reading
 * records the stream position before the ID and consumes glyph codes until the position reaches
 * that start plus Length.
 */
using System.Drawing;
using System.Collections;
using System.IO;

namespace Zaldaren.SwfSource.Tags.Fonts {
	#region DefineFontInfo2 (tag)
	public sealed class DefineFontInfo2 : DefineFontInfo {
		#region Variables
		private LanguageCode _languageCode;
		#endregion
		
		#region Constructors/Destructors
		public DefineFontInfo2() : base(62) {
			// Setting the Unicode encoding makes the inherited Length count two bytes per glyph,
			// the width WriteContent writes.
			this.AutoCalcLength = true;
			this.Encoding = FontEncoding.Unicode;
		}
		#endregion
		
		#region Methods
		#region WriteContent
		protected override void WriteContent(BitStreamWriter stream) {
			// Font ID
			stream.Write(this.Font.CharacterID);

			// Name length
			stream.Write( (byte) System.Text.Encoding.UTF8.GetByteCount(this.Name));					

			// Name
			foreach( byte b in System.Text.Encoding.UTF8.GetBytes(this.Name) )
			{
				// The length byte counts UTF-8 bytes rather than chars, so "é" gives 2, and the
				// name is written without a terminator.
				stream.Write(b);
			}

			// Reserved (0) - not used

			stream.Write(false);
			stream.Write(false);
			// Small text
			stream.Write(this.SmallText);
			// Reserved
			stream.Write(false);
			// Reserved
			stream.Write(false);
			// Italic
			stream.Write(this.Italic);
			// Bold
			stream.Write(this.Bold);
			// Unicode
			stream.Write(true);
			// Language code
			stream.Write((byte) this._languageCode);

			// Write glyph code table
			foreach (char glyph in this.Font.GlyphTable.Keys)
				stream.Write((ushort)glyph);
		}
		#endregion
		#region ReadContent
		protected override void ReadContent(BitStreamReader stream) {
			IDictionary characters = stream.Context["characters"] as IDictionary;
			long restore2 = stream.Stream.Position;
			ushort id = stream.ReadCharacterID();
			this.Font = characters[id] as DefineFont;
			int nameLength = stream.ReadByte();
			this.Name = stream.ReadString(false, nameLength);
			// Reserved
			stream.ReadBit();
			stream.ReadBit();
			this.SmallText = stream.ReadBit();
			stream.ReadBit();
			stream.ReadBit();
			this.Italic = stream.ReadBit();
			this.Bold = stream.ReadBit();
			bool unicode = stream.ReadBit();
			// The language code is a whole byte that follows the eight flag bits.
			this._languageCode = (LanguageCode)stream.ReadByte();

			// Read glyph code table
			long restore3 = this.Length + restore2;
			// Example: starting at position 100 with a 4-char name and 3 Unicode glyphs, Length is
			// 3+4+1+6 = 14, so words are read until the position reaches 114.
			while (stream.Stream.Position < restore3) {
				if (unicode) {
					stream.ReadWord();
				} else {
					stream.ReadByte();
				}
			}
		}
		#endregion
		#endregion
		
		#region Properties
		public LanguageCode LanguageCode {
			get {
				return this._languageCode;
			}
			set {
				this._languageCode = value;
			}
		}
		#endregion
	}
	#endregion
}
