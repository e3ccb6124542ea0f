/*
 * Paragraph alignments numbered from one: Left 1, Right 2, Center 3, Justify 4.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
	public enum TextAlign
	{
		Left = 1,
		Right,
		Center,
		Justify
	}
}
