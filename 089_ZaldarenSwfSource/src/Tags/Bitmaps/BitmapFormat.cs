namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	/// <summary>
	/// The format byte of a lossless bitmap.
	/// </summary>
	public enum BitmapFormat : byte
	{
		Format8Bit = 3,
		Format16Bit = 4,
		Format24Bit = 5,
	}
}
