namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// The character encoding of a font's code table.
	/// </summary>
	public enum FontEncoding
	{
		Ansi,
		ShiftJIS,
		Unicode,
	}
}
