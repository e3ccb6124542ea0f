/*
 * Draws a can as a rectangle with elliptical caps of height d, where d is the offset handle's
 * distance in pixels. The can is drawn twice in this code: OnPaintAppearance draws it on screen
 * with GDI+, and GetVectorData feeds the same geometry to vector data. Both paths normalize the
 * bounds and fall back to a plain rectangle when d is zero or NaN. Both fill a body path, paint a
 * translucent white ellipse on the open end, and stroke the sides and caps as separate pieces. A
 * negative bounds height moves the open ellipse to the bottom of the normalized rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CanShapeRenderer : OffsetDrawingShapeRenderer
{
    public new const string LocalName = "can";

    protected override XName XName => LocalName;

    public CanShapeRenderer(IShape shape) : base(shape)
    {
    }

    public CanShapeRenderer(CanShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public CanShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        // Half the absolute height in units of the relative dimension: a height of 120 and a
        // relative dimension of 40 give 1.5.
        return Math.Abs(bounds.Height) / 2 / Math.Abs(GetRelativeDimension(bounds));
    }

    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        // Offset handle is flipped according to height
        float d = relativeDimension;
        // A height of -100 with a relative dimension of 40 gives -40; the sign of the width is
        // ignored.
        if (bounds.Height < 0)
        {
            d *= -1;
        }
        return d;
    }

    protected override PointF GetOffsetCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        // The handle is centered horizontally and placed at Top plus the offset. It uses the raw
        // bounds, so with a negative height Top is the lower edge.
        return new PointF(r.Left + r.Width / 2, r.Top + GetOffsetInPixels(bounds));
    }

    protected override void GetVectorData(VectorDataArgs e)
    {
        RectangleF r = e.Bounds.NormalizeRectangle();
        // Zero width or height emits no vector data.
        if (r.Width != 0 && r.Height != 0)
            AddToVectorData(e);
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        bwVectorData vd = e.VectorData;
        RectangleF originalBounds = e.Bounds;
        RectangleF bounds = originalBounds.NormalizeRectangle();
        // d is the full height of each cap ellipse, measured on the normalized bounds.
        float d = GetOffsetInPixels(bounds);
        if (d == 0 || float.IsNaN(d))
            vd.DrawRectangle(bounds);
        else
        {
            // The body outline is emitted with no line style, so it only fills; strokes come after
            // SetLineStyle.
            vd.ClearLineStyle();
            #region Outline path

            using (GraphicsPath gpOutline = new())
            {
                // Create a path with each separate shape component as a separate figure
                gpOutline.AddLine(bounds.Left, (bounds.Bottom - d), bounds.Left, (bounds.Top + d));
                // The figure goes up the left side, over the upper half of the top ellipse (180 to
                // 360), down the right side and along the lower half of the bottom ellipse.
                gpOutline.AddArc(bounds.Left, bounds.Top, bounds.Width, d, 180, 180);
                gpOutline.AddLine(bounds.Right, (bounds.Top + d), bounds.Right, (bounds.Bottom - d));
                gpOutline.AddArc(bounds.Left, (bounds.Bottom - d), bounds.Width, d, 0, 180);
                gpOutline.CloseAllFigures();
                // Warp
                Warp(gpOutline, originalBounds, bounds);
                // The warped path is handed over as its bounds plus its point and type arrays.
                vd.DrawPath(gpOutline.GetBounds(), gpOutline.PathData.Points, gpOutline.PathData.Types);
            }
            #endregion

            vd.EndPath();

            #region Fill the top ellipse for the inner radial fill

            IAppearance a = e.Appearance;

            // Highlight alpha is 50 by default. It is 0 with no fill or when only the background
            // is drawn. For a solid fill it is scaled by the fill color's alpha, e.g. alpha 128
            // gives round(50/255*128) = 25. Other fill types keep 50.
            int innerTopEllipseAlpha = 50;
            if (a.FillType == FillType.None || e.BackgroundOnly)
            {
                innerTopEllipseAlpha = 0;
            }
            else if (a.FillType == FillType.Solid)
            {
                innerTopEllipseAlpha = (int)Math.Round(innerTopEllipseAlpha / 255f * a.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
            }


            vd.StartSolidFill(Color.FromArgb(innerTopEllipseAlpha, 255,255,255));
            // With a positive height the open end is the top cap; with a flipped height it is the
            // bottom cap of the normalized rectangle.
            if (e.Bounds.Height > 0)
                vd.DrawEllipse(new RectangleF(bounds.Left, bounds.Top, bounds.Width, d));
            else
                vd.DrawEllipse(new RectangleF(bounds.Left, (bounds.Bottom - d), bounds.Width, d));
            vd.EndFill();
            vd.EndPath();
            #endregion

            vd.SetLineStyle();

            // Draw the Cylinder sides and bottoms
            // Drawing each section as a separate path because we need
            // to leave out lines that have their ends on interior ellipses
            if (e.Bounds.Height > 0)
            {
                // Side lines stop at d/2, the horizontal center line of each cap. The open end
                // gets its full ellipse, and the closed end gets only its outer half-arc.
                vd.DrawLine(bounds.Left, (bounds.Bottom - d/2), bounds.Left, (bounds.Top + d/2));
                vd.EndPath();
                vd.DrawEllipse(new RectangleF(bounds.Left, bounds.Top, bounds.Width, d));
                vd.EndPath();
                vd.DrawLine(bounds.Right, (bounds.Top + d/2), bounds.Right, (bounds.Bottom - d/2));
                vd.EndPath();
                // Lower half (0 to 180) of the bottom cap.
                vd.DrawArc(bounds.Left, (bounds.Bottom - d), bounds.Width, d, 0, 180);
            }
            else
            {
                vd.DrawLine(bounds.Left, (bounds.Top + d/2), bounds.Left, (bounds.Bottom - d/2));
                vd.EndPath();
                vd.DrawEllipse(new RectangleF(bounds.Left, (bounds.Bottom - d), bounds.Width, d));
                vd.EndPath();
                vd.DrawLine(bounds.Right, (bounds.Bottom - d/2), bounds.Right, (bounds.Top + d/2));
                vd.EndPath();
                // Upper half (180 to 360) of the top cap, which is the closed end when flipped.
                vd.DrawArc(bounds.Left, bounds.Top, bounds.Width, d, 180, 180);
            }

        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath gpAppearance = new();
        // Same offset computation and rectangle fallback as the vector output.
        RectangleF r = e.Bounds.NormalizeRectangle();
        float d = GetOffsetInPixels(r);
        if (d == 0 || float.IsNaN(d))
        {
            gpAppearance.AddRectangle(r);
            // Fill per appearance settings
            FillPath(e, gpAppearance, r);
            // Outline per appearance settings
            if (!Shape.Appearance.Shadow.Inner)
            {
                // In the rectangle case only, the outline is skipped when the appearance's shadow
                // is inner.
                OutlinePath(e, gpAppearance, r);
            }
        }
        else
        {
            // Create separate path containing everything except the small exposed upper ellipse, to
            // be used as the base for all shape fills.
            gpAppearance.AddLine(r.Left, (r.Bottom - d), r.Left, (r.Top + d));
            gpAppearance.AddArc(r.Left, r.Top, r.Width, d, 180, 180);
            gpAppearance.AddLine(r.Right, (r.Top + d), r.Right, (r.Bottom - d));
            gpAppearance.AddArc(r.Left, (r.Bottom - d), r.Width, d, 0, 180);
            gpAppearance.CloseAllFigures();
            // The body is warped before it is filled, and the fill is sized from the normalized
            // rectangle.
            Warp(gpAppearance, e.Bounds, r);
            FillPath(e, gpAppearance, r);

            #region Top ellipse used for inner radial fill

            // Unlike the vector output, this highlight always uses alpha 50, whatever the fill
            // type.
            using (GraphicsPath separateInnerGraphicsPath = new())
            {
                if (e.Bounds.Height > 0)
                    separateInnerGraphicsPath.AddEllipse(r.Left, r.Top, r.Width, d);
                else
                    separateInnerGraphicsPath.AddEllipse(r.Left, (r.Bottom - d), r.Width, d);

                using Brush topEllipseFillBrush = new SolidBrush(Color.FromArgb(50, 255,255,255));

                e.Graphics.FillPath(topEllipseFillBrush, separateInnerGraphicsPath);
            }

            #endregion

            #region Outline path

            // Create a path w/ each separate shape outline as a separate figure

            using (GraphicsPath gpOutlineFigures = new())
            {
                // StartFigure keeps the pieces from being joined by connecting lines. With a
                // positive height the right side and the bottom arc share one figure, so they
                // join.
                if (e.Bounds.Height > 0)
                {
                    gpOutlineFigures.AddLine(r.Left, (r.Bottom - d/2), r.Left, (r.Top + d/2));
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddEllipse(r.Left, r.Top, r.Width, d);
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddLine(r.Right, (r.Top + d/2), r.Right, (r.Bottom - d/2));
                    gpOutlineFigures.AddArc(r.Left, (r.Bottom - d), r.Width, d, 0, 180);
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddLine(r.Left, (r.Bottom - d/2), r.Left, (r.Top + d/2));
                }
                else
                {
                    gpOutlineFigures.AddLine(r.Left, (r.Top + d/2), r.Left, (r.Bottom - d/2));
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddEllipse(r.Left, (r.Bottom - d), r.Width, d);
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddLine(r.Right, (r.Bottom - d/2), r.Right, (r.Top + d/2));
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddArc(r.Left, r.Top, r.Width, d, 180, 180);
                    gpOutlineFigures.StartFigure();
                    gpOutlineFigures.AddLine(r.Left, (r.Top + d/2), r.Left, (r.Bottom - d/2));
                }
                // The outline is drawn from the separate figure path, not from the body path.
                OutlinePath(e, gpOutlineFigures, r);
            }
            #endregion
        }

        // Only the body path (or the rectangle) is transformed and stored, not the outline
        // figures.
        TransformPath(gpAppearance, e.Bounds);
        SetPath(gpAppearance);
    }

    #region Serialization

    private CanShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
