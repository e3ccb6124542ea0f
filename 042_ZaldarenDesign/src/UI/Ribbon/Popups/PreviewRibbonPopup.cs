using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Drop-down of the Preview button: preview the current slide, its scene or the whole project.
/// </summary>
public sealed class PreviewRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    public PreviewRibbonPopup()
    {
        InitializeComponent();
    }

    public RibbonMenu Menu => menu;

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonPreviewSlide")));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonPreviewScene")));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("Preview")));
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
