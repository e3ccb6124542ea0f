/*
 * Lossless bitmap tag holding a character ID followed by a LosslessBitmapData block, with the
 * length computed automatically. DefineBitsLossless2 reuses it through the protected constructor,
 * and the data block checks the tag type in the context to decide whether palette entries carry
 * alpha.
 */
namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public class DefineBitsLossless : DefineBits
	{
		private LosslessBitmapData _data;

		public DefineBitsLossless() : base((ushort)TagCodes.DefineBitsLossless)
		{
			this.AutoCalcLength = true;	
		}

		protected DefineBitsLossless(ushort tagID) : base(tagID)
		{
			this.AutoCalcLength = true;	
		}

		public LosslessBitmapData Data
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
			_data = new LosslessBitmapData();
			stream.Read(_data);
		}
	}
}
