/*
 * Insert-shape ribbon button whose function is a popup of shapes built with
 * ShapeButtonAction.Insert; executing the command itself does nothing. The button is enabled only
 * while a slide is being edited, and that is recomputed on view and current-slide changes. The
 * popup is created lazily and disposed along with the command.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapesCommand : BaseCommand, IRibbonPopupCommand
    {
        private RibbonPopup popup;

        internal RibbonShapesCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.InsertShape);
            Visible = true;
            Enabled = false;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "SH";
        }

        public override string Text => Zaldaren.Design.Properties.Resources.ShapeNewLine;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.InsertShapeToolTip;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = EditingSlide;
        }

        public IRibbonPopup Popup
        {
            // The popup is created on the first read and reused afterwards; Dispose clears the
            // field.
            get { return popup ?? (popup = new ShapesRibbonPopup(ShapeButtonAction.Insert)); }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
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
