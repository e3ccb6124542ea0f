namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// The 1-bit sample size field.
	/// </summary>
	public enum SoundBits : byte
	{
		Bits8 = 0,
		Bits16 = 1,
	}
}
