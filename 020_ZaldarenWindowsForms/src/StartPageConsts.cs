/*
 * Holds a single constant, SummaryImages, whose value is 256 + 1 = 257.
 */
namespace Zaldaren.Windows.Forms
{
	public enum StartPageConsts
	{
		SummaryImages = 256+1
	}
}
