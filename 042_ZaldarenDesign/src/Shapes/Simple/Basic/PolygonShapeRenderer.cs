/*
 * Builds the outline of a polygon shape whose side count is held in sides. Five to eight sides use
 * fixed vertex lists, and any other count uses vertices generated on a circle. AddToPath works on
 * a normalized copy of the bounds, picks the vertex builder from Sides, closes the figures, then
 * warps the path back onto the original, possibly flipped, bounds. OnPaintAppearance reuses
 * AddToPath to fill, outline, transform and store the path. Only the hexagon and octagon use the
 * inherited offset handle, which is dragged along the top edge. The side count is saved both as an
 * XML attribute and through runtime serialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class PolygonShapeRenderer : OffsetDrawingShapeRenderer, IPolygonShapeRenderer
{
    /// <summary>
    /// Element name returned by XName; it is also the element name used when the renderer is
    /// written to XML.
    /// </summary>
    public const string LocalName = "polygon";

    public PolygonShapeRenderer(IShape shape)
        : base(shape) { }

    /// <summary>
    /// Chains to the shape-only constructor and then sets sides, so the count given here replaces
    /// the field's default of 5.
    /// </summary>
    public PolygonShapeRenderer(IShape shape, int sides)
        : this(shape) =>
        this.sides = sides;

    /// <summary>
    /// The base copies its own state; only sides is copied here.
    /// </summary>
    public PolygonShapeRenderer(PolygonShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions) => sides = other.sides;

    public PolygonShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <summary>
    /// Defaults to 5, so a renderer created without a count draws the pentagon.
    /// </summary>
    private int sides = 5;

    /// <summary>
    /// No range check is made. Counts of 5 to 8 use the fixed shapes and every other value goes to
    /// AddPolygon, where zero or a negative count runs no loop passes and adds no lines.
    /// </summary>
    public int Sides
    {
        get { return sides; }
        set { sides = value; }
    }

    private bool IsPentagon() => Sides == 5;

    private bool IsHexagon() => Sides == 6;

    private bool IsHeptagon() => Sides == 7;

    private bool IsOctagon() => Sides == 8;

    /// <summary>
    /// Largest allowed offset as a fraction of the relative dimension. For a hexagon it is half the
    /// width over that dimension, so the top vertices can reach the middle; for example, width 200
    /// with a dimension of 100 gives 200 / 2 / 100 = 1. The octagon is capped at 0.5, and every
    /// other count returns 1, because those shapes have no handle.
    /// </summary>
    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        if (this.IsHexagon())
        {
            return Math.Abs(bounds.Width) / 2 / Math.Abs(GetRelativeDimension(bounds));
        }

        if (this.IsOctagon())
        {
            return 0.5f;
        }

        return 1;
    }

    /// <inheritdoc />
    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p) => (p.X - r.Left) / GetRelativeDimension(r);

    /// <summary>
    /// Negates the relative dimension when the width is negative, so offsets derived from it change
    /// sign with a horizontally flipped rectangle.
    /// </summary>
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        float result = relativeDimension;
        if (bounds.Width < 0)
        {
            result *= -1;
        }
        return result;
    }

    /// <summary>
    /// The handle sits on the top edge, offset pixels to the right of the left edge, matching the
    /// inset of the top-left vertex in AddHexagon and AddOctagon.
    /// </summary>
    protected override PointF GetOffsetCore(RectangleF bounds) => new PointF(bounds.Left + GetOffsetInPixels(bounds), bounds.Top);

    /// <summary>
    /// Only the hexagon and octagon have a handle; every other count returns an empty array, so
    /// nothing can be grabbed.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r) => this.IsHexagon() || this.IsOctagon() ? base.GetHandlePoints(r) : [];

    /// <inheritdoc />
    protected override bool HandleContains(int x, int y) => (this.IsHexagon() || this.IsOctagon()) && base.HandleContains(x, y);

    /// <inheritdoc />
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        // Handle moves are ignored for other counts, so the stored offset only changes for shapes
        // that actually use it.
        if (this.IsHexagon() || this.IsOctagon())
        {
            base.SetHandlePos(r, p);
        }
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // The vertex builders assume a positive width and height; the Warp call below maps the
        // result back onto the original bounds.
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        if (this.IsPentagon())
        {
            AddPentagon(path, r);
        }
        else if (this.IsHexagon())
        {
            this.AddHexagon(path, r);
        }
        else if (this.IsHeptagon())
        {
            this.AddHeptagon(path, r);
        }
        else if (this.IsOctagon())
        {
            this.AddOctagon(path, r);
        }
        else
        {
            AddPolygon(path, r);
        }
        // Also needed for AddPolygon, which joins vertices with AddLine and leaves the edge from
        // the last vertex back to the first open.
        path.CloseAllFigures();
        Warp(path, bounds, r);
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The path gets the same geometry used for hit paths, and the normalized rectangle is
        // passed on so fill and outline work in the same space AddToPath used.
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    /// <summary>
    /// Fixed proportions: the apex is at the top centre, the shoulders are at 38% of the height,
    /// and the base corners are inset 20% of the width.
    /// </summary>
    private void AddPentagon(GraphicsPath path, RectangleF r)
    {
        var points = new List<PointF>
        {
            new PointF(r.Left + (r.Width / 2), r.Top),
            new PointF(r.Right, r.Top + (r.Height * 0.38f)),
            new PointF(r.Right - (r.Width * 0.2f), r.Bottom),
            new PointF(r.Left + (r.Width * 0.2f), r.Bottom),
            new PointF(r.Left, r.Top + (r.Height * 0.38f)),
        };
        path.AddPolygon(points.ToArray());
    }

    /// <summary>
    /// The pixel offset insets the top and bottom vertices from the sides, and the side points sit
    /// at mid-height. For example, width 100 with offset 25 gives a top edge from 25 to 75.
    /// </summary>
    private void AddHexagon(GraphicsPath path, RectangleF r)
    {
        float offset = this.GetOffsetInPixels(r);
        List<PointF> points = new List<PointF>
        {
            new PointF(r.Right, r.Top + (r.Height / 2)),
            new PointF(r.Right - offset, r.Bottom),
            new PointF(r.Left + offset, r.Bottom),
            new PointF(r.Left, r.Top + (r.Height / 2)),
            new PointF(r.Left + offset, r.Top),
            new PointF(r.Right - offset, r.Top),
        };
        path.AddPolygon(points.ToArray());
    }

    /// <summary>
    /// Fixed proportions: the apex is at the top centre, the upper vertices are inset 10% at 20% of
    /// the height, the lower side vertices are at 65% of the height, and the base corners are inset
    /// 25%.
    /// </summary>
    private void AddHeptagon(GraphicsPath path, RectangleF r)
    {
        var points = new List<PointF>
        {
            new PointF(r.Left + (r.Width / 2), r.Top),
            new PointF(r.Right - (r.Width * 0.1f), r.Top + (r.Height * 0.2f)),
            new PointF(r.Right, r.Bottom - (r.Height * 0.35f)),
            new PointF(r.Right - (r.Width * 0.25f), r.Bottom),
            new PointF(r.Left + (r.Width * 0.25f), r.Bottom),
            new PointF(r.Left, r.Bottom - (r.Height * 0.35f)),
            new PointF(r.Left + (r.Width * 0.1f), r.Top + (r.Height * 0.2f)),
        };
        path.AddPolygon(points.ToArray());
    }

    /// <summary>
    /// The same pixel offset cuts every corner both horizontally and vertically, giving eight
    /// vertices in clockwise order starting on the right edge.
    /// </summary>
    private void AddOctagon(GraphicsPath path, RectangleF r)
    {
        float offset = this.GetOffsetInPixels(r);
        var points = new List<PointF>
        {
            new PointF(r.Right, r.Top + offset),
            new PointF(r.Right, r.Bottom - offset),
            new PointF(r.Right - offset, r.Bottom),
            new PointF(r.Left + offset, r.Bottom),
            new PointF(r.Left, r.Bottom - offset),
            new PointF(r.Left, r.Top + offset),
            new PointF(r.Left + offset, r.Top),
            new PointF(r.Right - offset, r.Top),
        };
        path.AddPolygon(points.ToArray());
    }

    /// <summary>
    /// Places the vertices evenly on a circle whose diameter is the shorter side, then pushes them
    /// outward along the longer axis so the shape fills the rectangle.
    /// </summary>
    private void AddPolygon(GraphicsPath path, RectangleF r)
    {
        float width = r.Width;
        float height = r.Height;
        float sides = Sides;
        // The angular step between vertices; for example, 10 sides gives 36 degrees.
        float angle = 360f / sides;
        float size = Math.Min(width, height);
        float left = r.Left + (width / 2);
        float top = r.Top + (height / 2);
        // Even counts are turned by half a step, so 10 sides start 18 degrees further round; odd
        // counts are not turned.
        float rotation = (sides % 2) == 0 ? (angle / 2) : 0f;
        var center = new PointF(left, top);
        PointF p2 = PointF.Empty;
        for (int i = 0; i < sides; i++)
        {
            // The first vertex is at one full step plus the rotation, not at the rotation alone.
            PointF p = DrawingShapeLayer.GetPoint(center, size / 2, (angle * (i + 1)) + rotation);
            // Stretch: in a 200 by 100 rectangle the circle has diameter 100, and points left or
            // right of the centre move out by (200 - 100) / 2 = 50. Points exactly on the centre
            // line do not move.
            if (width > height)
            {
                if (p.X < center.X)
                {
                    p = new PointF(p.X - ((width - height) / 2), p.Y);
                }
                else if (p.X > center.X)
                {
                    p = new PointF(p.X + ((width - height) / 2), p.Y);
                }
            }
            else if (height > width)
            {
                if (p.Y < center.Y)
                {
                    p = new PointF(p.X, p.Y - ((height - width) / 2));
                }
                else if (p.Y > center.Y)
                {
                    p = new PointF(p.X, p.Y + ((height - width) / 2));
                }
            }
            // The first vertex has nothing before it, so lines start from the second vertex; the
            // closing edge comes from CloseAllFigures.
            if (p2 != PointF.Empty)
            {
                path.AddLine(p2, p);
            }
            p2 = p;
        }
    }

    #region Xml

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        // Saves the side count next to the attributes the base writes.
        xelement.Add(new XAttribute("sides", sides));
        return xelement;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit int conversion throws if the sides attribute is missing or is not an
        // integer.
        sides = (int)xelement.Attribute("sides");
    }

    #endregion

    #region Serialization

    /// <summary>
    /// sides starts at its field default here; SetObjectData fills it from the "sides" entry
    /// written by GetObjectData.
    /// </summary>
    private PolygonShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <inheritdoc />
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("sides", sides);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base handles each entry first; only when it does not take the entry is it checked
        // against "sides".
        return base.SetObjectData(entry, c, context) || Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "sides", ref sides);
    }

    #endregion
}
