/*
 * Names three text encodings, numbered 0 to 2 in declaration order.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts
{
	public enum FontEncoding
	{
		Ansi,
		ShiftJIS,
		Unicode,
	}
}
