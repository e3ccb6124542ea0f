/*
 * A ComboBox subclass that adds no behaviour of its own yet.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
	public class ArtComboBox : ComboBox
	{
		public ArtComboBox()
		{
		}
	}
}
