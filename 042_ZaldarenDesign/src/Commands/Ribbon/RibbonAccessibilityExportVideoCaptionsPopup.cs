using System.ComponentModel;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// The menu of the export video captions button: the selected video's captions, then every
/// caption of the project.
/// </summary>
[ToolboxItem(false)]
public sealed class RibbonAccessibilityExportVideoCaptionsPopup : RibbonPopup
{
    private RibbonMenu menu;

    public RibbonAccessibilityExportVideoCaptionsPopup()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonAccessibilityExportVideoCaptionsCommand>(), "", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonBulkExportAllCaptionsCommand>(), "", false));
        Items.Add(menu);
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
