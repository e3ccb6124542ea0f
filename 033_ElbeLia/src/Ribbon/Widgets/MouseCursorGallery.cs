/*
 * Cursor gallery whose popup gets an extra menu, built in InitializeComponent, holding one item
 * bound to the RibbonBrowseForCursors command; Menu exposes that menu.
 */
using Zaldaren.Design.Commands;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MouseCursorGallery : RibbonGallery<MouseGalleryButton, ICursorImageInfo, MouseGalleryButtonContext>
    {
        private RibbonMenu menu;

        public RibbonMenu Menu => this.menu;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            this.menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonBrowseForCursors"), "", false));

            this.PopupWidget.Items.Add(menu);
        }
    }
}
