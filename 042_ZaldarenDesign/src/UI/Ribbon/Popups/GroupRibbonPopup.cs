/*
 * Builds a popup holding one menu with group, ungroup and regroup commands and exposes that menu.
 * When disposed, it disposes the menu after the base popup.
 */
using Zaldaren.Design.Commands;

using WF = Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class GroupRibbonPopup : WF.RibbonPopup
{
    private WF.RibbonMenu menu;

    private void InitializeComponent()
    {
        this.menu = new WF.RibbonMenu();
        this.menu.Items.Add(new WF.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("Group"), "Group", false));
        this.menu.Items.Add(new WF.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("Ungroup"), "Group", false));
        this.menu.Items.Add(new WF.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("Regroup"), "", false));
        this.Items.Add(this.menu);
    }

    public WF.RibbonMenu Menu => this.menu;

    public GroupRibbonPopup()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (this.menu != null)
            {
                this.menu.Dispose();
                this.menu = null;
            }
        }
    }
}
