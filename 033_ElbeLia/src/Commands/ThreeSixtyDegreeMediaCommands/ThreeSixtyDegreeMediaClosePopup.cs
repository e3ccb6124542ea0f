/*
 * Ribbon popup holding a single menu with two entries, save-and-close then close, each bound to
 * the command returned by Command.GetCommand. The popup owns the menu and disposes it after its
 * own base disposal.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Windows.Forms;

using global::Zaldaren.Design.Commands;
using global::Zaldaren.Resources;
using global::Zaldaren.Windows.Forms.Ribbon;

internal sealed class ThreeSixtyDegreeMediaClosePopup : RibbonPopup
{
    private RibbonMenu ribbonMenu;

    internal ThreeSixtyDegreeMediaClosePopup()
    {
        ribbonMenu = new RibbonMenu();
        ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<SaveAndCloseThreeSixtyDegreeMediaCommand>()));
        ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonThreeSixtyDegreeCloseCommand>()));

        Items.Add(ribbonMenu);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Nulling the field after disposal lets a second Dispose call skip the menu.
        if (disposing && ribbonMenu != null)
        {
            ribbonMenu.Dispose();
            ribbonMenu = null;
        }
    }
}
