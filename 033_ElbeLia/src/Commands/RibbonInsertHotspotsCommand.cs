/*
 * Opens the insert-hotspots popup. The RibbonInsertControlsCommand base builds it lazily through
 * BuildPopupInstance, caches it and controls when it is enabled. This class adds the image,
 * quick-access key IH, label and tooltip.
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
    public class RibbonInsertHotspotsCommand : RibbonInsertControlsCommand
    {
		protected RibbonInsertHotspotsCommand()
		{
		    Image = SR.GetSharedImage(SharedImages.Base82);
            QuickAccessKey = "IH";
		}


	    public override string Text
	    {
	        get { return Properties.Resources.InsertHotSpotText; }
	    }

	    public override string ToolTipTitle
	    {
	        get { return Properties.Resources.InsertHotSpotToolTip; }
	    }

	    protected override RibbonPopup BuildPopupInstance()
	    {
	        return new InsertHotspotsRibbonPopup();
	    }
    }
}
