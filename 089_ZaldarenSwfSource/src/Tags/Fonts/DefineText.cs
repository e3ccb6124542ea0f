using System.Drawing;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// Static text (tag code 11): the character ID, bounds, matrix, the glyph and advance widths
	/// and the text records, ended by a zero byte.
	/// </summary>
	public class DefineText : TagBase, ICharacter
	{
		private ushort _characterID;
		private uint _glyphBits;
		private uint _advanceBits;

		public DefineText() : base(TagCodes.DefineText)
		{
			AutoCalcLength = true;
		}

		protected DefineText(ushort code) : base(code)
		{
			AutoCalcLength = true;
		}

		public ushort CharacterID
		{
			get { return _characterID; }
			set { _characterID = value; }
		}

		public Rectangle Bounds { get; set; }

		public Matrix Matrix { get; set; } = new Matrix();

		public TextRecordCollection TextRecords { get; } = new TextRecordCollection();

		protected override void WriteContent(BitStreamWriter stream)
		{
			// The widths read from the file are kept when they are wide enough, so a file
			// written back keeps its layout.
			uint glyphBits = 1;
			uint advanceBits = 1;
			foreach (TextRecord record in TextRecords)
			{
				foreach (GlyphEntry entry in record.GlyphEntries)
				{
					uint g = BitOps.GetUsedBits((uint)entry.Code);
					uint a = BitOps.GetUsedBits((int)entry.Advance) + 1;
					if (g > glyphBits) glyphBits = g;
					if (a > advanceBits) advanceBits = a;
				}
			}
			if (_glyphBits >= glyphBits) glyphBits = _glyphBits;
			if (_advanceBits >= advanceBits) advanceBits = _advanceBits;

			stream.Write(_characterID);
			SwfUtility.Write(stream, Bounds);
			stream.Align();
			stream.Write(Matrix);
			stream.Align();
			stream.Write((byte)glyphBits);
			stream.Write((byte)advanceBits);
			stream.Context["glyphBits"] = glyphBits;
			stream.Context["advanceBits"] = advanceBits;
			foreach (TextRecord record in TextRecords)
			{
				stream.Write(record);
			}
			stream.Write((byte)0);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			_characterID = stream.ReadCharacterID();
			Bounds = SwfUtility.ReadRect(stream);
			stream.Align();
			Matrix = new Matrix();
			stream.Read(Matrix);
			stream.Align();
			_glyphBits = stream.ReadByte();
			_advanceBits = stream.ReadByte();
			stream.Context["glyphBits"] = _glyphBits;
			stream.Context["advanceBits"] = _advanceBits;
			while (stream.Peek() != 0)
			{
				TextRecord record = new TextRecord();
				stream.Read(record);
				TextRecords.Add(record);
			}
			stream.ReadByte();
		}
	}
}
