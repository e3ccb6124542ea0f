using System.IO;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags
{
	/// <summary>
	/// Base of every SWF tag: the record header (a code and a length) followed by the content that
	/// each tag reads and writes itself.
	/// </summary>
	public abstract class TagBase : IBitStreamReadable, IBitStreamWriteable
	{
		// Lengths from 0x3F up need the long header form; bitmap tags always use it.
		private const uint LongLengthMarker = 0x3F;

		private ushort _code;
		private uint _length;
		private bool _longHeader;

		protected TagBase(ushort code)
		{
			_code = code;
		}

		protected TagBase(ushort code, uint length)
		{
			_code = code;
			_length = length;
		}

		/// <summary>
		/// The tag code.
		/// </summary>
		public ushort Code
		{
			get { return _code; }
		}

		/// <summary>
		/// When set, the written length is measured from the content instead of taken from Length.
		/// </summary>
		public bool AutoCalcLength { get; set; }

		/// <summary>
		/// The content length: the one read from the header, or the one given to the constructor.
		/// </summary>
		public virtual uint Length
		{
			get { return _length; }
		}

		public virtual void Read(BitStreamReader reader)
		{
			ushort value = reader.ReadWord();
			_code = (ushort)(value >> 6);
			_length = (uint)(value & LongLengthMarker);
			_longHeader = _length == LongLengthMarker;
			if (_longHeader)
			{
				_length = reader.ReadDWord();
			}
			reader.Context["tag"] = this;
			ReadContent(reader);
		}

		public virtual void Write(BitStreamWriter writer)
		{
			writer.Context["tag"] = this;
			if (AutoCalcLength)
			{
				using (Stream content = GetScratchStream())
				{
					BitStreamWriter contentWriter = new BitStreamWriter(content);
					writer.CopyContext(contentWriter);
					WriteContent(contentWriter);
					contentWriter.Flush();
					WriteHeader(writer, (uint)content.Length);
					writer.Flush();
					content.Position = 0;
					writer.Write(content);
				}
			}
			else
			{
				WriteHeader(writer, Length);
				WriteContent(writer);
				writer.Flush();
			}
		}

		private void WriteHeader(BitStreamWriter writer, uint length)
		{
			writer.Align();
			if (length >= LongLengthMarker || _longHeader || IsBitmapTag(_code))
			{
				writer.Write((ushort)((_code << 6) | LongLengthMarker));
				writer.Write(length);
			}
			else
			{
				writer.Write((ushort)((_code << 6) | length));
			}
		}

		private static bool IsBitmapTag(ushort code)
		{
			switch (code)
			{
				case TagCodes.DefineBits:
				case TagCodes.DefineBitsJpeg2:
				case TagCodes.DefineBitsJpeg3:
				case TagCodes.DefineBitsLossless:
				case TagCodes.DefineBitsLossless2:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The stream the content is measured in before it is written.
		/// </summary>
		protected virtual Stream GetScratchStream()
		{
			return new NativeMemoryStream();
		}

		protected virtual void ReadContent(BitStreamReader stream)
		{
		}

		protected virtual void WriteContent(BitStreamWriter stream)
		{
		}
	}
}
