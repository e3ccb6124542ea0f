/*
 * Immutable pair of rectangles for one magnifier paint: the screen region to capture and the
 * client area the stretched capture is drawn into.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms;

internal class MagnifierConstants
{

    private readonly Rectangle renderRectangle;

    private readonly Rectangle screenCaptureRegion;

    public Rectangle ScreenCaptureRegion => this.screenCaptureRegion;

    public Rectangle RenderRectangle => this.renderRectangle;

    public MagnifierConstants(Rectangle screenCaptureRegion,
        Rectangle renderRectangle,
        int pixelsPerZoomedPixel)
    {
        this.screenCaptureRegion = screenCaptureRegion;
        this.renderRectangle = renderRectangle;
    }
}
