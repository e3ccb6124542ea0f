/*
 * A ribbon popup holding one menu with two command items, looked up by command name when the popup
 * is built; the menu is exposed through Menu and disposed along with the popup.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
	[ToolboxItem(false)]
	public sealed class BringToFrontRibbonPopup : RibbonPopup
	{
		private RibbonMenu menu;
		private void InitializeComponent()
		{
			menu = new RibbonMenu();
			menu.Items.Add(new RibbonMenuItem(Command.GetCommand("BringForward"), "", false));
			menu.Items.Add(new RibbonMenuItem(Command.GetCommand("BringToFront"), "", false));
			Items.Add(menu);
		}
		public RibbonMenu Menu => menu;
		public BringToFrontRibbonPopup() => InitializeComponent();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Dispose of expensive resources
            if (disposing && this.menu != null)
            {
                this.menu.Dispose();
                this.menu = null;
            }
        }
	}
}
