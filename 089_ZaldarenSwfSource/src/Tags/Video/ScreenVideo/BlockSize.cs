namespace Zaldaren.SwfSource.Tags.Video.ScreenVideo
{
	/// <summary>
	/// A screen video block side: (value + 1) * 16 pixels.
	/// </summary>
	public enum BlockSize : byte
	{
		Size16 = 0,
		Size32 = 1,
		Size48 = 2,
		Size64 = 3,
		Size80 = 4,
		Size96 = 5,
		Size112 = 6,
		Size128 = 7,
		Size144 = 8,
		Size160 = 9,
		Size176 = 10,
		Size192 = 11,
		Size208 = 12,
		Size224 = 13,
		Size240 = 14,
		Size256 = 15,
	}
}
