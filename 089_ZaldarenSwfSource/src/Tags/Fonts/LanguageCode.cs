namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// The language byte of DefineFontInfo2 and DefineFont2.
	/// </summary>
	public enum LanguageCode : byte
	{
		None = 0,
		Latin = 1,
		Japanese = 2,
		Korean = 3,
		SimplifiedChinese = 4,
		TraditionalChinese = 5,
	}
}
