/*
 * A drop-down popup holding one menu with the ResetPicture and ResetPictureAndSize commands,
 * looked up by name. The popup builds the menu in its constructor and disposes it when the popup
 * is disposed.
 */
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class ResetPictureRibbonPopup : Zaldaren.Windows.Forms.Ribbon.RibbonPopup
    {
        private void InitializeComponent()
        {
            this.menu = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();

            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ResetPicture"), "", false));
            this.menu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ResetPictureAndSize"), "", false));

            Items.Add(menu);
        }

        Zaldaren.Windows.Forms.Ribbon.RibbonMenu menu;
        public Zaldaren.Windows.Forms.Ribbon.RibbonMenu Menu => this.menu;

        public ResetPictureRibbonPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The menu is nulled after disposal so that a second Dispose call skips it.
            if (disposing && this.menu != null)
            {
                this.menu.Dispose();
                this.menu = null;
            }
        }
    }
}
