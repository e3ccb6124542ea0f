namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// The 2-bit sampling rate field.
	/// </summary>
	public enum SoundRate : byte
	{
		Rate5512 = 0,
		Rate11025 = 1,
		Rate22050 = 2,
		Rate44100 = 3,
	}
}
