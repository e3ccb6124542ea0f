/*
 * Puts one menu with two command-bound items into a ribbon popup. The items are looked up by
 * command name when the popup is constructed. Opening the popup calls PopulateMenu, and disposing
 * the popup disposes the menu.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictureRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    public PictureRibbonPopup()
    {
        InitializeComponent();
    }

    public RibbonMenu Menu => menu;

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("PictureFromFile")));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("PictureFromSite")));
        Items.Add(menu);
    }

    public void PopulateMenu()
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (menu != null)
            {
                menu.Dispose();
                // Clearing the field makes a second Dispose call skip the menu, so it is not
                // disposed twice.
                menu = null;
            }
        }
    }
}
