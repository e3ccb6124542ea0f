/*
 * Draws a bevel: an outer rectangle and an inner rectangle inset by the frame width. Four
 * trapezoids fill the band between them. The left is white at full strength, the top white at
 * half, the right black at full, and the bottom black at half. An outline joins the inner
 * rectangle and the four corner diagonals. GetVectorData writes this as vector commands, and
 * OnPaintAppearance paints the shading and stores the outline path. The shading's alpha comes from
 * the fill: 0 for no fill, scaled by the solid fill color's alpha for a solid fill, and 100
 * otherwise. For bounds with a negative width or height, geometry built on the normalized
 * rectangle is warped onto the raw corners, which mirrors it.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class BevelShapeRenderer : FrameShapeRenderer
{
    public const string LocalName = "bevel";

    protected override XName XName
    {
        get { return LocalName; }
    }

    protected override void GetVectorData(VectorDataArgs e)
    {
        RectangleF bounds = e.Bounds;
        bounds = bounds.NormalizeRectangle();
        // A zero width or height after normalizing emits nothing.
        if (bounds.Width != 0 && bounds.Height != 0)
        {
            AddToVectorData(e);
        }
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        bwVectorData vectorData = e.VectorData;

        RectangleF bounds = e.Bounds;
        RectangleF normBounds = bounds.NormalizeRectangle();
        // The outer rectangle is drawn while the line style is still set, so it gets an outline.
        // The line style is then cleared so the four shading fills have none.
        vectorData.DrawRectangle(normBounds, null);

        vectorData.ClearLineStyle();

        float frameWidthPixels = GetFrameWidthPixels(normBounds);
        RectangleF insetRect = normBounds;
        // A negative Inflate shrinks each side by the frame width. For example, a 100 by 60
        // rectangle at 0,0 with a 10-pixel frame gives an inner rectangle of 80 by 40 at 10,10.
        insetRect.Inflate(-(frameWidthPixels), -(frameWidthPixels));
        IAppearance appearance = e.Appearance;

        int interiorTransparency = 100;
        // With BackgroundOnly, the shading is still emitted but with zero alpha, so it is
        // invisible.
        if (appearance.FillType == FillType.None || e.BackgroundOnly)
        {
            interiorTransparency = 0;
        }
        else if (appearance.FillType == FillType.Solid)
        {
            // Scales the 0 to 100 base by the fill color's alpha. An alpha of 255 keeps 100, and
            // an alpha of 128 gives round(50.2) = 50, so the half-strength sides get 25 by integer
            // division.
            interiorTransparency = (int)Math.Round((interiorTransparency / 255f) * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
        }

        using (GraphicsPath path = new GraphicsPath())
        {
            // Left trapezoid, in order: outer top-left, inner top-left, inner bottom-left, outer
            // bottom-left.
            PointF[] p = { normBounds.Location, insetRect.Location, new PointF(insetRect.Left, insetRect.Bottom), new PointF(normBounds.Left, normBounds.Bottom) };
            path.AddPolygon(p);
            if (!bounds.Equals(normBounds))
            {
                // WarpPath maps the normalized rectangle onto the parallelogram given by the raw
                // bounds' top-left, top-right and bottom-left. When Right is less than Left, or
                // Bottom less than Top, this flips the polygon to match the raw bounds.
                path.WarpPath(new PointF[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, normBounds);
            }

            vectorData.StartSolidFill(Color.FromArgb(interiorTransparency, 255, 255, 255));
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);
        }

        // EndPath closes each shading path before the next one, so each trapezoid gets its own
        // fill color.
        vectorData.EndPath();
        using (GraphicsPath path = new GraphicsPath())
        {
            // Top trapezoid, at half alpha in white.
            PointF[] p = { normBounds.Location, insetRect.Location, new PointF(insetRect.Right, insetRect.Top), new PointF(normBounds.Right, normBounds.Top) };
            path.AddPolygon(p);
            if (!bounds.Equals(normBounds))
            {
                path.WarpPath(new PointF[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, normBounds);
            }

            vectorData.StartSolidFill(Color.FromArgb((interiorTransparency / 2), 255, 255, 255));
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);
        }

        vectorData.EndPath();
        using (GraphicsPath path = new GraphicsPath())
        {
            // Right trapezoid, at full alpha in black, which darkens the side opposite the lit
            // left edge.
            PointF[] p = { new PointF(normBounds.Right, normBounds.Top), new PointF(insetRect.Right, insetRect.Top), new PointF(insetRect.Right, insetRect.Bottom), new PointF(normBounds.Right, normBounds.Bottom) };
            path.AddPolygon(p);
            if (!bounds.Equals(normBounds))
            {
                path.WarpPath(new PointF[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, normBounds);
            }

            vectorData.StartSolidFill(Color.FromArgb(interiorTransparency, 0, 0, 0));
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);
        }

        vectorData.EndPath();
        using (GraphicsPath path = new GraphicsPath())
        {
            // Bottom trapezoid, at half alpha in black.
            PointF[] p = { new PointF(normBounds.Left, normBounds.Bottom), new PointF(insetRect.Left, insetRect.Bottom), new PointF(insetRect.Right, insetRect.Bottom), new PointF(normBounds.Right, normBounds.Bottom) };
            path.AddPolygon(p);
            if (!bounds.Equals(normBounds))
            {
                path.WarpPath(new PointF[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, normBounds);
            }

            vectorData.StartSolidFill(Color.FromArgb((interiorTransparency / 2), 0, 0, 0));
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, (System.Nullable<System.Drawing.Drawing2D.FillMode>)null);
        }

        // The fill ends and the line style is restored before the outline parts. This way the
        // inner rectangle and the diagonals are stroked but not filled.
        vectorData.EndFill();

        vectorData.SetLineStyle();
        vectorData.EndPath();
        // Each outline part follows an EndPath, so the inner rectangle and each corner diagonal
        // are emitted as separate paths.
        vectorData.DrawRectangle(insetRect, null);

        vectorData.EndPath();
        vectorData.DrawLine(normBounds.Location, insetRect.Location);

        vectorData.EndPath();
        vectorData.DrawLine(new PointF(normBounds.Left, normBounds.Bottom), new PointF(insetRect.Left, insetRect.Bottom));

        vectorData.EndPath();
        vectorData.DrawLine(new PointF(normBounds.Right, normBounds.Bottom), new PointF(insetRect.Right, insetRect.Bottom));

        vectorData.EndPath();
        vectorData.DrawLine(new PointF(normBounds.Right, normBounds.Top), new PointF(insetRect.Right, insetRect.Top));
    }

    public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
    {
        // This path first holds the outer rectangle for filling. The inner outline and diagonals
        // are appended to it later, and the combined path is what gets stroked and stored.
        GraphicsPath path = new GraphicsPath();

        RectangleF bounds = e.Bounds;
        RectangleF normBounds = bounds.NormalizeRectangle();
        path.AddRectangle(normBounds);
        // The body is filled before the outline parts are added, so only the outer rectangle is
        // filled.
        FillPath(e, path, normBounds);

        float frameWidthPixels = GetFrameWidthPixels(normBounds);
        RectangleF insetRect = normBounds;
        insetRect.Inflate(-(frameWidthPixels), -(frameWidthPixels));
        IAppearance appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

        // When the paint carries a MetafileState, its appearance replaces the paint-state
        // appearance, and the shading alpha comes from it.
        MetafileState state = e.Tag as MetafileState;
        if (state is not null)
        {
            appearance = state.Appearance;
        }

        int interiorTransparency = 100;
        if (appearance.FillType == FillType.None)
        {
            interiorTransparency = 0;
        }
        else if (appearance.FillType == FillType.Solid)
        {
            interiorTransparency = (int)Math.Round((interiorTransparency / 255f) * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
        }

        // At zero alpha the four shading polygons are skipped entirely rather than painted
        // invisibly.
        if (interiorTransparency > 0)
        {
            using (GraphicsPath backPath = new GraphicsPath())
            {
                PointF[] p = { normBounds.Location, insetRect.Location, new PointF(insetRect.Left, insetRect.Bottom), new PointF(normBounds.Left, normBounds.Bottom) };
                backPath.AddPolygon(p);
                if (!e.Bounds.Equals(normBounds))
                {
                    backPath.WarpPath(new PointF[] { new PointF(e.Bounds.Left, e.Bounds.Top), new PointF(e.Bounds.Right, e.Bounds.Top), new PointF(e.Bounds.Left, e.Bounds.Bottom) }, normBounds);
                }

                using (Brush shadowBrush = new SolidBrush(Color.FromArgb(interiorTransparency, 255, 255, 255)))
                {
                    // The shading goes straight onto e.Graphics and is not part of the stored
                    // path.
                    e.Graphics.FillPath(shadowBrush, backPath);
                }
            }
            using (GraphicsPath backPath = new GraphicsPath())
            {
                PointF[] p = { normBounds.Location, insetRect.Location, new PointF(insetRect.Right, insetRect.Top), new PointF(normBounds.Right, normBounds.Top) };
                backPath.AddPolygon(p);
                if (!e.Bounds.Equals(normBounds))
                {
                    backPath.WarpPath(new PointF[] { new PointF(e.Bounds.Left, e.Bounds.Top), new PointF(e.Bounds.Right, e.Bounds.Top), new PointF(e.Bounds.Left, e.Bounds.Bottom) }, normBounds);
                }

                using (Brush shadowBrush = new SolidBrush(Color.FromArgb((interiorTransparency / 2), 255, 255, 255)))
                {
                    e.Graphics.FillPath(shadowBrush, backPath);
                }
            }
            using (GraphicsPath backPath = new GraphicsPath())
            {
                PointF[] p = { new PointF(normBounds.Right, normBounds.Top), new PointF(insetRect.Right, insetRect.Top), new PointF(insetRect.Right, insetRect.Bottom), new PointF(normBounds.Right, normBounds.Bottom) };
                backPath.AddPolygon(p);
                if (!e.Bounds.Equals(normBounds))
                {
                    backPath.WarpPath(new PointF[] { new PointF(e.Bounds.Left, e.Bounds.Top), new PointF(e.Bounds.Right, e.Bounds.Top), new PointF(e.Bounds.Left, e.Bounds.Bottom) }, normBounds);
                }

                using (Brush shadowBrush = new SolidBrush(Color.FromArgb(interiorTransparency, 0, 0, 0)))
                {
                    e.Graphics.FillPath(shadowBrush, backPath);
                }
            }
            using (GraphicsPath backPath = new GraphicsPath())
            {
                PointF[] p = { new PointF(normBounds.Left, normBounds.Bottom), new PointF(insetRect.Left, insetRect.Bottom), new PointF(insetRect.Right, insetRect.Bottom), new PointF(normBounds.Right, normBounds.Bottom) };
                backPath.AddPolygon(p);
                if (!e.Bounds.Equals(normBounds))
                {
                    backPath.WarpPath(new PointF[] { new PointF(e.Bounds.Left, e.Bounds.Top), new PointF(e.Bounds.Right, e.Bounds.Top), new PointF(e.Bounds.Left, e.Bounds.Bottom) }, normBounds);
                }

                using (Brush shadowBrush = new SolidBrush(Color.FromArgb((interiorTransparency / 2), 0, 0, 0)))
                {
                    e.Graphics.FillPath(shadowBrush, backPath);
                }
            }
        }

        // StartFigure before each part keeps the inner rectangle and the diagonals as separate
        // figures. Without it, GraphicsPath would join consecutive lines into one connected
        // figure.
        path.StartFigure();
        path.AddRectangle(insetRect);
        path.StartFigure();
        path.AddLine(normBounds.Location, insetRect.Location);
        path.StartFigure();
        path.AddLine(new PointF(normBounds.Left, normBounds.Bottom), new PointF(insetRect.Left, insetRect.Bottom));
        path.StartFigure();
        path.AddLine(new PointF(normBounds.Right, normBounds.Bottom), new PointF(insetRect.Right, insetRect.Bottom));
        path.StartFigure();
        path.AddLine(new PointF(normBounds.Right, normBounds.Top), new PointF(insetRect.Right, insetRect.Top));

        // This warp applies to the whole stored path, including the outer rectangle added before
        // the fill.
        if (!e.Bounds.Equals(normBounds))
        {
            path.WarpPath(new PointF[] { new PointF(e.Bounds.Left, e.Bounds.Top), new PointF(e.Bounds.Right, e.Bounds.Top), new PointF(e.Bounds.Left, e.Bounds.Bottom) }, normBounds);
        }

        OutlinePath(e, path, normBounds);

        // The transform comes after outlining, so it affects only the path passed to SetPath.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    public BevelShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    public BevelShapeRenderer(BevelShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public BevelShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    private BevelShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
