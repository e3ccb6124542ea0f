/*
 * Inline ribbon gallery of pictograms whose buttons are copied from the gallery inside its
 * PictogramRibbonPopup. The copying is deferred until the first Expand or button activation.
 * Activating a copied button sets FormatterContext.Pictogram.
 */
using System;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class PictogramGallery : RibbonGallery
{
    /// <summary>
    /// Set once the copies exist, so the popup's items are copied only one time.
    /// </summary>
    private bool isLoaded;

    public PictogramGallery()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        Stretch = true;
        ViewportSize = new System.Drawing.Size(172, 60);
        PopupWidget = new PictogramRibbonPopup();
    }
    
    public override bool Expand(int extraSpace)
    {
        EnsureIconsLoaded();
        return base.Expand(extraSpace);
    }

    private void EnsureIconsLoaded()
    {
        if (isLoaded) return;
        
        foreach (WidgetBase widget in (PopupWidget as PictogramRibbonPopup).Gallery.Items)
        {
            if (widget is PictogramGalleryButton button)
            {
                // New buttons are made from each source button's pictogram and image, so the popup
                // keeps its own items.
                var tempButton = new PictogramGalleryButton(button.Pictogram, button.Image);
                tempButton.Activate += new EventHandler(b_Activate);
                Items.Add(tempButton);
            }
        }
        isLoaded = true;
    }

    void b_Activate(object sender, EventArgs e)
    {
        EnsureIconsLoaded();
        // The sender is expected to be one of the copied buttons, which are the only ones wired to
        // this handler.
        FormatterContext.Pictogram = (sender as PictogramGalleryButton).Pictogram;
    }
}
