/*
 * Draws a cube seen from the front, top and right. The drawing has a six-sided outer outline, a
 * lighter top face and a darker side face that meet at one inner corner, and the three edges that
 * join there. The depth comes from the offset logic of OffsetDrawingShapeRenderer; the handle sits
 * on the left edge below Top, and signs are handled for flipped bounds. OnPaintAppearance paints
 * with GDI+, GetVectorData sends the same geometry to vector output, and GetMargins reports how
 * far the depth reaches past the front face.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CubeShapeRenderer : OffsetDrawingShapeRenderer
{
    public const string LocalName = "cube";

    public CubeShapeRenderer(IShape shape) : base(shape)
    {
    }

    public CubeShapeRenderer(CubeShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public CubeShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override XName XName => LocalName;

    /// <summary>
    /// The offset may reach the shorter side divided by the magnitude of GetRelativeDimension; both
    /// terms are absolute, so flipping does not change the cap.
    /// </summary>
    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        return Math.Min(Math.Abs(bounds.Width), Math.Abs(bounds.Height)) / Math.Abs(GetRelativeDimension(bounds));
    }

    /// <summary>
    /// Only a negative height flips the sign, so Top plus the offset moves toward Bottom whether or
    /// not the shape is flipped vertically.
    /// </summary>
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        var result = relativeDimension;
        if (bounds.Height < 0)
        {
            result *= -1;
        }
        return result;
    }

    protected override PointF GetOffsetCore(RectangleF bounds)
    {
        var r = bounds;
        // The handle lies on the left edge, the depth below Top.
        return new PointF(r.Left, r.Top + GetOffsetInPixels(r));
    }

    protected override void GetVectorData(VectorDataArgs e)
    {
        var r = e.Bounds.NormalizeRectangle();
        // Bounds with zero width or height produce no vector output.
        if (r.Width == 0 || r.Height == 0)
        {
            return;
        }
        AddToVectorData(e);
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        var v = e.VectorData;
        var r = e.Bounds;
        var offset = GetOffsetInPixels(r);
        // s is the horizontal depth, negated once per flipped axis, so a shape flipped both ways
        // keeps the same sign as offset.
        var s = offset;
        if (r.Width < 0)
        {
            s *= -1;
        }
        if (r.Height < 0)
        {
            s *= -1;
        }
        // Outer outline; for bounds (0,0,130,130) with a 30-pixel depth:
        // (30,0),(0,30),(0,130),(100,130),(130,100),(130,0).
        v.DrawPolygon([
            new PointF(r.Left + s, r.Top),
            new PointF(r.Left, r.Top + offset),
            new PointF(r.Left, r.Bottom),
            new PointF(r.Right - s, r.Bottom),
            new PointF(r.Right, r.Bottom - offset),
            new PointF(r.Right, r.Top)
        ]);
        v.EndPath();

        // Inner corner where the visible faces meet, (100,30) in that example.
        var p = new PointF(r.Right - s, r.Top + offset);

        // The line style is cleared so the shading faces are filled without strokes.
        v.ClearLineStyle();

        if (offset != 0)
        {
            var appearance = e.Appearance;
            // Shading alpha out of 255: 50 by default, 0 for no fill or background-only output,
            // and for a solid fill scaled by the fill colour's alpha, so an alpha of 128 gives
            // round(50/255×128) = 25.
            var opacity = 50;

            // Unfilled shapes and background-only output get no shading.
            if (appearance.FillType == FillType.None || e.BackgroundOnly)
            {
                opacity = 0;
            }
            else if (appearance.FillType == FillType.Solid)
            {
                opacity = (int)Math.Round(opacity / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
            }

            // A white overlay lightens the top face.
            v.StartSolidFill(Color.FromArgb(opacity, 255, 255, 255));
            var c = new[]
            {
                new PointF(r.Right, r.Top),
                p,
                new PointF(r.Left, r.Top + offset),
                new PointF(r.Left + s, r.Top)
            };
            v.DrawLines(c);
            v.EndPath();
            if (opacity > 0)
            {
                // A black overlay darkens the right side face.
                v.StartSolidFill(Color.FromArgb(opacity, 0, 0, 0));
            }
            c = [
                new PointF(r.Right, r.Top),
                p,
                new PointF(r.Right - s, r.Bottom),
                new PointF(r.Right, r.Bottom - offset)
            ];
            v.DrawLines(c);
            v.EndPath();
            v.EndFill();

            // The line style is restored so the inner edges are stroked like the outline.
            v.SetLineStyle();

            // Edges from the top-right corner through the inner corner to the left side, then the
            // vertical edge down to the front face's bottom-right.
            v.DrawLines([
                new PointF(r.Right, r.Top),
                p,
                new PointF(r.Left, r.Top + offset)
            ]);
            v.DrawLine(p, new PointF(r.Right - s, r.Bottom));
        }
    }

    /// <summary>
    /// Same geometry as AddToVectorData, drawn straight to Graphics: the outline polygon is filled
    /// first, shading is laid over it, and the inner edges are appended to the same path so
    /// OutlinePath strokes them together with the outline.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        var d = e.Bounds;
        var offset = GetOffsetInPixels(d);
        var s = offset;

        if (d.Width < 0)
        {
            s *= -1;
        }

        if (d.Height < 0)
        {
            s *= -1;
        }

        path.AddPolygon([
            new PointF(d.Left + s, d.Top),
            new PointF(d.Left, d.Top + offset),
            new PointF(d.Left, d.Bottom),
            new PointF(d.Right - s, d.Bottom),
            new PointF(d.Right, d.Bottom - offset),
            new PointF(d.Right, d.Top)
        ]);

        FillPath(e, path);

        var p = new PointF(d.Right - s, d.Top + offset);

        if (offset != 0)
        {
            // A MetafileState tag overrides the appearance taken from the paint state.
            var appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

            if (e.Tag is MetafileState state)
            {
                appearance = state.Appearance;
            }

            var opacity = 50;

            if (appearance.FillType == FillType.None)
            {
                opacity = 0;
            }
            else if (appearance.FillType == FillType.Solid)
            {
                opacity = (int)Math.Round(opacity / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
            }

            using (var path1 = new GraphicsPath())
            {
                var c = new[]
                {
                    new PointF(d.Right, d.Top),
                    p,
                    new PointF(d.Left, d.Top + offset),
                    new PointF(d.Left + s, d.Top)
                };
                path1.AddLines(c);
                // Overlays are skipped at zero opacity, and each brush and temporary path is
                // disposed after use.
                if (opacity > 0)
                {
                    using (Brush b = new SolidBrush(Color.FromArgb(opacity, 255, 255, 255)))
                    {
                        e.Graphics.FillPath(b, path1);
                    }
                }
            }

            using (var path1 = new GraphicsPath())
            {
                var c = new[]
                {
                    new PointF(d.Right, d.Top),
                    p,
                    new PointF(d.Right - s, d.Bottom),
                    new PointF(d.Right, d.Bottom - offset)
                };
                path1.AddLines(c);
                if (opacity > 0)
                {
                    using (Brush b = new SolidBrush(Color.FromArgb(opacity, 0, 0, 0)))
                    {
                        e.Graphics.FillPath(b, path1);
                    }
                }
            }

            path.AddLines([
                new PointF(d.Right, d.Top),
                p,
                new PointF(d.Left, d.Top + offset)
            ]);
            // Ends back at p, so the vertical edge is traced out and back within the open figure.
            path.AddLines([
                p,
                new PointF(d.Right - s, d.Bottom),
                p
            ]);
        }

        OutlinePath(e, path);
        // The transform follows painting, so painting uses the untransformed bounds.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    /// <summary>
    /// Overwrites every side of the given margins and returns the same object. The depth in pixels
    /// is ceil(|height × offset|): a height of 130 and an offset of 0.2 give 26, placed right and
    /// top, or left and bottom on flipped axes.
    /// </summary>
    public override IMargins GetMargins(RectangleF bounds, IMargins margins)
    {
        var offset = GetOffset(bounds);
        var offsetPx = (int)Math.Ceiling(Math.Abs(bounds.Height * offset));

        margins.SetAll(0);

        // Bounds with zero width or height leave all margins at zero.
        if (bounds.Width != 0 && bounds.Height != 0)
        {
            if (bounds.Width < 0)
            {
                margins.Left = offsetPx;
            }
            else
            {
                margins.Right = offsetPx;
            }

            if (bounds.Height < 0)
            {
                margins.Bottom = offsetPx;
            }
            else
            {
                margins.Top = offsetPx;
            }
        }

        return margins;
    }

    #region Serialization

    #region Serializable

    /// <summary>
    /// Deserialization constructor; this class adds no fields of its own to restore.
    /// </summary>
    private CubeShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion

    #endregion
}
