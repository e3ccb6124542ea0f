/*
 * Caption button whose Visible flag is taken from ZaldarenApplication.ShowBetaButton when it is
 * constructed.
 */
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.VisualStyles
{
	internal class BetaButton : CaptionButton
	{
		public BetaButton(Skin skin, CaptionButtonStyle style):base(skin, style)
		{
			Visible = ZaldarenApplication.ShowBetaButton;
		}
	}
}
