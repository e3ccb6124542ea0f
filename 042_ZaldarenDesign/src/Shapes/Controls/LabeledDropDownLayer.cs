/*
 * Draws the layer for a labeled drop-down shape, changing its drag image, frame and selection
 * state based on the shape's appearance and children. When painted on a Windows Forms control, the
 * layer counts as selected if any of its child shapes is selected. An unselected frame is drawn as
 * a light grey dashed rectangle only when the line type is solid.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class LabeledDropDownLayer : TextBoxLayer
{
    /// <summary>
    /// A shape with solid fill and solid line is dragged as a plain translucent box with a black
    /// outline. Any other appearance uses the base drag image.
    /// </summary>
    protected override void PaintDrag(Graphics graphics, Metafile metaFile,  RectangleF destRect,  RectangleF srcRect,  PaintLayerEventArgs e)
    {
        if( Shape.Appearance.FillType == FillType.Solid && Shape.Appearance.LineType == LineType.Solid)
        {
            // An alpha of 127 out of 255 makes the white fill about half transparent.
            using( var brush = new SolidBrush(Color.FromArgb(127,Color.White)))
            {
                graphics.FillRectangle(brush, destRect);
            }
            graphics.DrawRectangle(Pens.Black, destRect.Left, destRect.Top, destRect.Width, destRect.Height);
        }
        else
        {
            base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
        }      
    }

    protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
    {
        var paintState = base.GetPaintState(imageContext, pstate);
        // The child scan runs only for a control context. It also needs the layer to be not yet
        // selected, to have children and to not be collapsed in the timeline.
        if( imageContext is System.Windows.Forms.Control control && (paintState & PaintState.Selected) == 0 && Shape.HasChildren && (paintState & PaintState.TimelineCollapsed) == 0)
        {
            foreach( var shape in Shape.Children.AsReadOnly())
            {
                if( shape.Selected)
                {
                    paintState |= PaintState.Selected;
                    break;
                }
            }

            if( (paintState & PaintState.Selected) > 0 && imageContext != null)
            {
                // When the inherited New flag is set, the selection taken from a child is cleared
                // before the context adjusts the state.
                if( New)
                {
                    paintState &= ~PaintState.Selected;
                }

                imageContext.GetPaintState(ref paintState);
            }
        }
        return paintState;
    }

    protected override void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, PaintState paintState)
    {
        if( Selected)
        {
            base.PaintFrame(g, bounds, frameColor, paintState);
        }
        else
        {
            if( Shape.Appearance.LineType == LineType.Solid)
            {
                using( var pen = new Pen(Color.FromArgb(190,190,190)))
                {
                    pen.DashStyle = DashStyle.Custom;
                    // Each dash is five units drawn, then five skipped.
                    pen.DashPattern = new float[] {5,5};
                    g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                }
            }
        }
    }

    public LabeledDropDownLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
