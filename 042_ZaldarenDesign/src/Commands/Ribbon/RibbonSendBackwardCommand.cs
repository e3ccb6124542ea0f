/*
 * Send-backward command offered as a ribbon popup command. It starts hidden, builds the
 * send-to-back popup on first access to Popup, and disposes that popup with the command.
 */
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public class RibbonSendBackwardCommand : SendBackwardCommand, IRibbonPopupCommand
	{
		RibbonPopup popup;
		public IRibbonPopup Popup => popup ?? ( popup = new SendToBackRibbonPopup() );
		public override string ToolTipTitle => Resources.SendBackwardToolTipTitle;

		protected RibbonSendBackwardCommand()
		{
			Visible = false;
			QuickAccessKey = "AE";
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
			// The null-conditional call covers a popup that was never created; the field is then
			// cleared so a later read would build a new popup.
			if ( disposing )
			{
				popup?.Dispose();
				popup = null;
			}
		}
	}
}
