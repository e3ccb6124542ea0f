/*
 * Builds the arrange popup's menu tree: an order menu, a group menu and a position menu, each
 * under a resource heading, with the position menu nesting align, rotate and size submenus under
 * command items. Nothing is built in the constructor. PopulateMenu runs before every opening of
 * the popup. It clears the items and disposes the menus from the previous opening, then creates
 * fresh ones. The six menu fields back the public properties and let DisposeItems release the
 * menus on both rebuild and disposal.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class ArrangeRibbonPopup : RibbonPopup
    {
        /// <summary>
        /// References to the menus built by PopulateMenu; null before the first population and
        /// after disposal, and replaced with new instances on every rebuild.
        /// </summary>
        private RibbonMenu ordermenu;
        private RibbonMenu groupmenu;
        private RibbonMenu positionmenu;
        private RibbonMenu alignmenu;
        private RibbonMenu rotatemenu;
        private RibbonMenu sizemenu;

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Returns the order menu from the latest PopulateMenu call, or null before the popup first
        /// opens; a reference held across openings becomes a disposed menu once the next rebuild
        /// runs.
        /// </summary>
        public RibbonMenu OrderMenu
        {
            get { return ordermenu; }
        }

        public RibbonMenu GroupMenu
        {
            get { return groupmenu; }
        }

        public RibbonMenu PositionMenu
        {
            get { return positionmenu; }
        }

        public RibbonMenu AlignMenu
        {
            get { return alignmenu; }
        }

        public RibbonMenu RotateMenu
        {
            get { return rotatemenu; }
        }

        public RibbonMenu SizeMenu
        {
            get { return sizemenu; }
        }

        /// <summary>
        /// The menu tree is rebuilt before the base handler runs, so every opening shows newly
        /// created menus built from fresh command lookups.
        /// </summary>
        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            PopulateMenu();

            base.OnBeforePopup(e);
        }

        public void PopulateMenu()
        {
            // The popup's item list is emptied first, then the old menus are disposed and their
            // fields nulled, so no disposed menu stays attached to the popup.
            Items.Clear();
            DisposeItems();
            Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.OrderObjects));

            ordermenu = new RibbonMenu();
            // Commands are resolved by name through Command.GetCommand; these items pass an empty
            // second argument, unlike the submenus below, which pass strings such as Horizontal or
            // Distribute.
            ordermenu.Items.Add(new RibbonMenuItem(Command.GetCommand("BringToFront"), "", false));
            ordermenu.Items.Add(new RibbonMenuItem(Command.GetCommand("SendToBack"), "", false));
            ordermenu.Items.Add(new RibbonMenuItem(Command.GetCommand("BringForward"), "", false));
            ordermenu.Items.Add(new RibbonMenuItem(Command.GetCommand("SendBackward"), "", false));
            Items.Add(ordermenu);

            Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.GroupObjects));

            groupmenu = new RibbonMenu();
            groupmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("Group"), "", false));
            groupmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("Ungroup"), "", false));
            groupmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("Regroup"), "", false));
            Items.Add(groupmenu);

            Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.PositionObjects));

            positionmenu = new RibbonMenu();

            // Align is a command item that owns alignmenu as its child, so the twelve align,
            // distribute, slide and gridline commands appear as a submenu of the position menu.
            RibbonMenuItem align = new RibbonMenuItem(Command.GetCommand("Align"), "", false);
            alignmenu = new RibbonMenu();
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignLeft"), "Horizontal", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignCenter"), "Horizontal", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignRight"), "Horizontal", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignTop"), "Vertical", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignMiddle"), "Vertical", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignBottom"), "Vertical", false));

            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("DistributeHorizontally"), "Distribute", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("DistributeVertically"), "Distribute", false));

            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignToSlide"), "Align", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("AlignSelectedObjects"), "Align", false));

            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ViewGridlines"), "View", false));
            alignmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("GridSettings"), "View", false));

            align.Items.Add(alignmenu);
            positionmenu.Items.Add(align);

            RibbonMenuItem rotate = new RibbonMenuItem(Command.GetCommand("Rotate"),"", false);
            rotatemenu = new RibbonMenu();
            // The four rotate and flip items are the only ones in this popup created with true as
            // the third argument; the options item after them uses false.
            rotatemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("RotateRight"), "Rotate", true));
            rotatemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("RotateLeft"), "Rotate", true));
            rotatemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("FlipVertical"), "Rotate", true));
            rotatemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("FlipHorizontal"), "Rotate", true));

            rotatemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MoreRotationOptions"), "Options", false));
            rotate.Items.Add(rotatemenu);
            positionmenu.Items.Add(rotate);

            // Size follows the same pattern as Align and Rotate: a command item holding a submenu,
            // here with six items.
            RibbonMenuItem size = new RibbonMenuItem(Command.GetCommand("Size"), "", false);
            sizemenu = new RibbonMenu();
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MakeSameWidth"), "MakeSame", false));
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MakeSameHeight"), "MakeSame", false));
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MakeSameSize"), "MakeSame", false));
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("GrowToLargest"), "Size", false));
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ShrinkToSmallest"), "Size", false));
            sizemenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MoreSizeOptions"), "Options", false));
            size.Items.Add(sizemenu);
            positionmenu.Items.Add(size);
            // The timeline pane command sits directly in the position menu rather than in a
            // submenu.
            positionmenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ShowTimelinePane"), "Timeline", false));

            Items.Add(positionmenu);
        }

        public ArrangeRibbonPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base is disposed first, then the tracked menus; because DisposeItems nulls each
        /// field, a repeated Dispose finds null fields and does nothing more.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                DisposeItems();

            }
        }

        /// <summary>
        /// Checks, disposes and nulls each of the six fields independently, so a field that is
        /// still null, as before the first PopulateMenu, is simply skipped.
        /// </summary>
        private void DisposeItems()
        {
            if (ordermenu != null)
            {
                ordermenu.Dispose();
                ordermenu = null;
            }

            if (groupmenu != null)
            {
                groupmenu.Dispose();
                groupmenu = null;
            }

            if (positionmenu != null)
            {
                positionmenu.Dispose();
                positionmenu = null;
            }

            if (alignmenu != null)
            {
                alignmenu.Dispose();
                alignmenu = null;
            }

            if (rotatemenu != null)
            {
                rotatemenu.Dispose();
                rotatemenu = null;
            }


            if (sizemenu != null)
            {
                sizemenu.Dispose();
                sizemenu = null;
            }
        }

    }
}
