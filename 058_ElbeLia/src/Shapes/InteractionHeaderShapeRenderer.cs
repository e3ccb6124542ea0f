/*
 * Renders a rounded rectangle whose corner radius is 5 times Scale, and exposes no resize or
 * adjustment handles. OnPaintAppearance builds the outline with AddToPath on the normalized
 * bounds, fills and outlines it, then passes the path to TransformPath with the raw bounds and
 * stores it with SetPath. AddToPath chooses the shape by comparing the scaled radius with half the
 * shorter side: a plain rectangle, a pill or circle, or four corner arcs. The constructors only
 * forward to DrawingShapeRenderer for default, shape, copy, XML and serialization creation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using CopyOptions = Zaldaren.CopyOptions;

namespace ElbeLia.Shapes;

[Serializable]
public sealed class InteractionHeaderShapeRenderer : DrawingShapeRenderer
{
    /// <summary>
    /// Holds the same text as XName below, so the two must be changed together.
    /// </summary>
    public const string LocalName = "intrHdr";

    protected override XName XName => (XName)"intrHdr";

    public InteractionHeaderShapeRenderer()
    {
    }

    public InteractionHeaderShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    public InteractionHeaderShapeRenderer(InteractionHeaderShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public InteractionHeaderShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private InteractionHeaderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        // An empty array means no handle points are offered for this shape.
        return Array.Empty<PointF>();
    }

    protected override bool HandleContains(int x, int y)
    {
        // Hit testing never reports a handle, which matches the empty handle list above.
        return false;
    }

    /// <summary>
    /// Left empty because there are no handles whose position could be set.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.RectangleF rectangleF = ImagingHelper.NormalizeRectangle(e.Bounds);
        AddToPath(graphicsPath, rectangleF);
        // Filling and outlining use the normalized rectangle and happen before the path is
        // transformed.
        this.FillAndOutlinePath(e, graphicsPath, rectangleF);
        TransformPath(graphicsPath, e.Bounds);
        SetPath(graphicsPath);
    }

    public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.RectangleF bounds)
    {
        RectangleF rectangleF = ImagingHelper.NormalizeRectangle(bounds);
        // The scaled radius grows with Scale; for example, Scale 2 gives a radius of 10.
        float scaledValue = 5 * Scale;
        // A radius of exactly zero gives sharp corners, so a plain rectangle is added.
        if (scaledValue == 0.0f)
        {
            path.AddRectangle(rectangleF);
        }
        else if (scaledValue >= Math.Min(rectangleF.Width, rectangleF.Height) / 2)
        {
            // Reached when the radius is at least half the shorter side, for example radius 10 on
            // a 100 by 20 box, so the corners merge into semicircles.
            if (rectangleF.Width > rectangleF.Height)
            {
                // For a wide box, two semicircles with diameter equal to the height form the left
                // and right ends.
                float diameter = rectangleF.Height;
                var sizeF = new SizeF(diameter, diameter);
                var arcRectangle = new RectangleF(rectangleF.Location, sizeF);
                path.AddArc(arcRectangle, 90, 180);

                arcRectangle.X = rectangleF.Right - diameter;
                path.AddArc(arcRectangle, 270, 180);
            }
            else if (rectangleF.Width < rectangleF.Height)
            {
                // For a tall box, two semicircles with diameter equal to the width form the top
                // and bottom ends.
                float diameter = rectangleF.Width;
                var sizeF = new SizeF(diameter, diameter);
                var arcRectangle = new RectangleF(rectangleF.Location, sizeF);
                path.AddArc(arcRectangle, 180, 180);

                arcRectangle.Y = rectangleF.Bottom - diameter;
                path.AddArc(arcRectangle, 0, 180);
            }
            else
            {
                // When width equals height, the shape becomes a full circle.
                path.AddEllipse(rectangleF);
            }
        }
        else
        {
            // Both corner diameters are twice the radius. With radius 5 on a 100 by 40 box at the
            // origin, d is 10, left2 is 89 and top2 is 29.
            float d1 = scaledValue * 2;
            float d2 = scaledValue * 2;
            float left1 = rectangleF.Left;
            float left2 = rectangleF.Left + (rectangleF.Width - (d1 + 1));
            float top1 = rectangleF.Top;
            float top2 = rectangleF.Top + (rectangleF.Height - (d2 + 1));
            // Arcs run clockwise from the top-right corner, and GraphicsPath joins each arc to the
            // next with a straight edge.
            path.AddArc(left2, top1, d1, d2, 270, 90);
            path.AddArc(left2, top2, d1, d2, 360, 90);
            path.AddArc(left1, top2, d1, d2, 90, 90);
            path.AddArc(left1, top1, d1, d2, 180, 90);
        }

        // Closing the figures draws the final edge from the last arc back to the first, including
        // the open ends of the pill shapes.
        path.CloseAllFigures();
    }
}
