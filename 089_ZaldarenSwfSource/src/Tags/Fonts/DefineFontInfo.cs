/*
 * Serializes and parses the tag with code 13, which attaches a name, style flags and a character
 * encoding to a DefineFont read earlier. WriteContent writes the font's character ID, a one-byte
 * name length, the name with no terminator, one flag byte, and then one code per key of the font's
 * GlyphTable. ReadContent finds the font by ID in the reader's shared "characters" dictionary,
 * then reads the name and flags in the same order. Length follows the written layout, so Font and
 * Name must be set before it is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text;

using Zaldaren.SwfSource.Tags.Display;

namespace Zaldaren.SwfSource.Tags.Fonts {
	#region DefineFontInfo
	public class DefineFontInfo : TagBase {
		#region Variables
		/// <summary>
		/// Both WriteContent and Length dereference this font's GlyphTable, so it must be set
		/// before either is used.
		/// </summary>
		private DefineFont _font;
		private string _name;
		/// <summary>
		/// Only one encoding is held, so writing sets at most one of the three encoding bits.
		/// </summary>
		private FontEncoding _encoding;
		private bool _italic;
		private bool _bold;
		private bool _smallText;
		#endregion

		#region Constructors/Destructors
		/// <summary>
		/// Public constructor for tag code 13; the protected one lets a subclass reuse this layout
		/// under its own tag code.
		/// </summary>
		public DefineFontInfo() : base(13)
		{
		}

		protected DefineFontInfo(ushort code) : base(code)
		{
		}
		#endregion
		
		#region Methods
		#region WriteContent
		protected override void WriteContent(BitStreamWriter stream) {
			// Font ID
			stream.Write(this._font.CharacterID);
			// File name length
			stream.Write( (byte)this._name.Length);
			// File name
			stream.Write(this._name, false);	// false = do not write \0
			// Reserved (0) - not used
			stream.Write(false);
			// The two reserved bits and the six flags written after them make the single flag byte
			// that Length counts.
			stream.Write(false);
			// Small text
			stream.Write(this._smallText);
			// SJIA?
			stream.Write(this._encoding == FontEncoding.ShiftJIS);
			// Ansi?
			stream.Write(this._encoding == FontEncoding.Ansi);
			// Italic?
			stream.Write(this._italic);
			// Bold?
			stream.Write(this._bold);
			// Unicode?
			stream.Write(this._encoding == FontEncoding.Unicode);

			// Write glyph code table
			foreach (char glyph in this._font.GlyphTable.Keys) {
				// Codes follow the GlyphTable key order; 'A' is written as the word 0x0041 for
				// Unicode or the byte 0x41 otherwise, and a char above 255 keeps only its low
				// byte.
				if (this._encoding==FontEncoding.Unicode)
					stream.Write((ushort)glyph);
				else
					stream.Write((byte)glyph);
			}
		}
		#endregion
		
		#region ReadContent
		protected override void ReadContent(BitStreamReader stream) {
			// This dictionary maps character IDs to definitions already read, so the DefineFont
			// must come before this tag in the stream.
			IDictionary characters = stream.Context["characters"] as IDictionary;
			ushort id = stream.ReadCharacterID();
			this.Font = characters[id] as DefineFont;
			int nameLength = stream.ReadByte();
			this.Name = stream.ReadString(false, nameLength);
			// Reserved
			stream.ReadBit();
			stream.ReadBit();
			this._smallText = stream.ReadBit();
			// The encoding bits are tested in stream order, so a later set bit overrides an
			// earlier one, and Unicode wins. If no bit is set, _encoding keeps its previous value.
			if (stream.ReadBit())
				this._encoding = FontEncoding.ShiftJIS;
			if (stream.ReadBit())
				this._encoding = FontEncoding.Ansi;
			this._italic = stream.ReadBit();
			this._bold = stream.ReadBit();
			if (stream.ReadBit())
				this._encoding = FontEncoding.Unicode;
			// Read glyph code table
			foreach (char glyph in this._font.GlyphTable.Keys) {
				// One word is consumed per key in the font's GlyphTable and then discarded; the
				// font's own table is left as it is.
				if (this._encoding==FontEncoding.Unicode) {
					stream.ReadWord();
				}
			}
		}
		#endregion
		#endregion
		
		#region Properties
		public DefineFont Font {
			get {
				return this._font;
			}
			set {
				this._font = value;
			}
		}
		public string Name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		public FontEncoding Encoding {
			get {
				return this._encoding;
			}
			set {
				this._encoding = value;
			}
		}
		public bool Italic {
			get {
				return this._italic;
			}
			set {
				this._italic = value;
			}
		}
		public bool Bold {
			get {
				return this._bold;
			}
			set {
				this._bold = value;
			}
		}
		public bool SmallText {
			get {
				return this._smallText;
			}
			set {
				this._smallText = value;
			}
		}
		
		public override uint Length {
			get {
				// 2 bytes of ID + 1 length byte + name + 1 flag byte + 2 bytes per glyph for Unicode,
				// 1 otherwise. With a 5-character name and 10 Unicode glyphs that is 3+5+1+20 = 29.
				return (uint)(3 + this._name.Length + 1 + this._font.GlyphTable.Count * (this._encoding == FontEncoding.Unicode ? 2 : 1));
			}
		}
		#endregion
	}
	#endregion
}
