namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// The 4-bit sound format field.
	/// </summary>
	public enum SoundFormat : byte
	{
		Uncompressed = 0,
		Adpcm = 1,
		Mp3 = 2,
		UncompressedLittleEndian = 3,
		Nellymoser16 = 4,
		Nellymoser8 = 5,
		Nellymoser = 6,
		Speex = 11,
	}
}
