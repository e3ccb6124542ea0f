/*
 * Opens the insert-input-controls popup. The RibbonInsertControlsCommand base creates it on first
 * use through BuildPopupInstance and manages enablement and disposal. This class sets the image,
 * quick-access key IC, label and tooltip.
 */
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
    public class RibbonInsertInputControlsCommand : RibbonInsertControlsCommand
    {
        protected RibbonInsertInputControlsCommand()
        {
            Image = SR.GetSharedImage(SharedImages.Base87);
            QuickAccessKey = "IC";
        }

        public override string Text
        {
            get { return Properties.Resources.InsertInputControlsText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertInputControlsTooltip; }
        }

        protected override RibbonPopup BuildPopupInstance()
        {
            return new InsertInputControlsRibbonPopup();
        }
    }
}
