/*
 * JPEG bitmap tag whose content is a character ID followed by a JpegBitmapData block. The
 * protected constructor lets a subclass reuse this layout under another tag code.
 */
using Zaldaren.IO;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.IntelPrimitives;

namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public class DefineBitsJpeg2 : DefineBitsJpeg
	{
		private JpegBitmapData _data;

		public DefineBitsJpeg2() : base((ushort)TagCodes.DefineBitsJpeg2)
		{
		
		}

		protected DefineBitsJpeg2(ushort tagID) : base(tagID)
		{
			
		}

		public JpegBitmapData Data
		{
			get
			{
				return _data;
			}

			set
			{
				_data = value;
			}
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(this.CharacterID);
			stream.Write(_data);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			this.CharacterID = stream.ReadCharacterID();
			// JpegBitmapData sizes what it reads from the tag it finds in the reader context.
			_data = new JpegBitmapData();
			stream.Read(_data);
		}
	}
}
