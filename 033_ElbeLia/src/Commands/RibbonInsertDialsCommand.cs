/*
 * Opens the insert-dials popup. The RibbonInsertControlsCommand base builds it once through
 * BuildPopupInstance and handles enablement and disposal. This class adds the shared image,
 * quick-access key DS, label and tooltip.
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
	public class RibbonInsertDialsCommand : RibbonInsertControlsCommand
	{
        public override string Text
        {
            get { return Properties.Resources.InsertDialText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewDialToolTip; }
        }


        protected RibbonInsertDialsCommand()
		{
			Image = SR.GetSharedImage(SharedImages.Base74);
            QuickAccessKey = "DS";
		}


		protected override RibbonPopup BuildPopupInstance()
		{
			return new InsertDialsRibbonPopup();
		}
	}

	
}
