/*
 * Ribbon sound button that keeps the file-insert behavior of RibbonSoundFromFileCommand and adds a
 * drop-down popup. The popup is created on the first read of Popup and disposed along with the
 * command. In print view the button is hidden and disabled; otherwise the base update rules apply.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    using Zaldaren.Design.UI;
	public class RibbonSoundCommand : RibbonSoundFromFileCommand, IRibbonPopupCommand
	{
	    private SoundRibbonPopup popup;

		public override string Text => Resources.SoundNewLine;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.InsertSoundToolTip;

		public IRibbonPopup Popup => popup ?? (popup = new SoundRibbonPopup());

	    protected RibbonSoundCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Sound);

			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;

            QuickAccessKey = "O";
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The field is cleared after disposal so a later read of Popup builds a new popup
			// instead of returning the disposed one.
			if (disposing && popup != null)
			{
				popup.Dispose();
				popup = null;
			}
		}

		protected override void OnUpdate()
		{
			if (View == (int) ViewType.Print)
			{
				Visible = false;
				Enabled = false;
				return;
			}
			base.OnUpdate();
		}
	}
}
