namespace Zaldaren.SwfSource.Tags.Video
{
	/// <summary>
	/// The codec ID of a video stream.
	/// </summary>
	public enum VideoCodec : byte
	{
		SorensonH263 = 2,
		ScreenVideo = 3,
		On2Vp6 = 4,
		On2Vp6Alpha = 5,
		ScreenVideo2 = 6,
		Avc = 7,
	}
}
