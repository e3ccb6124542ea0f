/*
 * Reuses the DefineBitsJpeg2 layout; JpegBitmapData adds a length prefix and alpha data when the
 * tag is of this type.
 */
namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed class DefineBitsJpeg3 : DefineBitsJpeg2
	{
		public DefineBitsJpeg3() : base((ushort)TagCodes.DefineBitsJpeg3)
		{
		
		}
	}
}
