/*
 * Enumerates start page apps, with spNotset as the zero default.
 */
namespace Zaldaren.Windows.Forms
{
	public enum StartPageApp
	{
		spNotset,
		spRR,
		spEX,
		spQM,
		spAP,
		spNM
	}
}
