/*
 * Change-case ribbon button with no execute action or update rule of its own beyond
 * RibbonFontBaseCommand; its work is offered through a FontCaseRibbonPopup.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonFontChangeCaseCommand : RibbonFontBaseCommand, IRibbonPopupCommand
    {
        private RibbonPopup popup;

        internal RibbonFontChangeCaseCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.ChangeCase);
            QuickAccessKey = "7";
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontChangeCaseCommandToolTipTitle; }
        }

        public IRibbonPopup Popup
        {
            // Created on first access and reused afterwards.
            get { return popup ?? (popup = new FontCaseRibbonPopup()); }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The popup is disposed and the field cleared only on an explicit dispose; calls with
            // disposing false leave it alone.
            if (disposing)
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
        }
    }
}
