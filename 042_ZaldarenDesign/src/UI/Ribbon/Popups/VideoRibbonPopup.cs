/*
 * Popup holding a single RibbonMenu, created in the constructor and exposed through Menu.
 * PopulateMenu is called before each opening. Dispose releases the menu once and clears the field.
 */
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class VideoRibbonPopup : RibbonPopup
{
    private RibbonMenu? menu;

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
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

    public VideoRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The field is set to null after disposal, so a second Dispose call skips the menu.
        if (disposing && menu is not null)
        {
            menu.Dispose();
            menu = null;
        }
    }
}
