/*
 * Offers four pictogram alignment commands, looked up by name, in a single non-resizable menu. The
 * left and right pair share the group name "align", and the with-text and with-edge pair share
 * "text". The menu is disposed and nulled together with the popup.
 */
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictogramAlignRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    private void InitializeComponent()
    {
        menu = new();
        menu.Items.Add(new PictogramAlignMenuItem(Zaldaren.Design.Commands.Command.GetCommand("PictogramAlignLeft"), "align"));
        menu.Items.Add(new PictogramAlignMenuItem(Zaldaren.Design.Commands.Command.GetCommand("PictogramAlignRight"), "align"));
        menu.Items.Add(new PictogramAlignMenuItem(Zaldaren.Design.Commands.Command.GetCommand("PictogramAlignWithText"), "text"));
        menu.Items.Add(new PictogramAlignMenuItem(Zaldaren.Design.Commands.Command.GetCommand("PictogramAlignWithEdge"), "text"));
        Items.Add(menu);
        ResizeType = PopupResizeType.None;
    }

    public RibbonMenu Menu => menu;

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    public void PopulateMenu()
    {
    }

    public PictogramAlignRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && menu != null)
        {
            menu.Dispose();
            menu = null;
        }
    }
}
