/*
 * Dialog view holding separate phone and tablet player orientations, shown modally over an owner
 * window.
 */
using Zaldaren.Model.Player;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

public interface IResponsivePlaybackPropertiesView
{
	ResponsivePlayerOrientation PhonePlayerOrientation { get; set; }

	ResponsivePlayerOrientation TabletPlayerOrientation { get; set; }

	new DialogResult ShowDialog(IWin32Window owner);
}
