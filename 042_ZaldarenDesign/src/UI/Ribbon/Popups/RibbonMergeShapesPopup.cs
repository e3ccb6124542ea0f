/*
 * A popup holding one menu of merge-shapes commands. The order is Union, Exclude, Fragment,
 * Intersect, then Subtract, and each command is looked up by its type and wrapped in a
 * MergeShapesMenuItem. The popup owns the menu and disposes it when it is disposed.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    [ToolboxItem(false)]
    internal sealed class RibbonMergeShapesPopup : Zaldaren.Windows.Forms.Ribbon.RibbonPopup
    {
        RibbonMenu menu;

        public RibbonMergeShapesPopup()
        {
            menu = new RibbonMenu();

            menu.Items.Add(new MergeShapesMenuItem(Command.GetCommand<RibbonMergeShapesUnionCommand>()));
            menu.Items.Add(new MergeShapesMenuItem(Command.GetCommand<RibbonMergeShapesExcludeCommand>()));
            menu.Items.Add(new MergeShapesMenuItem(Command.GetCommand<RibbonMergeShapesFragmentCommand>()));
            menu.Items.Add(new MergeShapesMenuItem(Command.GetCommand<RibbonMergeShapesIntersectCommand>()));
            menu.Items.Add(new MergeShapesMenuItem(Command.GetCommand<RibbonMergeShapesSubtractCommand>()));

            this.Items.Add(menu);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // When disposal runs from the finalizer path, the method returns here, so the menu is
            // disposed only on an explicit Dispose.
            if (!disposing)
                return;

            if (menu != null)
            {
                menu.Dispose();
                // The menu is nulled so that a repeated Dispose call does not dispose it again.
                menu = null;
            }
        }
    }
}
