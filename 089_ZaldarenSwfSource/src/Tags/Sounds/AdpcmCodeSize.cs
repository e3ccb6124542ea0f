namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// The 2-bit ADPCM code size field: 2 to 5 bits a sample.
	/// </summary>
	public enum AdpcmCodeSize : byte
	{
		Bits2 = 0,
		Bits3 = 1,
		Bits4 = 2,
		Bits5 = 3,
	}
}
