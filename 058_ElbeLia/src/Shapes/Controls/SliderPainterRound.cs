/*
 * Builds the pill-shaped track outline for round-track slider painters, returning an empty path
 * when the normalized bounds have zero width or height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls;

internal abstract class SliderPainterRound : SliderPainter
{
    protected override GraphicsPath CreateTrackPath(RectangleF bounds)
    {
        var path = new GraphicsPath();

        RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
        if (normalized.Width > 0 && normalized.Height > 0)
        {
            // Arc width equals height: a 100×20 track gets half-circles spanning x 0–10 and
            // 90–100.
            float arcSize = normalized.Height;
            path.AddArc(normalized.Left, normalized.Top, arcSize, normalized.Height, 90, 180);
            path.AddArc(normalized.Right - arcSize, normalized.Top, arcSize, normalized.Height, 270, 180);
            path.CloseAllFigures();
        }

        return path;
    }
}
