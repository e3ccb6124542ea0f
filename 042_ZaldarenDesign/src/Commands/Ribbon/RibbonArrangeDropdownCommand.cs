/*
 * Ribbon command whose only job is to provide the arrange drop-down popup. It is visible from
 * construction, and its execute and update are empty, so the popup carries all the behaviour.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Commands;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonArrangeDropdownCommand : BaseCommand, IRibbonPopupCommand
    {
        private RibbonPopup _popup;

        public IRibbonPopup Popup
        {
            // The popup is built lazily; each access after the first returns the same
            // RibbonArrangeDropdownPopup.
            get { return _popup ?? (_popup = new RibbonArrangeDropdownPopup()); }
        }

        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.RibbonArrangeDropdownText; }
        }

        public override string ToolTipTitle
        {
            get { return Zaldaren.Design.Properties.Resources.RibbonArrangeDropdownText; }
        }

        public RibbonArrangeDropdownCommand()
        {
            Visible = true;
            Image = StockResources.GetImage(StockImages.BlankGold20);
        }

        /// <summary>
        /// The popup field is cleared whenever disposing is true, including when no popup was ever
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_popup != null)
                    _popup.Dispose();
                _popup = null;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            
        }

        /// <summary>
        /// Empty, so the command stays at its constructed visibility and the base enabled state.
        /// </summary>
        protected override void OnUpdate()
        {
            
        }
    }
}
