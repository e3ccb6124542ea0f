using System.Linq;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Animations.Emphasis;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
///     Represents a popup menu for adding emphasis animations to a slide.
/// </summary>
internal sealed class AddEmphasisAnimationRibbonPopup : RibbonPopup
{
    public const int TileWidth = 84;
    public const int TileHeight = 55;

    /// <summary>
    ///     Constructor.
    /// </summary>
    public AddEmphasisAnimationRibbonPopup()
    {
        InitializeComponent();
    }

    /// <summary>
    ///     Gets the <see cref="RibbonPopupGallery" /> containing the items in the popup.
    /// </summary>
    private RibbonPopupGallery Gallery { get; set; }

    /// <summary>
    ///     Releases resources.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // The gallery is in Items as well, so it may already have been disposed by the base call;
        // it is disposed here too to be sure.
        base.Dispose(disposing);

        if (!disposing)
        {
            return;
        }

        Gallery?.Dispose();
        Gallery = null;
    }

    /// <summary>
    ///     Creates the gallery of the popup.
    /// </summary>
    private void InitializeComponent()
    {
        Gallery = new();
        Items.Add(Gallery);
        ResizableGallery = Gallery;
        ResizeType = PopupResizeType.Width;
    }

    /// <summary>
    ///     When implemented in a derived type, raises the <see cref="RibbonListItem.BeforePopup" /> event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);

        // The gallery is rebuilt every time the popup opens, so the list of available animations
        // is read afresh each time.
        PopulateGallery();
    }

    /// <summary>
    ///     Loads the gallery.
    /// </summary>
    private void PopulateGallery()
    {
        Gallery.Items.Clear();
        var emphasisAnimations = EmphasisAnimationInfo.GetAvailableInfos().ToList();
        // Adds a gallery button for each available emphasis animation.
        foreach (EmphasisAnimationInfo animation in emphasisAnimations)
        {
            AddGalleryItem(animation.EmphasisType);
        }

        // Sets the gallery's viewport size to fit all of the emphasisAnimations.
        double totalItems = emphasisAnimations.Count;

        int columns;
        // Calculate the number of columns and rows that will "best fit" in a grid
        // Column count is square root the total, rows fit to match

        columns = (int)Math.Ceiling(Math.Sqrt(totalItems));
        // Example: 10 animations give ceil(sqrt 10) = 4 columns and ceil(10 / 4) = 3 rows, making
        // a viewport of 336 by 165 pixels.
        var tempRows = (int)Math.Ceiling(totalItems / columns);

        var viewportWidth  = columns * TileWidth;
        var viewportHeight = tempRows * TileHeight;
        Gallery.ViewportSize = new(viewportWidth, viewportHeight);
    }

    /// <summary>
    ///     Adds an item to the gallery.
    /// </summary>
    /// <param name="animationType">An <see cref="ShapeEmphasisAnimation" />.</param>
    private void AddGalleryItem(ShapeEmphasisAnimation animationType)
    {
        Gallery.Items.Add(new ShapeAddEmphasisAnimationGalleryButton(this, animationType));
    }

    /// <summary>
    ///     Occurs when an emphasis animation is selected via a <see cref="ShapeAddEmphasisAnimationGalleryButton" />.
    /// </summary>
    public event EventHandler<ShapeEmphasisAnimationSelectedEventArgs>? EmphasisAnimationSelected;

    private void OnEmphasisAnimationSelected(ShapeEmphasisAnimationSelectedEventArgs e)
    {
        // The sender is always null; handlers have to use the event arguments.
        EmphasisAnimationSelected?.Invoke(null, e);
    }

    /// <summary>
    ///     Occurs when an emphasis animation is selected via a <see cref="ShapeAddEmphasisAnimationGalleryButton" />.
    /// </summary>
    internal void NotifyEmphasisAnimationSelected(ShapeEmphasisAnimation animation)
    {
        OnEmphasisAnimationSelected(new(animation));
    }
}
