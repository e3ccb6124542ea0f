/*
 * Marker Media ribbon button whose choices come from a MarkerMediaRibbonPopup. The popup is
 * created on first request and released on Dispose. The constructor lists CurrentProjectChanged as
 * its update event, and OnUpdate enables the button only while no shape state is current.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerMediaCommand : BaseCommand, IRibbonPopupCommand
    {
        private MarkerMediaRibbonPopup popup;

        private RibbonMarkerMediaCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Media);
            Events = ProjectEvent.CurrentProjectChanged;

            QuickAccessKey = "M";
            Enabled = true;
            Visible = true;
        }

        public override string Text
        {
            get { return Properties.Resources.MediaNewLine; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertMarkerMediaToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // Disabled whenever a shape state is current.
            Enabled = ProjectProvider.CurrentShapeState == null;
        }

        public IRibbonPopup Popup
        {
            // Created on the first read and kept until Dispose clears it, so every read before
            // disposal returns the same popup.
            get { return popup ?? (popup = new MarkerMediaRibbonPopup()); }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The base is disposed first. The popup is released only on explicit disposal.
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }
    }
}
