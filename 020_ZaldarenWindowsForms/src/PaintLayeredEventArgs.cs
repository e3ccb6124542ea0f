using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// What a LayeredImage paints with: the graphics (already moved by the scroll position and
    /// scaled, so it draws in stage coordinates) and the part of the stage to paint. Layer is null
    /// for the image's own painting.
    /// </summary>
    public class PaintLayeredEventArgs : PaintLayerEventArgs
    {
        public PaintLayeredEventArgs(Layer layer, Graphics graphics, RectangleF bounds, Rectangle clipRectangle, PaintState paintState)
            : base(layer, graphics, bounds, clipRectangle, layer?.Rotation ?? 0f, paintState, DrawHandleState.Selected, null, null, null)
        {
            ClipRectangle = clipRectangle;
        }

        public Rectangle ClipRectangle { get; }

        public object Tag { get; set; }
    }
}
