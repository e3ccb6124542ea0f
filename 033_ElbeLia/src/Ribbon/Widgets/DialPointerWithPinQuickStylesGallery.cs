/*
 * Gallery of pointer-with-pin quick styles in three rows of
 * DialPointerWithPinQuickStyleGalleryButton buttons.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithPinQuickStylesGallery : QuickStylesGallery
{
    private const int GalleryRowCount = 3;

    public DialPointerWithPinQuickStylesGallery() : base(
        typeof(DialPointerWithPinQuickStyleGalleryButton),
        GalleryRowCount,
        QuickStyleType.DialPointerWithPin)
    {
    }
}
