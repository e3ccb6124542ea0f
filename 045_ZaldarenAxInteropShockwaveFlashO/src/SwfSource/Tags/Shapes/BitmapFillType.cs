namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Shapes
{
	/// <summary>
	/// Bit 0x01 marks clipped and bit 0x02 marks non-smoothed, so 0x43 is both.
	/// </summary>
	public enum BitmapFillType
	{
		NonSmoothedRepeating = 0x42, //A Repeating bitmap with no smoothing.
		NonSmoothedClipped = 0x43, //A Clipped bitmap with no smoothing.
		SmoothedRepeating = 0x40, //A repeating bitmap with smoothing.
		SmoothedClipped = 0x41, //A clipped bitmap with smoothing.
	}
}
