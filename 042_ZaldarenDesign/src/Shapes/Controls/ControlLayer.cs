/*
 * Layer for control shapes: it has no rotation handle, paints a transparent background shifted by
 * the text margin, and shows a plain outlined box while dragging solid-styled controls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls;

using Drawing;

public class ControlLayer : SWFBaseLayer
{
    protected override void OnPaintTransparentBackground(PaintLayerEventArgs e, RectangleF drawBounds)
    {
        var g = e.Graphics;
        if (g == null)
        {
            return;
        }

        var bounds = drawBounds;
        // Shifts the rectangle right by the left text margin without changing its width.
        bounds.X += ((ITextBoxBase)Shape).TextMarginLeft;
        g.FillRectangle(Brushes.Transparent, bounds);
    }

    protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
    {
        // A solid fill with a solid line draws a half-transparent white box (alpha 127) with a
        // black outline at the layer location instead of the metafile; other styles use the base
        // drag painting.
        if(Shape.Appearance.FillType == FillType.Solid
            && Shape.Appearance.LineType == LineType.Solid)
        {
            destRect = Location;
            using (var brush = new SolidBrush(Color.FromArgb(127, Color.White)))
            {
                graphics.FillRectangle(brush, destRect);
            }
            graphics.DrawRectangle(Pens.Black, destRect.Left, destRect.Top, destRect.Width, destRect.Height);
            return;
        }
        base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
    }

    public ControlLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
        //remove the rotate annotation
        this.SizeHandles &= ~Handles.Rotation;
    }
}
