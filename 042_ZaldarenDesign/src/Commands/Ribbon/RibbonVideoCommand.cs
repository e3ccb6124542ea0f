/*
 * Ribbon button for video whose content lives in a VideoRibbonPopup; OnExecute is empty and
 * OnUpdate only keeps the button visible. The popup is built on the first read of Popup, reused
 * afterwards, and disposed with the command only if it was created.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using StockResources = Zaldaren.Resources.StockResources;
using StockImages = Zaldaren.Resources.StockImages;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonVideoCommand : BaseCommand , IRibbonPopupCommand
    {
        public override string Text => Properties.Resources.VideoNewLine;
        public override string ToolTipTitle => string.Empty;

        internal RibbonVideoCommand()
        {
            this.Image = StockResources.GetSharedImage(StockImages.PageVideoMedium);                       
            this.QuickAccessKey = "V";
        }

        protected override void OnExecute(params object[] values)
        {
        
        }

        protected override void OnUpdate()
        {            
            this.Visible = true;         
        }

        private RibbonPopup popup;

        public IRibbonPopup Popup => this.popup ??
                                     (this.popup = new VideoRibbonPopup());                

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.popup != null)
                {
                    this.popup.Dispose();
                    // With the field cleared, a read of Popup after disposal builds a new popup.
                    this.popup = null;
                }
            }
        }
    }
}
