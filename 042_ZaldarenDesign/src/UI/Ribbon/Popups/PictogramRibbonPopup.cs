/*
 * Lists all pictograms in a resizable gallery, grouped under headings, and sets
 * FormatterContext.Pictogram when a tile is activated. The gallery is filled lazily the first time
 * it is needed, either when the popup opens or when Gallery is read. isPopulated keeps it from
 * being filled twice.
 */
using System;
using System.Linq;
using Zaldaren.Attributes;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictogramRibbonPopup : RibbonPopup
{
    private RibbonPopupGallery gallery;
    /// <summary>
    /// Set only after a full pass of EnsurePopulated and never reset, so the list is built once per
    /// popup.
    /// </summary>
    private bool isPopulated;

    public RibbonPopupGallery Gallery
    {
        get
        {
            // Populating here means callers get a filled gallery even before the popup has ever
            // opened.
            EnsurePopulated();
            return gallery;
        }
    }

    public PictogramRibbonPopup()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        HideAnimation = Zaldaren.Ribbon.PopupAnimation.None;
        gallery = new RibbonPopupGallery();
        Items.Add(gallery);
        ResizableGallery = gallery;
        ResizeType = PopupResizeType.Width;
        gallery.ViewportSize = new(398, 596);
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        EnsurePopulated();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }

    private void AddButton(Zaldaren.Enums.Pictogram pictoGram, System.Drawing.Image image)
    {
        var button = new PictogramGalleryButton(pictoGram, image);
        // Every button shares the same handler, which tells the buttons apart by sender.
        button.Activate += button_Activate;
        gallery.Items.Add(button);
    }

    private void button_Activate(object sender, EventArgs e)
    {
        EnsurePopulated();
        // The handler is attached only to PictogramGalleryButton instances, so the cast succeeds.
        FormatterContext.Pictogram = (sender as PictogramGalleryButton).Pictogram;
    }

    private void EnsurePopulated()
    {
        if (isPopulated)
            return;

        // Fetched once and then scanned again for each group, so the cost grows with the number of
        // groups times the number of pictograms.
        var pictograms = Pictograms.GetAllPictograms();
        // One heading per group in enum order (this version has no Facial group to leave out). A group with no pictograms
        // still gets its heading.
        foreach (Zaldaren.Enums.PictogramGroup group in Enum.GetValues(typeof(Zaldaren.Enums.PictogramGroup)))
        {
            gallery.Items.Add(new RibbonPopupHeading(PictogramGroupInfo.GetDescription(group)));
            // None is skipped; each remaining pictogram's group is read from its attribute and
            // compared with the current heading's group, so every pictogram appears only under its
            // own heading.
            foreach (var pictogram in pictograms.Where(pictogram => pictogram.Key != Zaldaren.Enums.Pictogram.None && PictogramAttribute.GetPictogram(pictogram.Key).Group == group))
            {
                AddButton(pictogram.Key, pictogram.Value);
            }
        }

        isPopulated = true;
    }
}
