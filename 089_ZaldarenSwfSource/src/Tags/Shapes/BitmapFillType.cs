namespace Zaldaren.SwfSource.Tags.Shapes
{
	/// <summary>
	/// The fill style type byte of a bitmap fill.
	/// </summary>
	public enum BitmapFillType
	{
		RepeatingBitmap = 0x40,
		ClippedBitmap = 0x41,
		NonSmoothedRepeatingBitmap = 0x42,
		NonSmoothedClippedBitmap = 0x43,
		NonSmoothedClipped = NonSmoothedClippedBitmap,
	}
}
