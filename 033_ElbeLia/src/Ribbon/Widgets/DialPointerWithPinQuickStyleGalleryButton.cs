/*
 * Pointer-with-pin gallery button. At construction it creates its own painter, backed by a lookup
 * over QuickStylesRibbonPopup.QuickStyles, which the painter uses to find the reference dial face.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithPinQuickStyleGalleryButton : DialPointerQuickStyleGalleryButton
{
    private readonly DialPointerWithPinQuicklyStyleButtonPainter buttonPainter;
    protected override DialPointerQuickStyleButtonPainter ButtonPainter => buttonPainter;

    public DialPointerWithPinQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
        buttonPainter = new DialPointerWithPinQuicklyStyleButtonPainter(new QuickStyleLookup(QuickStylesRibbonPopup.QuickStyles!));
    }
}
