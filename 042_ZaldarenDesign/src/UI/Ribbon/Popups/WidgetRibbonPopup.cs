/*
 * Popup with one menu that is built once in the constructor. The menu holds two command-bound
 * entries, looked up by the names "RibbonWidgetFromFile" and "RibbonWidgetFromGallery". Dispose
 * releases the menu and clears the field.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class WidgetRibbonPopup : RibbonPopup
{
    private RibbonMenu? menu;

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonWidgetFromFile"), string.Empty, false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonWidgetFromGallery"), string.Empty, false));
        Items.Add(menu);
    }

    public RibbonMenu? Menu => menu;

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    public void PopulateMenu()
    {
    }

    public WidgetRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Clearing the field makes a repeated Dispose skip the menu.
        if (disposing && menu is not null)
        {
            menu.Dispose();
            menu = null;
        }
    }
}
