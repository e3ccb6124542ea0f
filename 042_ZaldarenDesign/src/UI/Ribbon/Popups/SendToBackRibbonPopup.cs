/*
 * A popup holding one menu with the SendBackward and SendToBack commands, in that order and looked
 * up by name. The popup builds the menu in its constructor and disposes it when the popup is
 * disposed.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using WidgetBase = Zaldaren.Ribbon.Items.WidgetBase;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class SendToBackRibbonPopup : Zaldaren.Windows.Forms.Ribbon.RibbonPopup
    {
        private void InitializeComponent()
        {
            this.menu = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();

            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("SendBackward"), "", false));
            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("SendToBack"), "", false));

            this.Items.Add(this.menu);
        }

        Zaldaren.Windows.Forms.Ribbon.RibbonMenu menu;
        public Zaldaren.Windows.Forms.Ribbon.RibbonMenu Menu => this.menu;

        public SendToBackRibbonPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The menu is nulled after disposal so that a repeated Dispose call skips it.
            if (disposing && this.menu != null)
            {
                this.menu.Dispose();
                this.menu = null;
            }
        }
    }
}
