/*
 * Rotate command exposed as a ribbon popup command. The rotate popup is created on first access to
 * Popup and disposed with the command.
 */
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonRotateCommand : RotateCommand, IRibbonPopupCommand
    {
        RibbonPopup popup;
		
		protected RibbonRotateCommand()
		{
			QuickAccessKey = "AY";
		}
		
		public IRibbonPopup Popup => popup ?? (popup = new RotateRibbonPopup());

	    protected override void Dispose( bool disposing )
	    {
			base.Dispose( disposing );
			// After disposal the field is set to null, so a later read of Popup would create a new
			// popup.
			if ( disposing && popup != null )
			{
				popup.Dispose();
				popup = null;
			}
		}
	}
}
