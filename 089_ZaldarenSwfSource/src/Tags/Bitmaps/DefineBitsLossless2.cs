/*
 * Same layout as DefineBitsLossless; its type makes palette entries carry an alpha byte.
 */
namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public sealed class DefineBitsLossless2 : DefineBitsLossless
	{
		public DefineBitsLossless2() : base((ushort)TagCodes.DefineBitsLossless2)
		{

		}
	}
}
