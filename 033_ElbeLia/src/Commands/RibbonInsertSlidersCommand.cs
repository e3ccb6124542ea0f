/*
 * Opens the insert-sliders popup. The RibbonInsertControlsCommand base builds it once through
 * BuildPopupInstance and handles enablement and disposal. This class adds the shared image,
 * quick-access key IS, label and tooltip.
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
	public class RibbonInsertSlidersCommand : RibbonInsertControlsCommand
	{
		protected RibbonInsertSlidersCommand()
		{
		    Image = SR.GetSharedImage(SharedImages.Base130);
            QuickAccessKey = "IS";
		}

	    public override string Text
	    {
            get { return Properties.Resources.InsertSliderText; }
	    }

	    public override string ToolTipTitle
	    {
            get { return Properties.Resources.NewSliderToolTip; }
	    }

	    protected override RibbonPopup BuildPopupInstance()
	    {
	        return new InsertSlidersRibbonPopup();
	    }
    }
}
