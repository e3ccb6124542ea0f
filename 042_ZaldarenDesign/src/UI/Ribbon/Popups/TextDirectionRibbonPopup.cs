/*
 * Builds a resizable ribbon popup with two menus: the first lists three text-direction items made
 * from named commands, and the second holds a single options command. Each time the popup opens,
 * the base handler runs and then PopulateMenu.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class TextDirectionRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;
    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new TextDirectionMenuItem(Command.GetCommand("TextDirectionHorizontal")));
        menu.Items.Add(new TextDirectionMenuItem(Command.GetCommand("TextDirectionRotate90")));
        menu.Items.Add(new TextDirectionMenuItem(Command.GetCommand("TextDirectionRotate270")));
        Items.Add(menu);
        menu.DrawMargin = false;
        var optionsMenu = new RibbonMenu();
        optionsMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonTextDirectionOptions"), "", false));
        Items.Add(optionsMenu);
        ResizeType = PopupResizeType.BothDirections;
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
    #region Construction
    public TextDirectionRibbonPopup()
    {
        InitializeComponent();
    }
    #endregion
    #region IDisposable Members
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // Setting the field to null after disposal means a repeated Dispose call skips the
            // menu.
            if (menu is not null)
            {
                menu.Dispose();
                menu = null;
            }
        }
    }
    #endregion
}
