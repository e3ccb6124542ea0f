/*
 * Shows a heading, a row of four paste-option tiles and a menu entry for the paste-special
 * command. Setup rebuilds all of this from scratch, once during construction and again before each
 * opening, and disposes the previous gallery. After each rebuild, every tile's command is asked to
 * update its state before the base popup logic runs.
 */
using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PasteOptionsRibbonPopup : RibbonPopup
{
    private RibbonPopupGallery gallery;
    /// <summary>
    /// Set in the constructor before InitializeComponent, because Setup copies it into
    /// MinimumViewportSize; MeasureCore also reports it as the popup size.
    /// </summary>
    private readonly Size viewPortSize;

    private void InitializeComponent()
    {
        Setup();
    }

    private void Setup()
    {
        // Clearing first keeps repeated Setup calls from stacking duplicate headings, galleries
        // and menus.
        Items.Clear();

        Items.Add(new RibbonPopupHeading(Properties.Resources.PasteOptionsColon));

        // The old gallery has just been removed from Items by the Clear, so it is disposed here
        // before being replaced.
        gallery?.Dispose();
        gallery = new();
        Items.Add(gallery);

        gallery.Items.Add(new PasteGalleryButton(Command.GetCommand<PasteClipCommand>()));
        gallery.Items.Add(new PasteGalleryButton(Command.GetCommand<PasteNoFormattingCommand>()));
        gallery.Items.Add(new PasteGalleryButton(Command.GetCommand<PasteWithFormattingCommand>()));
        gallery.Items.Add(new PasteGalleryButton(Command.GetCommand<PasteAsTextOnlyCommand>()));
        gallery.ViewportSize = new(232, 34);
        this.MinimumViewportSize = viewPortSize;

        var pasteSpecialMenu = new RibbonMenu();
        pasteSpecialMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<PasteSpecialCommand>(), "", false));

        Items.Add(pasteSpecialMenu);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return viewPortSize;
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        Setup();
        foreach (var item in gallery.Items)
        {
            if (item is RibbonGalleryButton galleryButton)
                galleryButton.Command.Update(null);
        }

        base.OnBeforePopup(e);
    }

    public PasteOptionsRibbonPopup()
    {
        viewPortSize = new(132, 78);
        InitializeComponent();
    }

    protected override void Dispose(bool
        disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            gallery?.Dispose();
            gallery = null;
        }
    }
}
