/*
 * Cursor gallery popup that, after base initialization, adds a one-item menu holding the
 * browse-for-cursors command and exposes it through Menu.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

public sealed class MouseCursorPopup : RibbonPopup<MouseGalleryButton, ICursorImageInfo, MouseGalleryButtonContext>
{
  private RibbonMenu menu;

  public RibbonMenu Menu
  {
    get { return menu; }
  }

  protected override void InitializeComponent()
  {
    base.InitializeComponent();

    menu = new RibbonMenu();
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonBrowseForCursors"), "", false));

    Items.Add(menu);
  }
}
