/*
 * Tag holding a character ID followed by raw bytes that are copied through unchanged on read and
 * write.
 */
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed class DefineBitsJpegTables : DefineBitsJpeg
	{
		private byte[] _jpegTablesData;

		public DefineBitsJpegTables() : base((ushort)TagCodes.DefineBitsJpeg)
		{
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(this.CharacterID);
			// Flushing aligns the bit writer so that the raw bytes go straight to the underlying
			// stream after the ID.
			stream.Flush();
			stream.Stream.Write(_jpegTablesData, 0, _jpegTablesData.Length);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			this.CharacterID = stream.ReadCharacterID();
			if (Length < 2)
			{
				throw new System.Exception("Invalid tag length");
			}
			// The 2 bytes taken by the character ID are subtracted, so a 50-byte tag yields 48
			// data bytes.
			var buffer = new byte[Length - 2];
			stream.Align();
			StreamExtensions.ReadExactly(stream.Stream, buffer, 0, buffer.Length);
			_jpegTablesData = buffer;
		}

		public byte[] JpegTablesData
		{
			get
			{
				return _jpegTablesData;
			}
			set
			{
				_jpegTablesData = value;
			}
		}
	}
}
