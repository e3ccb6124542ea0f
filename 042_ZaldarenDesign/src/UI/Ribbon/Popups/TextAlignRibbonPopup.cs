/*
 * Shows top, middle and bottom alignment items in one menu without a margin, followed by a
 * separate menu holding the alignment options command. The popup resizes only horizontally.
 */
using System.Resources;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class TextAlignRibbonPopup : RibbonPopup
{
    private RibbonMenu? menu = null;

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new TextAlignMenuItem(Command.GetCommand("TextAlignTop")));
        menu.Items.Add(new TextAlignMenuItem(Command.GetCommand("TextAlignMiddle")));
        menu.Items.Add(new TextAlignMenuItem(Command.GetCommand("TextAlignBottom")));
        Items.Add(menu);
        menu.DrawMargin = false;

        var optionsMenu = new RibbonMenu();
        optionsMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonTextAlignOptions"), "", false));
        Items.Add(optionsMenu);

        ResizeType = PopupResizeType.Horizontal;
    }

    public RibbonMenu Menu => menu;

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    public void PopulateMenu()
    {
    }

    public TextAlignRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
        }
    }
}
