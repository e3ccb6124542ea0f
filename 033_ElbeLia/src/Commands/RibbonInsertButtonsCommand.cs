/*
 * Opens the insert-buttons popup. The RibbonInsertControlsCommand base builds that popup through
 * BuildPopupInstance on first use, caches it and decides when the command is enabled. This class
 * supplies the image, quick-access key IB, label and tooltip.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;


namespace ElbeLia.Commands
{
    public class RibbonInsertButtonsCommand : RibbonInsertControlsCommand
    {
		protected RibbonInsertButtonsCommand()
		{
		    Image = SR.GetSharedImage(SharedImages.Base68);
            QuickAccessKey = "IB";
		}

	    public override string Text
	    {
            get { return Properties.Resources.InsertButtonText; }
	    }

	    public override string ToolTipTitle
	    {
            get { return Properties.Resources.InsertButtonTooltip; }
	    }

	    protected override RibbonPopup BuildPopupInstance()
	    {
	        return new InsertButtonsRibbonPopup();
	    }
	}
}
