/*
 * Draws a cross (plus-shaped) outline: a rectangle with an equal square notch cut from each
 * corner. The notch side is a fraction of the shorter bounds side. The fraction is kept in
 * crosswidth, changed through CrossWidth or by dragging one handle on the top edge, and capped at
 * half the shorter side by GetCrossWidth. AddToPath builds the polygon from normalized bounds, and
 * OnPaintAppearance fills, outlines and stores it. The fraction is carried through copies, binary
 * serialization ("crosswidth"), XML ("cx") and undo restore states.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CrossShapeRenderer : DrawingShapeRenderer, ICrossShapeRenderer
{
    /// <summary>
    /// State flag that HandleContains sets and SetHandlePos tests, so only a drag that starts on
    /// the cross-width handle changes the width.
    /// </summary>
    private const int STATE_DRAGGINGCROSSWIDTH = 1;
    public const string LocalName = "cross";
    /// <summary>
    /// A fraction of the shorter bounds side, not pixels; with the default 0.25, a 100×80 shape
    /// gets 20-pixel notches.
    /// </summary>
    private float crosswidth = 0.25f;
    /// <summary>
    /// Undo group for the current run of CrossWidth changes; Commit clears it so the next change
    /// opens a new group.
    /// </summary>
    private IUndoGroup crosswidthhistory;

    public CrossShapeRenderer(IShape shape) : base(shape)
    {
    }

    public CrossShapeRenderer(CrossShapeRenderer other, CopyOptions copyOptions) :
        base(other, copyOptions)
    {
        // Only the fraction is copied here; all other state comes from the base copy constructor.
        crosswidth = other.crosswidth;
    }

    public CrossShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override XName XName => LocalName;

    #region Cross

    /// <summary>
    /// Ignores its bounds argument; the cap of half the shorter side is where the notches on that
    /// side meet.
    /// </summary>
    private float GetMaximumRelativeCrossWidth(RectangleF a)
    {
        return 0.5f;
    }

    public override void Commit()
    {
        // The base commit runs first, then the undo group is dropped so later edits are grouped
        // separately.
        base.Commit();
        crosswidthhistory = null;
    }

    public float CrossWidth
    {
        get
        {
            return GetCrossWidth(Bounds);
        }
        set
        {
            var maxcrosswidth = GetMaximumRelativeCrossWidth(Bounds);
            value.Constrain(0, maxcrosswidth);
            // An equal value records no undo entry and causes no redraw.
            if (crosswidth != value)
            {
                // Appends to the open group when there is one, so a whole drag becomes a single
                // undo step until Commit.
                crosswidthhistory = BeginOrAppendToUndoGrouping(crosswidthhistory, Properties.Resources.ResizeObject);
                crosswidth = value;
                // Marks the shape's own value as set, so GetCrossWidth stops falling back to the
                // placeholder's width.
                VertexSet = true;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Takes the own fraction, or the placeholder renderer's while VertexSet is false and that
    /// renderer is a CrossShapeRenderer, then caps it at 0.5; a stored 0.7 reads back as 0.5.
    /// </summary>
    public float GetCrossWidth(RectangleF bounds)
    {
        var maxcrosswidth = GetMaximumRelativeCrossWidth(bounds);
        var x = crosswidth;
        if (VertexSet == false)
        {
            var j = PlaceholderRenderer as CrossShapeRenderer;
            if (j != null)
            {
                x = j.crosswidth;
            }
        }
        return Math.Min(x, maxcrosswidth);
    }

    /// <summary>
    /// The shorter side of the normalized bounds, negated by GetFlippedRelativeDimension when the
    /// width is negative, so pixel offsets follow the drawing direction.
    /// </summary>
    private float GetRelativeDimension(RectangleF bounds)
    {
        var a = bounds.NormalizeRectangle();
        var minDimension = Math.Min(a.Width, a.Height);
        return GetFlippedRelativeDimension(minDimension, bounds);
    }

    /// <summary>
    /// Only a negative width flips the sign and height is ignored: bounds (0,0,-100,80) turn 80
    /// into -80.
    /// </summary>
    private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        var result = relativeDimension;

        if (bounds.Width < 0)
        {
            result *= -1;
        }

        return result;
    }

    /// <summary>
    /// Handle point for the layer's current draw location, used for hit testing.
    /// </summary>
    private PointF CrossWidthCore => GetCrossWidthCore(Shape.Layer.DrawLocation);

    /// <summary>
    /// Fraction times the signed shorter side: 100×80 bounds with 0.25 give 20 pixels, and a width
    /// of -100 gives -20, which puts the handle left of Left.
    /// </summary>
    private float GetCrossWidthInPixels(RectangleF bounds)
    {
        return GetRelativeDimension(bounds) * GetCrossWidth(bounds);
    }

    /// <summary>
    /// The handle sits on the top edge, one notch depth to the right of Left, or to the left of it
    /// when the width is negative.
    /// </summary>
    private PointF GetCrossWidthCore(RectangleF bounds)
    {
        var r = bounds;
        return new PointF(r.Left + GetCrossWidthInPixels(bounds), r.Top);
    }

    private Rectangle CrossWidthRectangle
    {
        get
        {
            // Rounded to whole pixels and grown into a 12×12 box centred on the handle; for a
            // handle at (20,0) the box spans x 14 to 25 and y -6 to 5.
            var p = Point.Round(CrossWidthCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    #endregion

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[] { GetCrossWidthCore(r) };
    }

    /// <summary>
    /// Reports a hit on the handle box, but sets the drag flag only while a vertex drag is in
    /// progress, so hovering alone does not arm SetHandlePos.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        var result = CrossWidthRectangle.Contains(x, y);
        if (result)
        {
            if (IsDraggingVertex)
            {
                SetState(STATE_DRAGGINGCROSSWIDTH, true);
            }
        }
        return result;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGCROSSWIDTH))
        {
            // Inverse of GetCrossWidthInPixels: with Left 0 and 100×80 bounds, a handle at x 20
            // gives 20/80 = 0.25; the signed dimension keeps the fraction positive on flipped
            // shapes.
            CrossWidth = (p.X - r.Left) / GetRelativeDimension(r);
        }
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Bounds are normalized first, so the pixel width is non-negative and the twelve corners
        // trace the outline starting at the inner edge of the top-left notch.
        var d = bounds.NormalizeRectangle();
        // This local holds pixels and shadows the fraction field of the same name.
        var crosswidth = GetCrossWidthInPixels(d);

        path.AddPolygon([
            new PointF(d.Left + crosswidth, d.Top),
            new PointF(d.Left + crosswidth, d.Top + crosswidth),
            new PointF(d.Left, d.Top + crosswidth),
            new PointF(d.Left, d.Bottom - crosswidth),
            new PointF(d.Left + crosswidth, d.Bottom - crosswidth),
            new PointF(d.Left + crosswidth, d.Bottom),
            new PointF(d.Right - crosswidth, d.Bottom),
            new PointF(d.Right - crosswidth, d.Bottom - crosswidth),
            new PointF(d.Right, d.Bottom - crosswidth),
            new PointF(d.Right, d.Top + crosswidth),
            new PointF(d.Right - crosswidth, d.Top + crosswidth),
            new PointF(d.Right - crosswidth, d.Top)
        ]);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The path is painted with fill and outline in normalized bounds, then transformed and
        // stored; TransformPath runs after painting, so painting uses untransformed coordinates.
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        var n = e.Bounds.NormalizeRectangle();
        FillAndOutlinePath(e, path, n);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    #region Serializable

    private CrossShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // This key must match the one read in SetObjectData.
        info.AddValue("crosswidth", crosswidth);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new CrossShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);

        // The type test skips restore states of other types; GetRestoreState supplies this type.
        if (rstate is CrossShapeRendererRestoreState s2)
        {
            s2.CrossWidth = crosswidth;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);

        // Marks the renderer dirty only when the saved width differs from the current field.
        if (rstate is CrossShapeRendererRestoreState s2)
        {
            if (s2.CrossWidth != crosswidth)
            {
                MakeDirty();
            }
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Short-circuits: the base class gets each entry first, and only entries it does not take
        // are tried as "crosswidth".
        return base.SetObjectData(entry, c, context) ||
               Serialization.GetSingle(entry, c, "crosswidth", ref crosswidth);
    }

    private sealed class CrossShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float CrossWidth { get; set; }
    }

    #endregion

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        // Writes the stored fraction, not the capped value from GetCrossWidth.
        xelement.Add(new XAttribute("cx", crosswidth));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit float cast throws when the cx attribute is missing or is not a valid
        // number.
        crosswidth = (float)xelement.Attribute("cx");
    }

    #endregion
}
