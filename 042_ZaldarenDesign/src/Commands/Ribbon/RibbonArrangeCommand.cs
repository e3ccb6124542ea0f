/*
 * Ribbon command that opens the arrange popup. Its enabled state depends on the slide being edited
 * and on whether the selection can change z-order. The popup is built on first request and
 * released on dispose.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonArrangeCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
    {
        private RibbonPopup _popup;

        protected RibbonArrangeCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Arrange);
            QuickAccessKey = "G";
        }

        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.Arrange; }
        }

        public override string ToolTipTitle
        {
            get { return Zaldaren.Resources.Properties.Resources.ArrangeToolTip; }
        }

        public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
        {
            // The popup is created lazily on first access and the same instance is reused
            // afterwards.
            get { return _popup ?? (_popup = new Zaldaren.Design.UI.Ribbon.Popups.ArrangeRibbonPopup()); }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Disabled while not editing a slide, when a non-visual item is selected, or when the
            // selection's z-order cannot change.
            Enabled = EditingSlide && !FormatterContext.NonVisualIsSelected && FormatterContext.CanChangeZOrder;
        }

        /// <summary>
        /// The popup is disposed only when it was actually created, and the field is cleared so a
        /// later access would build a new one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (_popup != null)
                {
                    _popup.Dispose();
                    _popup = null;
                }
            }
        }
    }
}
