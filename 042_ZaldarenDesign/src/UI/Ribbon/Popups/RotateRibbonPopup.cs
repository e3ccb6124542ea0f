/*
 * A popup holding one menu of rotation commands looked up by name: RotateRight, RotateLeft,
 * FlipVertical and FlipHorizontal. These four are added with the "Rotate" argument and true, and
 * MoreRotationOptions comes last with "Options" and false. The popup owns the menu and disposes it
 * when it is disposed.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using WidgetBase = Zaldaren.Ribbon.Items.WidgetBase;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class RotateRibbonPopup : Zaldaren.Windows.Forms.Ribbon.RibbonPopup
    {
        private void InitializeComponent()
        {
            this.menu = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();

            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RotateRight"), "Rotate", true));
            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RotateLeft"), "Rotate", true));

            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("FlipVertical"), "Rotate", true));
            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("FlipHorizontal"), "Rotate", true));

            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("MoreRotationOptions"), "Options", false));

            this.Items.Add(this.menu);
        }

        Zaldaren.Windows.Forms.Ribbon.RibbonMenu menu;
        public Zaldaren.Windows.Forms.Ribbon.RibbonMenu Menu => this.menu;

        public RotateRibbonPopup()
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
