/*
 * Face variant of the dial face and pin button.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialFaceQuickStyleGalleryButton : DialFacePinQuickStyleGalleryButton
{
    private const int DialFaceBorder = 2;

    public DialFaceQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
    }

    /// <summary>
    /// Insets the face 2 pixels on the left and right and keeps the full height: a 60 by 40 button
    /// paints into (2, 0, 56, 40).
    /// </summary>
    protected override Rectangle GetPaintBounds(Rectangle buttonBounds) =>
        new(DialFaceBorder, 0, buttonBounds.Width - (DialFaceBorder * 2), buttonBounds.Height);
}
