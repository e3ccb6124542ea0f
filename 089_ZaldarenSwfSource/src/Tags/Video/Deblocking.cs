namespace Zaldaren.SwfSource.Tags.Video
{
	/// <summary>
	/// The deblocking field of a DefineVideoStream tag.
	/// </summary>
	public enum Deblocking : byte
	{
		UsePacketSetting = 0,
		Off = 1,
		On = 2,
	}
}
