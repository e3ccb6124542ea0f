/*
 * Marker Sound ribbon button. It inherits recording from RibbonMarkerSoundRecordCommand and adds a
 * MarkerSoundRibbonPopup, created on first request and disposed with the command. Its update
 * events are current-project and shape-selection changes. It is enabled only while no shape state
 * is current and is always visible.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ResourcesRes = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerSoundCommand : RibbonMarkerSoundRecordCommand, IRibbonPopupCommand
    {
        private MarkerSoundRibbonPopup popup;

        private RibbonMarkerSoundCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Sound);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
            QuickAccessKey = "O";
        }

        public override string Text
        {
            get { return Properties.Resources.SoundNewLine; }
        }

        public override string ToolTipTitle
        {
            get { return ResourcesRes.InsertSoundToolTip; }
        }

        public IRibbonPopup Popup
        {
            // Created on the first read, so each read returns the same popup until Dispose clears
            // it.
            get { return popup ?? (popup = new MarkerSoundRibbonPopup()); }
        }

        protected override void OnUpdate()
        {
            Enabled = (ProjectProvider.CurrentShapeState == null);
            Visible = true;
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
