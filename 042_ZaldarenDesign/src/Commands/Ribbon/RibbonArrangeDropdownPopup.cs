/*
 * Ribbon popup holding a single menu with the four z-order commands, looked up by name through
 * Command.GetCommand. The bring-forward pair and the send-backward pair are each tagged with a
 * shared group name. The menu is created once in the constructor and released on dispose.
 */
using DocumentFormat.OpenXml.Office2016.Excel;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
#pragma warning disable

    public sealed class RibbonArrangeDropdownPopup : Zaldaren.Windows.Forms.Ribbon.RibbonPopup
    {
        private Zaldaren.Windows.Forms.Ribbon.RibbonMenu ribbonMenu;

        public RibbonArrangeDropdownPopup()
        {
            ribbonMenu = new Windows.Forms.Ribbon.RibbonMenu();
            // Items sharing a group name string are grouped together, giving one group for the
            // forward pair and one for the backward pair.
            ribbonMenu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Command.GetCommand("BringForward"), "forwardGroupName"));
            ribbonMenu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Command.GetCommand("BringToFront"), "forwardGroupName"));
            ribbonMenu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Command.GetCommand("SendBackward"), "backwardGroupName"));
            ribbonMenu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Command.GetCommand("SendToBack"), "backwardGroupName"));
            this.Items.Add( ribbonMenu);

        }

        /// <summary>
        /// The menu is disposed after the base popup, and the field is nulled so it is not disposed
        /// twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (ribbonMenu != null)
                    ribbonMenu.Dispose();
                ribbonMenu = null;
            }
        }
    }
}
