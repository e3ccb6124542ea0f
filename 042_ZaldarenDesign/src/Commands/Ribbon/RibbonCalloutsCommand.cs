/*
 * Ribbon entry that offers callouts through a popup. It reacts to view and current-slide changes
 * and is enabled only while a slide is being edited. On first access it creates one callouts
 * popup, constructed with the insert action, and it disposes that popup together with the command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonCalloutsCommand : BaseCommand, IRibbonPopupCommand
    {
        #region Constructor

        internal RibbonCalloutsCommand()
            : base()
        {
            this.Image = StockResources.GetSharedImage(StockImages.Zaldaren_BubbleNew);
            this.Visible = true;
            // Starts disabled, and OnUpdate sets the real state once a view or slide change
            // arrives.
            this.Enabled = false;
            this.Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            this.QuickAccessKey = "SC";
        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.CaptionNewLine; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.InsertCaptionToolTip; }
        }

        #endregion

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            this.Visible = true;
            // Enabled follows EditingSlide, so the popup can be opened only while a slide is being
            // edited.
            Enabled = EditingSlide;
        }

        private RibbonPopup popup;
        public IRibbonPopup Popup
        {
            get
            {
                // Created on first access and reused afterwards. Dispose clears the field, so any
                // later access would build a new popup.
                if (popup == null)
                    popup = new CalloutsRibbonPopup(ShapeButtonAction.Insert);

                return popup;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The popup is released only on explicit disposal, after the base has disposed.
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }
    }
}
