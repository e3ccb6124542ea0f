/*
 * Draws an arc in two ways: GetVectorData writes vector commands, and OnPaintAppearance builds a
 * GraphicsPath for painting. Both turn AngleOne and AngleTwo into a start angle and a positive
 * sweep. Both stop early on a zero sweep or a zero-size bounds. For negative bounds they mirror
 * the start angle and negate the sweep, so the arc follows the flipped box. With a fill, a line
 * from the ellipse center to the arc's start makes a wedge that is filled, while the stroke covers
 * only the arc.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using HtmlAgilityPack;
using Microsoft.VisualStudio.Threading;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class ArcShapeRenderer : ArcDrawingShapeRenderer, IArcShapeRenderer
{
    public const string LocalName = "arc";
    protected override XName XName
    {
        get { return LocalName; }
    }

    public ArcShapeRenderer(IShape shape)
        : base(shape)
    {
        // The default is a quarter arc. GDI+ angles run clockwise from the positive x-axis, so -90
        // is the top of the ellipse and 0 is its right side.
        angleOne = -90;
        angleTwo = 0;
    }

    public ArcShapeRenderer(ArcShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ArcShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    protected override void GetVectorData(VectorDataArgs e)
    {
        RectangleF bounds = e.Bounds;
        bounds = bounds.NormalizeRectangle();
        // Checked on the normalized rectangle, so a negative width or height still counts as
        // drawable. AddToVectorData checks again on the raw bounds.
        if (bounds.Width != 0 && bounds.Height != 0)
        {
            AddToVectorData(e);
        }
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        bwVectorData vectorData = e.VectorData;

        RectangleF rect = e.Bounds;
        rect = rect.NormalizeRectangle();

        float startAngle = ImagingHelper.NormalizeAngle(AngleOne);
        float endAngle = ImagingHelper.NormalizeAngle(AngleTwo);

        // Wraps the end past the start so the sweep is always positive. For example, normalized
        // angles of 300 and 30 give an end of 390 and a sweep of 90.
        if (endAngle < startAngle)
        {
            endAngle += 360;
        }

        float sweepAngle = endAngle - startAngle;

        // Equal angles give a zero sweep, and no vector data is emitted.
        if (sweepAngle == 0)
        {
            return;
        }

        if (e.Bounds.Height == 0)
        {
            return;
        }

        if (e.Bounds.Width == 0)
        {
            return;
        }

        // For a negative height, the start angle is mirrored about the horizontal axis and the
        // sweep is reversed. Together these trace the same arc in the flipped box. The width check
        // below can apply a second mirror.
        if (e.Bounds.Height < 0)
        {
            startAngle = startAngle.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
            sweepAngle *= -1f;
        }

        if (e.Bounds.Width < 0)
        {
            startAngle = startAngle.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
            sweepAngle *= -1f;
        }

        using (GraphicsPath path = new GraphicsPath())
        {
            path.AddArc(rect, startAngle, sweepAngle);

            // With a fill, a closed wedge is emitted first and the plain arc stroke after it.
            if (e.Appearance.FillType != FillType.None)
            {
                using (GraphicsPath path2 = (GraphicsPath)path.Clone())
                {
                    PointF center = rect.CenterPt();
                    var pathPoints = path.PathPoints;
                    // PathPoints[0] is the start of the arc. GraphicsPath joins the arc's end to
                    // the center inside the same figure, so the shape is bounded by the arc and
                    // two radii.
                    path2.AddLine(center, pathPoints[0]);

                    // The line style is cleared while the wedge is emitted, so the fill gets no
                    // outline. It is restored before the arc path below is drawn.
                    vectorData.ClearLineStyle();
                    vectorData.DrawPath(path2.GetBounds(), path2.PathData.Points, path2.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);

                    vectorData.SetLineStyle();
                    vectorData.EndPath();
                }
            }

            vectorData.EndFill();

            // Draws the unfilled path, which holds only the arc, as the stroke.
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);
        }
    }

    /// <summary>
    /// Each exit passes a path to SetPath, so a degenerate arc leaves an empty path rather than
    /// none.
    /// </summary>
    public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
    {
        GraphicsPath path = new GraphicsPath();

        RectangleF rect = e.Bounds;
        rect = rect.NormalizeRectangle();

        float startAngle = ImagingHelper.NormalizeAngle(AngleOne);
        float endAngle = ImagingHelper.NormalizeAngle(AngleTwo);

        if (endAngle < startAngle)
        {
            endAngle += 360;
        }

        float sweepAngle = endAngle - startAngle;

        if (sweepAngle == 0)
        {
            SetPath(path);
            return;
        }

        if (e.Bounds.Height == 0)
        {
            SetPath(path);
            return;
        }

        if (e.Bounds.Width == 0)
        {
            SetPath(path);
            return;
        }

        if (e.Bounds.Height < 0)
        {
            startAngle = startAngle.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
            sweepAngle *= -1f;
        }

        if (e.Bounds.Width < 0)
        {
            startAngle = startAngle.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
            sweepAngle *= -1f;
        }

        path.AddArc(rect, startAngle, sweepAngle);
        // Uses the appearance for the current paint state, not the shape's base appearance.
        if (Shape.GetAppearanceFromPaintState(e.PaintState).FillType == FillType.None)
        {
            OutlinePath(e, path);
        }
        else
        {
            // The clone is taken before the center line is added. This leaves path2 as the bare
            // arc for the outline and turns path into the filled wedge. That wedge is what is
            // transformed and passed to SetPath.
            using (GraphicsPath path2 = (GraphicsPath)path.Clone())
            {
                PointF center = rect.CenterPt();
                var pathPoints = path.PathPoints;
                path.AddLine(center, pathPoints[0]);
                FillPath(e, path);
                OutlinePath(e, path2);
            }
        }

        // Runs after filling and outlining, so only the stored path is transformed, not what was
        // already painted.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    private ArcShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
