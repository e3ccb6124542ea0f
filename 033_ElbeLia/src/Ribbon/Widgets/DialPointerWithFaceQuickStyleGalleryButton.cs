/*
 * Pointer-with-face gallery button. At construction it creates its own painter, backed by a lookup
 * over QuickStylesRibbonPopup.QuickStyles, which the painter uses to find the reference dial face.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithFaceQuickStyleGalleryButton : DialPointerQuickStyleGalleryButton
{
    private readonly DialPointerWithFaceQuickStyleButtonPainter buttonPainter;
    protected override DialPointerQuickStyleButtonPainter ButtonPainter => buttonPainter;

    public DialPointerWithFaceQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
        buttonPainter = new DialPointerWithFaceQuickStyleButtonPainter(new QuickStyleLookup(QuickStylesRibbonPopup.QuickStyles!));
    }
}
