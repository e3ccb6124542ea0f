/*
 * Enumerates the case conversions that can be applied to selected text.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
	public enum FontCase
	{
		Sentence,
		Lower,
		Upper,
		Capitalize,
		Toggle
	}
}
