/*
 * Gallery of pointer-with-face quick styles in three rows of
 * DialPointerWithFaceQuickStyleGalleryButton buttons.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithFaceQuickStylesGallery : QuickStylesGallery
{
    private const int GalleryRowCount = 3;

    public DialPointerWithFaceQuickStylesGallery() : base(
        typeof(DialPointerWithFaceQuickStyleGalleryButton),
        GalleryRowCount,
        QuickStyleType.DialPointerWithFace)
    {
    }
}
