/*
 * Layer for a Likert scale shape that changes how it is painted while dragged and when unselected,
 * and adds a rotation handle. GetPaintState forces drag-style painting inside a Windows Forms
 * control while any child shape is selected. PaintDrag and PaintFrame keep a scale with no fill
 * and no line visible by drawing their own outlines.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class LikertScaleLayer : ShapeLayer
{
    protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect,
        PaintLayerEventArgs e)
    {
        // With neither fill nor line the metafile would show nothing, so a half-transparent white
        // box (alpha 127 of 255) with a black border marks the dragged area instead.
        if (Shape.Appearance.FillType == Enums.FillType.None && Shape.Appearance.LineType == Enums.LineType.None)
        {
            using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White)))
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
        PaintState paintState = base.GetPaintState(imageContext, pstate);
        // Only control contexts that are not already dragging, not in fast mode and have children
        // are checked; the first selected child found sets the Drag flag and ends the scan.
        if (imageContext is System.Windows.Forms.Control && (paintState & PaintState.Drag) == 0 && Shape.HasChildren &&
            (paintState & PaintState.Fast) == 0)
        {
            foreach (var item in ((IThreadSafeList<IShape>)Shape.Children).AsReadOnly())
            {
                if (item.Selected)
                {
                    paintState |= PaintState.Drag;
                    break;
                }
            }

            if ((paintState & PaintState.Drag) > 0 && imageContext!=null)
            {
                // A new layer drops the Drag flag again; the context is asked to adjust the state
                // either way.
                if (New)
                {
                    paintState &= ~PaintState.Drag;
                }

                imageContext.GetPaintState(ref paintState);
            }
        }

        return paintState;
    }

    protected override void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, PaintState paintState)
    {
        if (Selected)
        {
            base.PaintFrame(g, bounds, frameColor, paintState);
        }
        else
        {
            // scales can have no line, so draw a dotted outline
            if (Shape.Appearance.LineType == Enums.LineType.None)
            {
                using (var pen = new Pen(Color.FromArgb(190, 190, 190)))
                {
                    // DashPattern values are multiples of the pen width, so with the default width
                    // of 1 this gives 5-pixel dashes and 5-pixel gaps.
                    pen.DashStyle = DashStyle.Custom;
                    pen.DashPattern = [5f,5f];
                    g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                }
            }
        }
    }

    protected override Handles GetDragHandles()
    {
        return base.GetDragHandles() | Handles.Rotation;
    }


    public LikertScaleLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
