/*
 * Base for JPEG bitmap tags that turns on automatic length calculation for every subclass.
 */
namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public abstract class DefineBitsJpeg : DefineBits
	{
		protected DefineBitsJpeg(ushort tagID) : base(tagID)
		{
			this.AutoCalcLength = true;
		}
	
	}
}
