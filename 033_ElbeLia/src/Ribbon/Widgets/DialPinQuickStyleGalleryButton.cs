/*
 * Pin variant that paints the preview into a 15 by 15 square centred in the button.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPinQuickStyleGalleryButton : DialFacePinQuickStyleGalleryButton
{
    private const int DialFaceSize = 15; //15 x 15

    public DialPinQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
    }

    protected override Rectangle GetPaintBounds(Rectangle buttonBounds)
    {
        // Integer division truncates the offsets: a 40 by 30 button gives x = 12 and y = 7.
        var translateX = (buttonBounds.Width - DialFaceSize) / 2;
        var translateY = (buttonBounds.Height - DialFaceSize) / 2;

        return new(translateX, translateY, DialFaceSize, DialFaceSize);
    }
}
