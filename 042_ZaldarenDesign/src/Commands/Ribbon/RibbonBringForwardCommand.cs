/*
 * Ribbon form of the bring-forward command, adding a bring-to-front popup, its own tooltip and a
 * quick access key. The constructor hides it, and the base class supplies the rest of its
 * behaviour.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;



namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonBringForwardCommand : BringForwardCommand, IRibbonPopupCommand
    {
        private RibbonPopup popup;

        public IRibbonPopup Popup
        {
            // Creates the BringToFrontRibbonPopup on first access and reuses it afterwards.
            get { return popup ?? (popup = new BringToFrontRibbonPopup()); }
        }

        public override string ToolTipTitle
        {
            get { return Zaldaren.Design.Properties.Resources.BringForwardToolTipTitle; }
        }

        /// <summary>
        /// Starts hidden; whether it becomes visible depends on the base command's update logic.
        /// </summary>
        protected RibbonBringForwardCommand()
        {
            Visible = false;
            QuickAccessKey = "AF";
        }

        /// <summary>
        /// The popup is disposed after the base command and cleared, but only if it was created.
        /// </summary>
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
