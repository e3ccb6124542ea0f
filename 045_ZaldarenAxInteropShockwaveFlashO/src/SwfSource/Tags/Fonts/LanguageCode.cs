/*
 * Numbers five languages from 1 to 5; zero has no name.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts
{
	public enum LanguageCode
	{
		Latin = 1,
		Japanese = 2,
		Korean = 3,
		SimplifiedChinese = 4,
		TraditionalChinese = 5,
	}
}
