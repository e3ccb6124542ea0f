/*
 * Popup-only ribbon command for rounded-corner options. It has empty text, does nothing on
 * execute, and exposes a RibbonRoundedCornersOptionsPopup through IRibbonPopupCommand. Enabled
 * follows FormatterContext.SupportsRoundedCorners and is refreshed on history and shape-selection
 * changes.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeStylesRoundedCornersOptionsCommand : BaseCommand, IRibbonPopupCommand
    {
        private RibbonRoundedCornersOptionsPopup popup;

        public override string Text { get { return string.Empty; } }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.RoundedCornersCommandToolTip;
            }
        }

        public IRibbonPopup Popup
        {
            // The popup is created on the first read and reused afterwards. After Dispose the
            // field is null, so a later read would build a new one.
            get { return this.popup ?? (popup = new RibbonRoundedCornersOptionsPopup()); }
        }

        public RibbonShapeStylesRoundedCornersOptionsCommand():base()
        {
            this.Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Only a popup that was actually created is disposed.
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            this.Enabled = UI.Ribbon.FormatterContext.SupportsRoundedCorners;
        }
    }
}
